/*
 * Checks the in-game interface: ability buttons with tooltips and cooldowns, the character sheet,
 * the inventory and how it blocks clicks on tiles, the exit and death returns to the front end,
 * the single-choice alchemy favor, and the tutorial queue with its stored "seen" flags. Most tests
 * start from Play.Arena so that the player stands in open ground with no enemies. Button clicks,
 * hovers and tile clicks all go through Play.Do, and results are read from drawn text, sprite
 * animations, audio clips and PlayerPrefs.
 */
using UnityEngine;
using Xunit;
using static Play;

public class UiTests
{
    [Fact]
    public void ClassAbilityShowsItsTooltipThenCoolsDownWithAFailNoise()
    {
        Vector2 c = Play.Arena();
        Play.Do( "hover ClassAbility" );
        Assert.True( Play.Shown( "War Cry: every enemy flees" ) );
        // The locked overlay is hidden while the ability is ready; GameObject.active is Unity's
        // older activity flag.
        Assert.False( GameObject.Find( "ClassAbility" ).transform.Find( "ClassAbilityLocked" ).gameObject.active );
        Skeleton skeleton = Play.Spawn<Skeleton>( "Skeleton", c + new Vector2( 1, 0 ) );
        Play.Do( "click ClassAbility" );
        // One click creates exactly one FleeEffect.
        Assert.Single( Object.FindObjectsOfType( typeof( FleeEffect ) ) );
        Play.EnemyTurn();
        // Though the skeleton is adjacent and always hits, the player keeps 20 HP and the skeleton
        // has moved off its tile.
        Assert.Equal( 20, Player.HP );
        Assert.NotEqual( c + new Vector2( 1, 0 ), skeleton.GraphPosition );
        Assert.True( GameObject.Find( "ClassAbility" ).transform.Find( "ClassAbilityLocked" ).gameObject.active );
        Play.Do( "click ClassAbility" );
        // A click during the cooldown plays FailNoise and creates no effect, and by now the first
        // effect is gone as well.
        Assert.Equal( "FailNoise", AudioManager.Instance.GetComponent<AudioSource>().clip.name );
        Assert.Empty( Object.FindObjectsOfType( typeof( FleeEffect ) ) );
    }

    [Fact]
    public void RaceAbilityIsUsedOnClickAndSilentWhenCoolingDown()
    {
        Play.Arena();
        Play.Do( "hover RaceAbility" );
        Assert.True( Play.Shown( "Rally: every enemy flees" ) );
        Play.Do( "click RaceAbility" );
        Assert.False( Player.CanUseRaceSpecialAbility() );
        Assert.Single( Object.FindObjectsOfType( typeof( FleeEffect ) ) );
        Play.Do( "click RaceAbility" );
        // Unlike the class ability, a click during the race cooldown plays only ClickUp and adds
        // no second effect.
        Assert.Equal( "ClickUp", AudioManager.Instance.GetComponent<AudioSource>().clip.name );
        Assert.Single( Object.FindObjectsOfType( typeof( FleeEffect ) ) );
    }

    [Fact]
    public void CharacterSheetTogglesAndItsExitCloses()
    {
        Play.NewGame();
        Play.Do( "click CharacterButton" );
        // The sheet for a new Warrior Human: 20 of 20 HP, Str 6, Int 3, no XP.
        Assert.True( Play.Shown( "Warrior Human\nHP 20 / 20\nStr 6\nInt 3\nXP 0" ) );
        Assert.True( InGameScreenManager.Instance.IsActive );
        Play.Do( "click CharacterButton" );
        Assert.False( UIManager.Instance.CharacterSheet.IsCharacterSheetOpen() );
        // Reopens the sheet, then closes it with its own exit button, which is afterwards no
        // longer active.
        Play.Do( "click CharacterButton", "click CloseCharacter" );
        Assert.False( UIManager.Instance.CharacterSheet.IsCharacterSheetOpen() );
        Assert.Null( GameObject.Find( "CloseCharacter" ) );
    }

    [Fact]
    public void InventoryIconFollowsTheInventoryAndNoClickMovesThePlayerWhileItIsOpen()
    {
        Vector2 c = Play.Arena();
        AnimatingSprite icon = GameObject.Find( "InventoryButton" ).GetComponent<AnimatingSprite>();
        Assert.Equal( "Closed", icon.CurrentAnimation );
        Play.Do( "click InventoryButton" );
        Assert.Equal( "Open", icon.CurrentAnimation );
        // Starting inventory, with the sword equipped.
        Assert.True( Play.Shown( "Inventory\nSword (equipped)\nShield\nPotion" ) );
        Play.Do( "click " + Play.Tile( c + new Vector2( 1, 0 ) ), "wait" );
        // The tile click made while the inventory was open did not move the player.
        Assert.Equal( c, Player.GraphPosition );
        Play.Do( "click CloseInventory" );
        Assert.Equal( "Closed", icon.CurrentAnimation );
        Assert.False( InputManager.Instance.IgnoreMousePress );
        Assert.Equal( c, Player.GraphPosition );
        // Closing clears the press suppression, and the swallowed click did not use up the
        // player's turn.
        Assert.True( Player.CanAct() );
    }

