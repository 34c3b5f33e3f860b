/*
 * Drives turn order between two groups of movers, players and then enemies. Movers and projectiles
 * add and remove themselves through the Register and Unregister methods. Each frame, Update checks
 * the current group, and once none of its movers can act and no projectile is in flight,
 * AdvanceTurnType moves to the next group and calls PrepareToMove on it. After the enemy group, a
 * full turn ends only when every mover allows it, and EndTurn then counts the turn and runs the
 * countdown to the ghost spawn. StartNewFloor resets the group and that countdown.
 */
using UnityEngine;
using System.Collections.Generic;

public class TurnManager : MonoBehaviour {
    public static TurnManager Instance;

    public enum TurnOwner {
        /// <summary>
        /// eNumTurnOwners is the count of real groups, and it also marks the state after the last
        /// group while the round waits to end.
        /// </summary>
        eInvalidTurnOwner = -1,
        ePlayer = 0,
        eEnemy,

        eNumTurnOwners
    };

    private TurnOwner m_currentTurn;
    private int m_numTurns = 0;

    public int NumTurns
    {
        get { return m_numTurns; }
    }

    private bool m_startingNewFloor = false;

    private List<TurnBasedMover> m_players;
    private List<TurnBasedMover> m_enemies;
    private List<Projectile> m_projectilesInPlay;
    /// <summary>
    /// Counts down from m_turnsTillDeathAppears once per finished turn, and sits at -1 after the
    /// ghost has been added.
    /// </summary>
    private int m_turnsTillDeathAppearsTimer;
    public int m_turnsTillDeathAppears = 50;
    public int m_remainingTurnsBeforeWarning = 50;
    public int m_remainingTurnsTillCountdown = 15;


	// Use this for initialization
	void Awake () {
        // The last Awake to run sets the static Instance; the lists must exist before any mover
        // registers.
        Instance = this;
        m_players = new List<TurnBasedMover>();
        m_enemies = new List<TurnBasedMover>();
        m_projectilesInPlay = new List<Projectile>();

        m_currentTurn = TurnOwner.ePlayer;
        StartNewFloor();
	}
	
	// Update is called once per frame
	void Update () {
        bool allActionsComplete = true;
        switch( m_currentTurn ) {
            case TurnOwner.ePlayer:
                // An empty group leaves allActionsComplete true, so the turn passes to the next
                // group at once if nothing is in flight.
                foreach( var player in m_players ) {
                    if( !player.CanAdvanceMoverType() ) {
                        // A part of this mover type isn't ready to advance
                        return;
                    }

                    // One mover that can still act is enough; the break skips checking the rest on
                    // this frame.
                    if( player.CanAct() ) {
                        allActionsComplete = false;
                        break;
                    }
                }
                break;
            case TurnOwner.eEnemy:
                foreach( var enemy in m_enemies ) {
                    if( !enemy.CanAdvanceMoverType() ) {
                        // A part of this mover type isn't ready to advance
                        return;
                    }

                    if( enemy.CanAct() ) {
                        allActionsComplete = false;
                        break;
                    }
                }
                break;
        }

        // && binds tighter than ||, so this reads as (all done and no projectiles) or (past the
        // last group); the second case retries AdvanceTurnType on each frame until every mover can
        // end the turn.
        if( allActionsComplete && !WaitingForProjectiles() || m_currentTurn >= TurnOwner.eNumTurnOwners ) {
            // We're done with this actor's turn group! Onto the next one
            AdvanceTurnType();
        }
	}

    public bool WaitingForProjectiles() {
        return m_projectilesInPlay.Count > 0;
    }

    public void StartNewFloor() {
        m_currentTurn = TurnOwner.ePlayer;
        m_turnsTillDeathAppearsTimer = m_turnsTillDeathAppears;
    }

