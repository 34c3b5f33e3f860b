/*
 * Checks generated floors: where the stairs, player, enemies and items are placed, that every open
 * cell is reachable inside a closed border, how CreatePath prices tiles, corners and occupants,
 * and descending the stairs. LevelGraph.Graph is indexed [y, x], with true meaning an open cell.
 * Each test builds its own game through Play.NewGame or Play.Arena.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class LevelTests
{
    [Fact]
    public void FloorIsPopulatedAndThePlayerStartsOnTheReservedSpot()
    {
        // On Hard an elite may appear on the first floor; this seed rolls one.
        PlayerController player = Play.NewGame( difficulty: "Hard" );
        LevelGraph level = LevelGraph.Instance;
        Assert.Equal( "Stairs(Clone)", level.GetTile( level.m_stairsDownPosition ).name );
        // The player's cell is open: row is y and column is x.
        Assert.True( LevelGraph.Graph[(int)player.GraphPosition.y, (int)player.GraphPosition.x] );
        Assert.NotEqual( level.m_stairsDownPosition, player.GraphPosition );
        Object[] enemies = Object.FindObjectsOfType( typeof( EnemyController ) );
        Assert.NotEmpty( enemies );
        // Exactly one of the floor's enemies is elite.
        Assert.Single( enemies, e => ( (EnemyController)e ).IsElite );
        foreach( EnemyController enemy in enemies ) {
            // The occupant grid agrees with each enemy's own position.
            Assert.Equal( enemy.gameObject, level.GetOccupant( enemy.GraphPosition ) );
        }
        int items = 0;
        // Both loops use m_width, so the floor is walked as a square.
        for( int y = 0; y < level.m_width; ++y ) {
            for( int x = 0; x < level.m_width; ++x ) {
                // One count per tile whose PeekAtItem result converts to true.
                items += level.GetTile( new Vector2( x, y ) ).PeekAtItem() ? 1 : 0;
            }
        }
        // InRange is inclusive, so 2, 3 or 4 items pass.
        Assert.InRange( items, 2, 4 );
    }

    [Fact]
    public void EveryOpenCellIsReachableInsideAWalledEdge()
    {
        PlayerController player = Play.NewGame();
        bool[,] graph = LevelGraph.Graph;
        int width = LevelGraph.Instance.m_width, open = 0;
        for( int i = 0; i < width; ++i ) {
            // Because the outer ring is closed, any neighbour of an open cell lies inside the
            // array, so the flood fill below never reads out of bounds.
            Assert.False( graph[0, i] || graph[width - 1, i] || graph[i, 0] || graph[i, width - 1] );
        }
        foreach( bool cell in graph ) {
            open += cell ? 1 : 0;
        }
        // Breadth-first flood fill from the player over the four orthogonal neighbours; seen.Add
        // returns false for a cell already visited, so each cell is queued once.
        HashSet<Vector2> seen = new HashSet<Vector2> { player.GraphPosition };
        Queue<Vector2> queue = new Queue<Vector2>( seen );
        while( queue.Count > 0 ) {
            Vector2 tile = queue.Dequeue();
            foreach( Vector2 step in new[] { new Vector2( 1, 0 ), new Vector2( -1, 0 ), new Vector2( 0, 1 ), new Vector2( 0, -1 ) } ) {
                Vector2 next = tile + step;
                if( graph[(int)next.y, (int)next.x] && seen.Add( next ) ) {
                    queue.Enqueue( next );
                }
            }
        }
        // Matching the open count means no open pocket is cut off; diagonal steps are not used, so
        // reachability is orthogonal.
        Assert.Equal( open, seen.Count );
    }

    [Fact]
    public void PathsPayTileWeightsAvoidAlliesButNotTheEndAndNeverClipCorners()
    {
        // Arena gives a centre c with a 5x5 open square around it and no enemies.
        Vector2 c = Play.Arena();
        LevelGraph level = LevelGraph.Instance;
        Character.Faction enemies = Character.Faction.eEnemyFaction;
        Vector2 from = c + new Vector2( -1, -1 ), to = c + new Vector2( 1, 1 );
        // In open ground the path takes the diagonal through c: three cells, start and end
        // included.
        Assert.Equal( new List<Vector2> { from, c, to }, level.CreatePath( from, to, false, enemies ) );
        level.PathConstructor.SetWeight( c, 50 );
        // At weight 50 on c a detour is cheaper, for example (-1,-1) to (-1,0) to (0,1) to (1,1)
        // around c: four cells.
        Assert.Equal( 4, level.CreatePath( from, to, false, enemies ).Count );
        level.PathConstructor.SetWeight( c, 5 );

        Vector2 ally = c + new Vector2( 0, 2 );
        Play.Spawn<Skeleton>( "Skeleton", ally );
        // An enemy-faction path along row +2 must step around the Skeleton standing there.
        Assert.DoesNotContain( ally, level.CreatePath( c + new Vector2( -2, 2 ), c + new Vector2( 2, 2 ), false, enemies ) );
        // When the occupied cell is the goal it is still entered: (-2,2), (-1,2), (0,2) is three
        // cells.
        Assert.Equal( 3, level.CreatePath( c + new Vector2( -2, 2 ), ally, false, enemies ).Count );

        // A diagonal step beside a wall goes round the corner.
        for( int y = 1; y < 38; ++y ) {
            for( int x = 1; x < 38; ++x ) {
                bool[,] g = LevelGraph.Graph;
                // Finds a corner: (x,y), (x,y+1) and (x+1,y+1) open, (x+1,y) a wall, and (x,y+1)
                // unoccupied, so the path can go round by that cell.
                if( g[y, x] && g[y + 1, x + 1] && g[y + 1, x] && !g[y, x + 1] && !level.GetOccupant( new Vector2( x, y + 1 ) ) ) {
                    List<Vector2> path = level.CreatePath( new Vector2( x, y ), new Vector2( x + 1, y + 1 ), false, enemies );
                    Assert.Equal( new List<Vector2> { new Vector2( x, y ), new Vector2( x, y + 1 ), new Vector2( x + 1, y + 1 ) }, path );
                    // The first corner found is enough.
                    return;
                }
            }
        }
        // Reached only if the floor has no such corner.
        Assert.Fail( "no corner on this floor" );
    }

    [Fact]
    public void SteppingOnTheStairsGoesDownAFloor()
    {
        PlayerController player = Play.NewGame();
        LevelGraph level = LevelGraph.Instance;
        Vector2 stairs = level.m_stairsDownPosition;
        Object[] oldEnemies = Object.FindObjectsOfType( typeof( EnemyController ) );
        Vector2 next = stairs + new Vector2( 1, 0 );
        // Clears any occupant east of the stairs so the player can be placed there.
        if( level.GetOccupant( next ) ) {
            level.GetOccupant( next ).GetComponent<Character>().RemoveMeFromTheGame();
        }
        player.SetPosition( next, true );
        // The first wait settles the new position, the click steps onto the stairs, and the second
        // wait lets the next floor load.
        Play.Do( "wait", "click " + Play.Tile( stairs ), "wait" );
        Assert.Equal( 2, level.CurrentFloor );
        // Unity objects compare equal to null once destroyed, so every enemy of the first floor
        // was removed.
        Assert.All( oldEnemies, e => Assert.True( e == null ) );
        Assert.NotEmpty( Object.FindObjectsOfType( typeof( EnemyController ) ) );
        Assert.Equal( player.gameObject, level.GetOccupant( player.GraphPosition ) );
        // The player is placed on the new floor, but not on its stairs.
        Assert.NotEqual( level.m_stairsDownPosition, player.GraphPosition );
        Assert.Equal( "Stairs(Clone)", level.GetTile( level.m_stairsDownPosition ).name );
    }
}
