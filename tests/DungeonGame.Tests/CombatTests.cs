/*
 * Tests combat, enemy abilities, tooltips, sleep and the map camera by playing the game through
 * the Play helpers. Each test calls Play.Arena, whose returned point c is where the player stands,
 * and spawns enemies at offsets from c. It then scripts input with Play.Do commands such as click,
 * hover and wait, or runs a whole enemy turn with Play.EnemyTurn. Finally it checks HP, positions,
 * tile occupants, XP and shown text. The player starts each test on 20 HP, and the damage sums
 * below count down from that.
 */
using UnityEngine;
using Xunit;
using static Play;

public class CombatTests
{
    [Fact]
    public void ClickingAFoeAttacksAndItsDeathGivesXP()
    {
        Vector2 c = Play.Arena();
        Skeleton skeleton = Play.Spawn<Skeleton>( "Skeleton", c + new Vector2( 1, 0 ) );
        Play.Do( "click " + Play.Tile( skeleton.GraphPosition ), "wait" );
        // One hit leaves the skeleton on 2 HP while the player stays on c, so clicking an adjacent
        // foe attacks rather than moves.
        Assert.Equal( 2, skeleton.HP );
        Assert.Equal( c, Player.GraphPosition );
        Play.Do( "click " + Play.Tile( skeleton.GraphPosition ), "wait" );
        // The killed skeleton equals null through Object's == overload, which treats a destroyed
        // object as null.
        Assert.True( skeleton == null );
        Assert.Equal( 10, Player.XP );
        Assert.True( LevelGraph.Instance.IsOpen( c + new Vector2( 1, 0 ) ) );
    }

    [Fact]
    public void HitChanceFollowsStrengthAndACritDoublesTheDamage()
    {
        Vector2 c = Play.Arena();
        Ogre ogre = Play.Spawn<Ogre>( "Ogre", c + new Vector2( 0, 1 ) );
        // A base of 75 gives 76 for the player against the ogre and 74 for the ogre against the
        // player, so the chance shifts by one in opposite directions.
        Player.m_baseHitChance = 75;
        Assert.Equal( 76, Player.GetHitChance( ogre ) );
        ogre.m_baseHitChance = 75;
        Assert.Equal( 74, ogre.GetHitChance( Player ) );
        Player.m_baseHitChance = 1000;
        Assert.Equal( 100, Player.GetHitChance( ogre ) );
        // A crit chance of 100 forces a crit, and the base of 1000 above is capped at 100, so the
        // hit lands. The ogre has 14 HP and a plain hit does 6, as the side ogre in the weapon
        // test shows, so the doubled 12 leaves 2.
        Player.m_baseCritChance = 100;
        Play.Do( "click " + Play.Tile( ogre.GraphPosition ), "wait" );
        Assert.Equal( 2, ogre.HP );
        Assert.True( Play.Shown( "Critical!" ) );
    }

    [Fact]
    public void EliteHasDoubleHealthATooltipWithItsAbilityAndDropsAnItem()
    {
        Vector2 c = Play.Arena();
        Skeleton elite = Play.Spawn<Skeleton>( "Skeleton", c + new Vector2( 1, 0 ), true );
        // An elite doubles HP and XP worth: its 20 XP is twice the 10 a normal skeleton gives in
        // the first test.
        Assert.Equal( new[] { 16, 16, 20 }, new[] { elite.HP, elite.m_maxHP, elite.m_xpWorth } );
        Assert.Equal( 1.7f, elite.transform.localScale.x, 3 );
        Play.Do( "hover " + Play.Tile( elite.GraphPosition ) );
        Assert.True( Play.Shown( "Skeleton (Elite)\nHP 16 / 16  Damage 3\nHits you 100%, crits 0%\nYou hit it 100%, crit 0%\nElite Bonus: Heals itself" ) );
        // Sixteen damage empties its 16 HP; the one-tick wait lets the death play out before XP
        // and the dropped item are checked.
        elite.TakeDamage( 16, Player, "" );
        Play.Do( "wait 1" );
        Assert.True( elite == null );
        Assert.Equal( 20, Player.XP );
        Assert.NotNull( LevelGraph.Instance.GetTile( c + new Vector2( 1, 0 ) ).PeekAtItem() );
    }

