// The example: the engine's part only. It loads the scenes, runs frames and turns typed commands into mouse input.
// Commands (one a line, from standard input; # starts a comment):
//   hover <name> | hover <x> <y>   the mouse over a named object, or over a level tile
//   click <name> | click <x> <y>   press and release the left button there
//   press [text]                   click the GUI button drawn with that text (none: the untitled one)
//   wait [frames]                  run frames; with no number, until the player may act again
//   look                           print what is drawn: buttons, GUI texts, the floor and the player
//   seed <n>                       reseed the engine's Random
//   quit
using System;
using UnityEngine;

/// <summary>
/// Drives the engine from text: Start loads the front end and runs one frame, then each input line
/// goes to Execute until input runs out or a quit command comes.
/// </summary>
public static class Program
{
    /// <summary>
    /// The loop stops on end of input, when ReadLine gives null, or when Execute returns false.
    /// </summary>
    public static void Main()
    {
        Start();
        string line;
        while( ( line = Console.ReadLine() ) != null && Execute( line ) ) {
        }
    }

    /// <summary>
    /// Scenes are registered before "FrontEnd" is loaded by name, and one frame runs so the front
    /// end has updated once before the first command.
    /// </summary>
    public static void Start()
    {
        Scenes.Register();
        Host.LoadScene( "FrontEnd" );
        Host.Frame();
    }

    /// <summary>
    /// Runs one command line; false on quit.
    /// </summary>
    public static bool Execute( string line )
    {
        // RemoveEmptyEntries lets words be split by runs of spaces; blank lines and lines whose
        // first word starts with # are skipped without being echoed.
        string[] words = line.Trim().Split( ' ', StringSplitOptions.RemoveEmptyEntries );
        if( words.Length == 0 || words[0].StartsWith( "#" ) ) {
            return true;
        }
        Console.WriteLine( "> " + line.Trim() );
        // Everything after the command word, with its inner spaces kept: "press New Game" looks
        // for the text "New Game", and a bare "press" gives an empty string, which matches a
        // button drawn with no text.
        string rest = line.Trim().Substring( words[0].Length ).Trim();
        switch( words[0] ) {
            case "hover":
            case "click":
                Vector3? point = Locate( words, rest );
                if( point == null ) {
                    Console.WriteLine( "nothing called '" + rest + "' here" );
                } else {
                    Mouse( point.Value, words[0] == "click" );
                }
                break;
            case "press":
                // When several drawn buttons share the text, the last one in Host.Drawn is
                // clicked.
                int index = Host.Drawn.FindLastIndex( d => d.kind == "Button" && d.text == rest );
                if( index < 0 ) {
                    Console.WriteLine( "no GUI button '" + rest + "' is drawn" );
                } else {
                    Rect r = Host.Drawn[index].rect;
                    // GUI rects count y from the top and the mouse counts from the bottom, so the
                    // centre is flipped: a rect at y 100, 40 high, on a 600-high screen gives 600
                    // - 120 = 480.
                    Mouse( new Vector3( r.x + r.width / 2, UnityEngine.Screen.height - ( r.y + r.height / 2 ), 0 ), true );
                }
                break;
            case "wait":
                // With no number, -1 is passed, which makes Wait run until the player may act.
                Wait( words.Length > 1 ? int.Parse( words[1] ) : -1 );
                break;
            case "look":
                Look();
                break;
            case "seed":
                UnityEngine.Random.seed = int.Parse( words[1] );
                break;
            case "quit":
                return false;
            default:
                Console.WriteLine( "unknown command '" + words[0] + "'" );
                break;
        }
        return true;
    }

    // A screen point for a tile "x y", or for a named object through the camera that shows it.
    static Vector3? Locate( string[] words, string name )
    {
        int x, y;
        // A tile is used only when exactly two integers follow and a level exists; otherwise the
        // whole rest is taken as an object name, so "hover 3 4" in the front end looks for an
        // object called "3 4".
        if( words.Length == 3 && int.TryParse( words[1], out x ) && int.TryParse( words[2], out y ) && LevelGraph.Instance ) {
            return Camera.main.WorldToScreenPoint( LevelGraph.Instance.TileToWorldSpace( new Vector2( x, y ) ) );
        }
        GameObject target = GameObject.Find( name );
        if( target == null ) {
            return null;
        }
        // An object whose x lies below half of Scenes.UiCameraPosition.x is projected through the
        // UI camera and any other through the main camera; with no UIManager, the main camera is
        // always used.
        bool ui = UIManager.Instance && target.transform.position.x < Scenes.UiCameraPosition.x / 2;
        return ( ui ? UIManager.Instance.m_uiCamera : Camera.main ).WorldToScreenPoint( target.transform.position );
    }