    private void AdvanceTurnType() {
        // Never incremented past eNumTurnOwners, so movers that are still waiting keep the state
        // at the end marker.
        if( m_currentTurn < TurnOwner.eNumTurnOwners ) {
            m_currentTurn++;
        }

        if( m_currentTurn >= TurnOwner.eNumTurnOwners ) {
            // A single mover that can't end the turn holds the round; both loops still visit every
            // mover.
            bool canEndTurn = true;
            foreach( var player in m_players ) {
                if( !player.CanEndTurn() ) {
                    canEndTurn = false;
                }
            }

            foreach( var enemy in m_enemies ) {
                if( !enemy.CanEndTurn() ) {
                    canEndTurn = false;
                }
            }

            if( canEndTurn ) {
                // We've cycled through all our units. Next turn
                EndTurn();
            }
        }

        // After EndTurn resets to ePlayer, this prepares the players for the new turn; while the
        // state waits at the end marker, no case matches.
        switch( m_currentTurn ) {
            case TurnOwner.ePlayer:
                foreach( var player in m_players ) {
                    player.PrepareToMove();
                }
                break;
            case TurnOwner.eEnemy:
                foreach( var enemy in m_enemies ) {
                    enemy.PrepareToMove();
                }
                break;
        }
    }

    /// <summary>
    /// Called only from AdvanceTurnType once all movers can end the turn, so NumTurns counts
    /// completed rounds.
    /// </summary>
    private void EndTurn() {
        m_currentTurn = TurnOwner.ePlayer;
        m_numTurns++;

        // The timer drops once per turn. The warning shows on the turn that starts with the timer at
        // m_remainingTurnsBeforeWarning, so at 50 of 50 it ends the floor's first turn. With
        // countdown 15, the messages read 15 down to 1. At 0 no message shows, and on the next turn
        // the ghost spawns and the timer goes to -1, so it spawns only once until StartNewFloor.
        if( m_turnsTillDeathAppearsTimer > 0 ) {
            m_turnsTillDeathAppearsTimer--;
            if( m_turnsTillDeathAppearsTimer + 1 == m_remainingTurnsBeforeWarning ) {
                GhostTextMessager ghostTextMessenger = Camera.main.GetComponentInChildren<GhostTextMessager>();
                ghostTextMessenger.DisplayMessage( "A chill runs down your spine..." );
            } else if( m_turnsTillDeathAppearsTimer <= m_remainingTurnsTillCountdown ) {
                GhostTextMessager ghostTextMessenger = Camera.main.GetComponentInChildren<GhostTextMessager>();
                if( m_turnsTillDeathAppearsTimer > 0 ) {
                    ghostTextMessenger.DisplayMessage( "Death will appear in " + m_turnsTillDeathAppearsTimer + " turns." );
                }
            }
        } else if( m_turnsTillDeathAppearsTimer == 0 ) {
            LevelGraph.Instance.AddGhost();
            m_turnsTillDeathAppearsTimer--;
        }
    }

    /// <summary>
    /// Drops only the enemies; players and projectiles stay registered.
    /// </summary>
    public void ClearEnemies() {
        m_enemies.Clear();
    }

    /// <summary>
    /// Other owner values are only logged. A mover added twice is listed twice, and each Remove
    /// call drops one copy.
    /// </summary>
    public void RegisterMover( TurnOwner turnType, TurnBasedMover mover ) {
        switch( turnType ) {
            case TurnOwner.ePlayer:
                m_players.Add( mover );
                break;
            case TurnOwner.eEnemy:
                m_enemies.Add( mover );
                break;
            default:
                Debug.Log( "Invalid turn type" );
                break;
        }
    }

    public void UnregisterMover( TurnOwner turnType, TurnBasedMover mover ) {
        switch( turnType ) {
            case TurnOwner.ePlayer:
                m_players.Remove( mover );
                break;
            case TurnOwner.eEnemy:
                m_enemies.Remove( mover );
                break;
            default:
                Debug.Log( "Invalid turn type" );
                break;
        }
    }

    public void RegisterProjectile( Projectile proj ) {
        m_projectilesInPlay.Add( proj );
    }

    public void UnregisterProjectile( Projectile proj ) {
        m_projectilesInPlay.Remove( proj );
    }
}