    [Fact]
    public void NormalTooltipShowsOnlyInTheLightAndTheBarFollowsHealth()
    {
        Vector2 c = Play.Arena();
        Imp imp = Play.Spawn<Imp>( "Imp", c + new Vector2( 7, 0 ) );
        // Seven tiles east the imp gets no tooltip; once moved to (2, 2) and hit once, hovering
        // shows it with 3 of 4 HP.
        Play.Do( "hover " + Play.Tile( imp.GraphPosition ) );
        Assert.False( Play.Shown( "HP 4 / 4" ) );
        imp.SetPosition( c + new Vector2( 2, 2 ), true );
        imp.TakeDamage( 1, Player, "" );
        Play.Do( "hover " + Play.Tile( imp.GraphPosition ) );
        Assert.True( Play.Shown( "Imp \nHP 3 / 4  Damage 2\nHits you 100%, crits 0%\nYou hit it 100%, crit 0%" ) );
        Assert.False( Play.Shown( "Elite Bonus" ) );
        // The health bar holds HP as a fraction: 3 / 4 = 0.75.
        Assert.Equal( 0.75f, imp.m_healthBar.Percent );
    }

    [Fact]
    public void MinotaurChargesForHalfAgainAndLandsBesideThePlayer()
    {
        Vector2 c = Play.Arena();
        Minotaur minotaur = Play.Spawn<Minotaur>( "Minotaur", c + new Vector2( 2, 0 ) );
        // From two tiles away the minotaur charges and stops on the tile between. Half again its
        // plain 5 damage is 7.5, and the test expects 7; the next turn's hit is the plain 5.
        Play.EnemyTurn();
        Assert.True( Play.Shown( "CHARGE" ) );
        Assert.Equal( 20 - 7, Player.HP );
        Assert.Equal( c + new Vector2( 1, 0 ), minotaur.GraphPosition );
        Play.EnemyTurn();
        Assert.Equal( 20 - 7 - 5, Player.HP );
    }

    [Fact]
    public void MurdererSwipesForDoubleAndEndsPastThePlayer()
    {
        Vector2 c = Play.Arena();
        Murderer murderer = Play.Spawn<Murderer>( "Murderer", c + new Vector2( 1, 0 ) );
        // An adjacent murderer swipes for 8, double a plain hit of 4, and ends on c - (1, 0), past
        // the player. It leaves its start tile open and is recorded as the occupant of the new
        // one.
        Play.EnemyTurn();
        Assert.True( Play.Shown( "SWIPE" ) );
        Assert.Equal( 20 - 8, Player.HP );
        Assert.Equal( c + new Vector2( -1, 0 ), murderer.GraphPosition );
        Assert.Equal( murderer.gameObject, LevelGraph.Instance.GetOccupant( murderer.GraphPosition ) );
        Assert.True( LevelGraph.Instance.IsOpen( c + new Vector2( 1, 0 ) ) );
    }

    [Fact]
    public void EliteMurdererThatCannotSwipeSwapsPlacesAfterAHit()
    {
        Vector2 c = Play.Arena();
        Murderer murderer = Play.Spawn<Murderer>( "Murderer", c + new Vector2( 1, 0 ), true );
        // This imp blocks the tile past the player, so the elite murderer cannot swipe; after its
        // hit the two swap places and tiles.
        Play.Spawn<Imp>( "Imp", c + new Vector2( -1, 0 ) );
        Play.EnemyTurn();
        Assert.Equal( c + new Vector2( 1, 0 ), Player.GraphPosition );
        Assert.Equal( c, murderer.GraphPosition );
        Assert.Equal( Player.gameObject, LevelGraph.Instance.GetOccupant( c + new Vector2( 1, 0 ) ) );
        Assert.Equal( murderer.gameObject, LevelGraph.Instance.GetOccupant( c ) );
    }