    [Fact]
    public void AnIgnoredPressDoesNotMoveThePlayerAndIsThenCleared()
    {
        Vector2 c = Play.Arena();
        // Setting the flag by hand makes the next click be swallowed; the flag is then cleared, so
        // the second identical click moves the player.
        InputManager.Instance.IgnoreMousePress = true;
        Play.Do( "click " + Play.Tile( c + new Vector2( 1, 0 ) ), "wait" );
        Assert.Equal( c, Player.GraphPosition );
        Assert.False( InputManager.Instance.IgnoreMousePress );
        Play.Do( "click " + Play.Tile( c + new Vector2( 1, 0 ) ), "wait" );
        Assert.Equal( c + new Vector2( 1, 0 ), Player.GraphPosition );
    }

    [Fact]
    public void ExitGameReturnsToTheFrontEnd()
    {
        Play.NewGame();
        Play.Do( "click ExitGame", "wait 1" );
        Assert.Equal( "FrontEnd", Application.loadedLevelName );
        Assert.NotNull( GameObject.Find( "Warrior" ) );
        // Only one Game object exists after returning, so the front end did not make a second one.
        Assert.Single( Object.FindObjectsOfType( typeof( Game ) ) );
    }

    [Fact]
    public void PlayerDeathReturnsToTheFrontEnd()
    {
        Play.Arena();
        // 20 damage equals a Warrior Human's full starting HP.
        Player.TakeDamage( 20, Player, "" );
        Play.Do( "wait 1" );
        Assert.Equal( "FrontEnd", Application.loadedLevelName );
    }

    [Fact]
    public void OneAlchemyFavorAtATimeAndTransmuteFollowsIt()
    {
        Play.NewGame();
        // Checking Wand after Potion leaves only Wand checked.
        Play.Do( "click InventoryButton", "click FavorPotion", "click FavorWand" );
        Assert.Equal( "Unchecked", GameObject.Find( "FavorPotion" ).GetComponent<AnimatingSprite>().CurrentAnimation );
        Assert.Equal( "Checked", GameObject.Find( "FavorWand" ).GetComponent<AnimatingSprite>().CurrentAnimation );
        Play.Do( "click Transmute" );
        // With Wand favored, transmuting turns the starting Sword, Shield, Potion into Sword,
        // Potion, Wand: still three items.
        Assert.Equal( new[] { "Sword(Clone)", "Potion(Clone)", "Wand(Clone)" }, UIManager.Instance.Inventory.Items.ConvertAll( i => i.name ) );
        Play.Do( "click FavorWand", "click Transmute" );
        Assert.Equal( "Unchecked", GameObject.Find( "FavorWand" ).GetComponent<AnimatingSprite>().CurrentAnimation );
        // With no favor checked, transmuting leaves three items and the sword still equipped.
        Assert.Equal( 3, UIManager.Instance.Inventory.Items.Count );
        Assert.Equal( "Sword(Clone)", UIManager.Instance.Inventory.m_weaponBox.GetItem().name );
    }

    [Fact]
    public void MessageCheckboxSendsItsTwoMessages()
    {
        Play.NewGame();
        // Each click of the checkbox flips the character sheet, open then closed.
        Play.Do( "click SheetCheckbox" );
        Assert.True( UIManager.Instance.CharacterSheet.IsCharacterSheetOpen() );
        Play.Do( "click SheetCheckbox" );
        Assert.False( UIManager.Instance.CharacterSheet.IsCharacterSheetOpen() );
    }

    [Fact]
    public void EnemySpecialAttackTutorialQueuesShowsBlocksAndIsSeenOnce()
    {
        Vector2 c = Play.Arena();
        // The Rogue stands three tiles east, just outside the arena's 5x5 square.
        Play.Spawn<Rogue>( "Rogue", c + new Vector2( 3, 0 ) );
        Play.EnemyTurn();
        Play.Do( "wait 1" );
        Assert.True( Play.Shown( "+ ENEMY SPECIAL ATTACKS" ) );
        Play.Do( "click InventoryButton" );
        // While the inventory is open the tutorial panel is not drawn.
        Assert.False( Play.Shown( "TUTORIALS" ) );
        Play.Do( "click CloseInventory", "press + ENEMY SPECIAL ATTACKS", "wait 1" );
        // Pressing the queued tutorial entry did not move the player.
        Assert.Equal( c, Player.GraphPosition );
        Assert.True( Play.Shown( "Enemies have special attacks." ) );
        // Controls stay blocked while the tutorial text is up, until a plain "press" dismisses it.
        Assert.True( Player.AreControlsBlocked() );
        Play.Do( "press", "wait 1" );
        Assert.False( Player.AreControlsBlocked() );
        Assert.False( Play.Shown( "Enemies have special attacks." ) );
        // The seen flag is stored under the "tutorial" prefix, the same key the front-end reset
        // clears.
        Assert.Equal( 1, PlayerPrefs.GetInt( "tutorialENEMY SPECIAL ATTACKS" ) );
        TutorialManager.Instance.StartTutorial( "ENEMY SPECIAL ATTACKS" );
        Play.Do( "wait 1" );
        // Once seen, starting the tutorial again shows nothing.
        Assert.False( Play.Shown( "ENEMY SPECIAL ATTACKS" ) );
    }

    [Fact]
    public void TutorialsAreHiddenWhenTurnedOff()
    {
        Play.Arena();
        TutorialManager.Instance.StartTutorial( "ENEMY SPECIAL ATTACKS" );
        Play.Do( "wait 1" );
        Assert.True( Play.Shown( "TUTORIALS" ) );
        // Switching tutorials off hides a tutorial that is already queued.
        TutorialManager.Instance.AreTutorialsActive = false;
        Play.Do( "wait 1" );
        Assert.False( Play.Shown( "TUTORIALS" ) );
    }
}
