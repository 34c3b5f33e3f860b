using UnityEngine;
using Xunit;

[assembly: CollectionBehavior( DisableTestParallelization = true )]

/// <summary>
/// Drives the example's scenes through its own commands.
/// </summary>
public static class Play
{
    public static PlayerController Player
    {
        get { return Game.Instance.PlayerControllerObject; }
    }

    public static void FrontEnd()
    {
        Host.Reset();
        Program.Start();
    }

    public static PlayerController NewGame( string playerClass = "Warrior", string race = "Human", string difficulty = "Normal" )
    {
        FrontEnd();
        Do( "click " + playerClass, "click " + race, "click " + difficulty, "wait 2" );
        return Game.Instance.PlayerControllerObject;
    }

    public static void Do( params string[] lines )
    {
        foreach( string line in lines ) {
            Program.Execute( line );
        }
    }

    /// <summary>
    /// A new game with no enemies and the player, who always hits and never crits, in the middle of a 5x5 open area.
    /// </summary>
    public static Vector2 Arena()
    {
        PlayerController player = NewGame();
        foreach( EnemyController enemy in Object.FindObjectsOfType( typeof( EnemyController ) ) ) {
            enemy.RemoveMeFromTheGame();
        }
        player.m_baseHitChance = 1000;
        player.m_baseCritChance = 0;
        for( int y = 2; y < 38; ++y ) {
            for( int x = 2; x < 38; ++x ) {
                Vector2 center = new Vector2( x, y );
                if( OpenAround( center, 2 ) && ( LevelGraph.Instance.m_stairsDownPosition - center ).magnitude > 3 ) {
                    player.SetPosition( center, true );
                    Do( "wait" );
                    return center;
                }
            }
        }
        throw new System.Exception( "no open area" );
    }

    public static bool OpenAround( Vector2 center, int reach )
    {
        for( int dy = -reach; dy <= reach; ++dy ) {
            for( int dx = -reach; dx <= reach; ++dx ) {
                if( !LevelGraph.Graph[(int)center.y + dy, (int)center.x + dx] ) {
                    return false;
                }
            }
        }
        return true;
    }

    /// <summary>
    /// An enemy from the scene's prefab on a tile; it always hits and never crits.
    /// </summary>
    public static T Spawn<T>( string prefab, Vector2 tile, bool elite = false ) where T : EnemyController
    {
        T enemy = ( (GameObject)Object.Instantiate( Scenes.Prefab( prefab ) ) ).GetComponent<T>();
        enemy.SetStartupPosition( tile );
        if( elite ) {
            enemy.MakeElite();
        }
        enemy.m_baseHitChance = 1000;
        enemy.m_baseCritChance = 0;
        Host.Frame();
        return enemy;
    }

    /// <summary>
    /// The player passes; frames run until its next turn.
    /// </summary>
    public static void EnemyTurn()
    {
        Player.EndTurn();
        Do( "wait" );
    }

    public static string Tile( Vector2 tile )
    {
        return tile.x + " " + tile.y;
    }

    public static bool Shown( string text )
    {
        return Host.Drawn.Exists( d => d.text.Contains( text ) );
    }
}