    [Fact]
    public void OgreTakesDoubleFromADiagonalAndItsEliteBreaksTheWeapon()
    {
        Vector2 c = Play.Arena();
        // The elite has 28 HP, twice the side ogre's 14; a chance of 1 forces its weapon-breaking
        // roll.
        Ogre diagonal = Play.Spawn<Ogre>( "Ogre", c + new Vector2( 1, 1 ), true );
        diagonal.m_weaponDestroyChance = 1;
        Ogre side = Play.Spawn<Ogre>( "Ogre", c + new Vector2( -1, 0 ) );
        // A diagonal hit doubles the player's 6 to 12, leaving 28 - 12 = 16.
        Play.Do( "click " + Play.Tile( diagonal.GraphPosition ), "wait 12" );
        Assert.Equal( 28 - 12, diagonal.HP );
        Play.Do( "wait" );
        Assert.Null( UIManager.Instance.Inventory.m_weaponBox.GetItem() );
        Assert.DoesNotContain( UIManager.Instance.Inventory.Items, item => item.name == "Sword(Clone)" );
        // Output is captured around the unarmed attack because Host.Invoke catches exceptions from
        // game code and only prints them, so a crash would not fail the test by itself. The side
        // hit still does 6.
        System.IO.TextWriter console = System.Console.Out;
        System.IO.StringWriter log = new System.IO.StringWriter();
        System.Console.SetOut( log );
        Play.Do( "click " + Play.Tile( side.GraphPosition ), "wait" );
        System.Console.SetOut( console );
        Assert.Equal( 14 - 6, side.HP );
        Assert.DoesNotContain( "Exception", log.ToString() );
    }

    [Fact]
    public void RogueSneakAttacksFromADiagonalAndItsEliteDodges()
    {
        Vector2 c = Play.Arena();
        // A dodge chance of 1 makes the elite rogue dodge every hit, so it keeps its 12 HP after
        // the player's diagonal sneak attack, which did 6.
        Rogue rogue = Play.Spawn<Rogue>( "Rogue", c + new Vector2( 1, 1 ), true );
        rogue.m_eliteDodgeChance = 1;
        Play.EnemyTurn();
        Assert.Equal( 20 - 6, Player.HP );
        Assert.True( Play.Shown( "Sneak Attack! Player -6" ) );
        Play.Do( "click " + Play.Tile( rogue.GraphPosition ), "wait 12" );
        Assert.True( Play.Shown( "DODGE!" ) );
        Assert.Equal( 12, rogue.HP );
    }

    [Fact]
    public void RoguePathLeansTowardTheDiagonals()
    {
        Vector2 c = Play.Arena();
        Rogue rogue = Play.Spawn<Rogue>( "Rogue", c + new Vector2( 2, 0 ) );
        Play.EnemyTurn();
        Vector2 offset = rogue.GraphPosition - c;
        Assert.True( Mathf.Abs( offset.x ) == 1 && Mathf.Abs( offset.y ) == 1, "rogue at " + offset );
    }

    [Fact]
    public void ImpsHitHarderForEachOtherImpBesideThePlayer()
    {
        Vector2 c = Play.Arena();
        Play.Spawn<Imp>( "Imp", c + new Vector2( 1, 0 ) );
        Play.Spawn<Imp>( "Imp", c + new Vector2( -1, 0 ) );
        // Each imp does its 2 plus 1 for the other imp beside the player: 3 each, 6 in all.
        Play.EnemyTurn();
        Assert.Equal( 20 - 3 - 3, Player.HP );
    }

