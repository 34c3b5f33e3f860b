/*
 * Checks the turn cycle: a player action advances TurnManager's counter and enemies then act, a
 * boxed-in enemy does not stall the turn, a fireball in flight holds the turn open until it lands,
 * and the death countdown warns and then summons a ghost. Every test starts from Play.Arena, so
 * the only enemy is the one Spawn adds, and it always hits and never crits.
 */
using UnityEngine;
using Xunit;

public class TurnTests
{
    [Fact]
    public void PlayerStepThenEnemiesEngageThenTheNextTurn()
    {
        Vector2 c = Play.Arena();
        // The skeleton sits on a corner of the arena's open square.
        Skeleton skeleton = Play.Spawn<Skeleton>( "Skeleton", c + new Vector2( 2, 2 ) );
        int turn = TurnManager.Instance.NumTurns;
        Play.Do( "click " + Play.Tile( c + new Vector2( -1, 0 ) ), "wait" );
        Assert.Equal( c + new Vector2( -1, 0 ), Game.Instance.PlayerControllerObject.GraphPosition );
        // One player move counts as exactly one turn.
        Assert.Equal( turn + 1, TurnManager.Instance.NumTurns );
        Play.Do( "wait 1" );
        Assert.True( Play.Shown( "! !" ) );
        // Before the move it stood sqrt(3*3 + 2*2) ≈ 3.6 from the player's new square, so under 3
        // means it came closer.
        Assert.True( ( skeleton.GraphPosition - ( c + new Vector2( -1, 0 ) ) ).magnitude < 3 );
    }

    [Fact]
    public void AnEnemyWalledInWaitsForItsNextTurn()
    {
        Vector2 c = Play.Arena();
        Imp imp = Play.Spawn<Imp>( "Imp", c + new Vector2( 2, 2 ) );
        for( int y = 1; y <= 3; ++y ) {
            for( int x = 1; x <= 3; ++x ) {
                // Closes the 3x3 block around the imp, leaving open only the imp's own cell at
                // (2,2), so it has no cell to step to.
                LevelGraph.Graph[(int)c.y + y, (int)c.x + x] = x == 2 && y == 2;
            }
        }
        int turn = TurnManager.Instance.NumTurns;
        Play.EnemyTurn();
        Assert.Equal( turn + 1, TurnManager.Instance.NumTurns );
        // The counter still advances by one while the imp stays put.
        Assert.Equal( c + new Vector2( 2, 2 ), imp.GraphPosition );
    }

    [Fact]
    public void AFireballHoldsTheEnemiesGroupUntilItLands()
    {
        Vector2 c = Play.Arena();
        PlayerController player = Game.Instance.PlayerControllerObject;
        FlamingSkull skull = Play.Spawn<FlamingSkull>( "FlamingSkull", c + new Vector2( 2, 2 ) );
        // With no flee or heal weight the skull is left to attack, which the HP check below
        // depends on.
        skull.m_fleeChance = 0;
        skull.m_healWeight = 0;
        int turn = TurnManager.Instance.NumTurns;
        // EndTurn is called without "wait" so that frames can be stepped one at a time.
        player.EndTurn();
        // At most 20 frames are run while waiting for the projectile to be in flight.
        for( int i = 0; i < 20 && !TurnManager.Instance.WaitingForProjectiles(); ++i ) {
            Host.Frame();
        }
        Assert.True( TurnManager.Instance.WaitingForProjectiles() );
        Host.Frame();
        // One more frame with the fireball still airborne does not advance the counter.
        Assert.Equal( turn, TurnManager.Instance.NumTurns );
        Play.Do( "wait" );
        // Arena starts a Warrior Human at 20 HP, so the fireball dealt 3 damage.
        Assert.Equal( 17, player.HP );
        Assert.Equal( turn + 1, TurnManager.Instance.NumTurns );
    }

    [Fact]
    public void DeathCountdownWarnsThenSummonsAGhostThatTakesNoDamage()
    {
        Play.Arena();
        TurnManager turns = TurnManager.Instance;
        turns.m_turnsTillDeathAppears = 3;
        turns.m_remainingTurnsBeforeWarning = 3;
        turns.m_remainingTurnsTillCountdown = 1;
        // The timers are shrunk first, then the floor's countdown is restarted, so the warning and
        // the ghost arrive within four enemy turns.
        turns.StartNewFloor();
        Play.EnemyTurn();
        Assert.True( Play.Shown( "A chill runs down your spine..." ) );
        Play.EnemyTurn();
        Assert.True( Play.Shown( "Death will appear in 1 turns." ) );
        Play.EnemyTurn();
        // Three enemy turns in, no ghost exists yet.
        Assert.Empty( Object.FindObjectsOfType( typeof( Ghost ) ) );
        Play.EnemyTurn();
        Play.Do( "wait 1" );
        Ghost ghost = (Ghost)Assert.Single( Object.FindObjectsOfType( typeof( Ghost ) ) );
        Assert.True( ghost.m_wasSummoned );
        Assert.True( Play.Shown( "Summoned!" ) );
        ghost.TakeDamage( 50, Game.Instance.PlayerControllerObject, "" );
        // 50 damage leaves the summoned ghost at its max HP.
        Assert.Equal( ghost.m_maxHP, ghost.HP );
    }
}