    /// <summary>
    /// A move alone gets two frames. A click first spends a frame on the hover, so MouseOver
    /// handlers see the pointer before the press, and then gives the press and the release a frame
    /// each.
    /// </summary>
    static void Mouse( Vector3 point, bool click )
    {
        Host.SetMouse( point, false, false );
        Host.Frame();
        if( click ) {
            Host.SetMouse( point, true, false );
            Host.Frame();
            Host.SetMouse( point, false, true );
        }
        Host.Frame();
    }

    static void Wait( int frames )
    {
        // A given count runs exactly that many frames. With none, up to 400 frames run, checking
        // after each one, and it stops once there is no player or the player can act and is not
        // busy.
        for( int i = 0; i < ( frames < 0 ? 400 : frames ); ++i ) {
            Host.Frame();
            PlayerController player = Game.Instance ? Game.Instance.PlayerControllerObject : null;
            if( frames < 0 && ( !player || ( player.CanAct() && !player.IsBusy() ) ) ) {
                return;
            }
        }
    }

    static void Look()
    {
        Console.WriteLine( "scene " + Application.loadedLevelName );
        string buttons = "";
        // Lists active objects with a Button component, each followed by its sprite's current
        // animation in parentheses when it has one.
        foreach( GameObject go in Host.SceneObjects ) {
            if( go.active && go.GetComponent<Button>() ) {
                AnimatingSprite sprite = go.GetComponent<AnimatingSprite>();
                buttons += " " + go.name + ( sprite && !string.IsNullOrEmpty( sprite.CurrentAnimation ) ? "(" + sprite.CurrentAnimation + ")" : "" );
            }
        }
        Console.WriteLine( "buttons:" + buttons );
        foreach( var drawn in Host.Drawn ) {
            // Newlines become " | " so that each drawn item stays on one output line.
            string text = drawn.text.Replace( "\n", " | " );
            Console.WriteLine( drawn.kind == "Button" ? "  [" + text + "]" : "  " + text );
        }

        PlayerController player = Game.Instance ? Game.Instance.PlayerControllerObject : null;
        // In the front end there is no level or player, so output stops after the GUI listing.
        if( !LevelGraph.Instance || !player ) {
            return;
        }
        LevelGraph level = LevelGraph.Instance;
        Console.WriteLine( "floor " + level.CurrentFloor + ", turn " + TurnManager.Instance.NumTurns + ", player at "
            + player.GraphPosition + ", HP " + player.HP + "/" + player.m_maxHP + ", XP " + player.XP
            + ( player.IsSleeping ? ", asleep" : "" ) + ( player.AreControlsBlocked() ? ", controls blocked" : "" ) );
        // The map is square, m_width on each side, and indexed [y, x] like LevelGraph.Graph.
        char[,] map = new char[level.m_width, level.m_width];
        for( int y = 0; y < level.m_width; ++y ) {
            for( int x = 0; x < level.m_width; ++x ) {
                Vector2 tile = new Vector2( x, y );
                // Walls show as '#', floor holding an item as '!' and empty floor as '.'; altars,
                // the stairs, enemies and finally the player are written over these, so '@' always
                // shows.
                map[y, x] = !LevelGraph.Graph[y, x] ? '#' : level.GetTile( tile ).PeekAtItem() ? '!' : '.';
            }
        }
        foreach( Altar altar in UnityEngine.Object.FindObjectsOfType( typeof( Altar ) ) ) {
            map[(int)altar.GraphPosition.y, (int)altar.GraphPosition.x] = 'A';
        }
        map[(int)level.m_stairsDownPosition.y, (int)level.m_stairsDownPosition.x] = '>';
        string enemies = "";
        foreach( EnemyController enemy in UnityEngine.Object.FindObjectsOfType( typeof( EnemyController ) ) ) {
            char letter = enemy.name[0];
            // The first letter of the enemy's name marks it, uppercase for elite and lowercase
            // otherwise; on a shared tile the enemy found last wins.
            map[(int)enemy.GraphPosition.y, (int)enemy.GraphPosition.x] = enemy.IsElite ? char.ToUpper( letter ) : char.ToLower( letter );
            enemies += "\n  " + enemy.name.Replace( "(Clone)", "" ) + ( enemy.IsElite ? " (Elite)" : "" ) + " at " + enemy.GraphPosition
                + " HP " + enemy.HP + "/" + enemy.m_maxHP + ( enemy.IsHidden ? ", unseen" : "" );
        }
        map[(int)player.GraphPosition.y, (int)player.GraphPosition.x] = '@';
        // Rows print from the highest y down, so y grows upward on screen, each prefixed with its
        // two-digit number.
        for( int y = level.m_width - 1; y >= 0; --y ) {
            string row = y.ToString( "00" ) + " ";
            for( int x = 0; x < level.m_width; ++x ) {
                row += map[y, x];
            }
            Console.WriteLine( row );
        }
        Console.WriteLine( "   " + "0123456789012345678901234567890123456789".Substring( 0, level.m_width ) );
        Console.WriteLine( "enemies:" + enemies );
    }
}