    [Fact]
    public void EliteSkeletonHealsWhenItHits()
    {
        Vector2 c = Play.Arena();
        Skeleton skeleton = Play.Spawn<Skeleton>( "Skeleton", c + new Vector2( 0, -1 ), true );
        // Down 5 to 11 HP, the elite skeleton hits for 3 (20 to 17) and heals 2, to 13.
        skeleton.TakeDamage( 5, Player, "" );
        Play.EnemyTurn();
        Assert.Equal( 17, Player.HP );
        Assert.Equal( 13, skeleton.HP );
    }

    [Fact]
    public void FlamingSkullHealsAWoundedAlly()
    {
        Vector2 c = Play.Arena();
        FlamingSkull skull = Play.Spawn<FlamingSkull>( "FlamingSkull", c + new Vector2( 2, 2 ) );
        // With attack weight 0 the skull only heals: the ogre goes from 14 - 10 = 4 to 8, and the
        // player is untouched.
        skull.m_attackWeight = 0;
        Ogre ogre = Play.Spawn<Ogre>( "Ogre", c + new Vector2( -2, -2 ) );
        ogre.TakeDamage( 10, Player, "" );
        Play.EnemyTurn();
        Assert.Equal( 8, ogre.HP );
        Assert.Equal( 20, Player.HP );
    }

    [Fact]
    public void FleeEffectSendsEnemiesAwayUntilTheEndOfTheirTurn()
    {
        Vector2 c = Play.Arena();
        FlamingSkull skull = Play.Spawn<FlamingSkull>( "FlamingSkull", c + new Vector2( 2, 2 ) );
        // Heal weight 0 and flee chance 1 make the skull cast its flee effect. The skeleton moves
        // away to c + (-2, -1), and no FleeEffect outlives the turn.
        skull.m_healWeight = 0;
        skull.m_fleeChance = 1;
        Skeleton skeleton = Play.Spawn<Skeleton>( "Skeleton", c + new Vector2( -1, 0 ) );
        Play.EnemyTurn();
        Assert.Equal( 17, Player.HP );
        Assert.Equal( c + new Vector2( -2, -1 ), skeleton.GraphPosition );
        Assert.Empty( Object.FindObjectsOfType( typeof( FleeEffect ) ) );
        skull.m_fleeChance = 0;
        // With fleeing off, two more turns take the player below 17 - 3 - 3 = 11, so the skeleton
        // is attacking again.
        Play.EnemyTurn();
        Play.EnemyTurn();
        Assert.True( Player.HP < 17 - 3 - 3 );
    }

    [Fact]
    public void SleepRestoresAPointATurnUntilFullAndHurtWakes()
    {
        Play.Arena();
        // From 17 HP, sleep restores one point a turn, so three turns reach 20, and then the
        // player wakes. Later, even 1 damage while asleep wakes the player.
        Player.TakeDamage( 3, Player, "" );
        int turn = TurnManager.Instance.NumTurns;
        Play.Do( "click SleepButton", "wait 60" );
        Assert.Equal( 20, Player.HP );
        Assert.Equal( turn + 3, TurnManager.Instance.NumTurns );
        Assert.False( Player.IsSleeping );
        Player.TakeDamage( 3, Player, "" );
        Player.Sleep();
        Player.TakeDamage( 1, Player, "" );
        Assert.False( Player.IsSleeping );
    }

    [Fact]
    public void MapButtonZoomsOutOverTheFloorAndBack()
    {
        Play.Arena();
        // Twenty waits into the zoom the orthographic size is 40 * 64 / 2 = 1280. After 60 more it
        // is back at 360, centred on the player's x.
        Play.Do( "click MapButton", "wait 20" );
        Assert.Equal( 40 * 64 / 2, Camera.main.orthographicSize, 1 );
        Play.Do( "wait 60" );
        Assert.Equal( 360, Camera.main.orthographicSize, 1 );
        Assert.Equal( Player.transform.position.x, Camera.main.transform.position.x, 1 );
    }
}
