/*
 * Plays the user's character on top of Character. Awake makes it the player's turn owner and
 * faction before base.Awake fills its HP. Each Update runs the base movement and attack animation.
 * While it is asleep and free to act, it then heals one HP and ends the turn, until full, and
 * finally moves the camera to follow. Level clicks reach MoveToward, which asks LevelGraph for a
 * path and takes one step or attack, ending the turn only on success. A step onto the stairs leads
 * down. Abilities set a ready turn from their cooldown, any control block stops MoveToward, damage
 * wakes it, and death loads the front end.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The player's character: moves where the level is clicked, sleeps, uses its class and race abilities and keeps the
/// main camera on itself.
/// </summary>
public class PlayerController : Character
{
    /// <summary>
    /// Total seconds of an auto zoom; the transition is spent zooming out at its start and back in
    /// at its end.
    /// </summary>
    private const float AUTO_ZOOM_TIME = 3.0f;
    private const float AUTO_ZOOM_TRANSITION = 0.5f;

    public PlayerCreator.EClass m_myClass;
    public PlayerCreator.ERace m_myRace;
    public int m_intelligence;

    private int m_xp;
    private int m_classAbilityReadyTurn;
    private int m_raceAbilityReadyTurn;
    private bool m_isSleeping;
    private float m_zoomTimer;
    private float m_normalZoom;
    /// <summary>
    /// A set of keys: duplicates are not added, so one RemoveControlsBlock per key lifts that key's
    /// block.
    /// </summary>
    private List<object> m_controlBlocks = new List<object>();

    public int XP
    {
        get { return m_xp; }
    }

    protected override void Awake()
    {
        // These are set before base.Awake, which fills current HP from m_maxHP.
        m_moverType = TurnManager.TurnOwner.ePlayer;
        m_myFaction = Faction.ePlayerFaction;
        base.Awake();
    }

    public void SetStats( int hp, int strength, int intelligence )
    {
        m_maxHP = hp;
        // Current HP is filled as well, so calling this also restores full health.
        m_curHP = hp;
        m_strength = strength;
        m_intelligence = intelligence;
    }

    protected override void Update()
    {
        base.Update();

        // Asleep, the player's turns pass by themselves with one HP back each, until full.
        if( m_isSleeping && CanAct() && !IsBusy() ) {
            if( m_curHP >= m_maxHP ) {
                m_isSleeping = false;
            } else {
                Heal( 1, this );
                EndTurn();
            }
        }

        UpdateCamera();
    }

    private void UpdateCamera()
    {
        Transform cameraTransform = Camera.main.transform;
        Vector3 target = transform.position;
        if( m_zoomTimer > 0 ) {
            m_zoomTimer -= Time.deltaTime;
            // Out over the first transition, held, and back over the last one.
            float t = Mathf.Clamp( Mathf.Min( AUTO_ZOOM_TIME - m_zoomTimer, m_zoomTimer ) / AUTO_ZOOM_TRANSITION, 0, 1 );
            // Half the floor's side in world units serves both as the zoomed-out orthographic size
            // and as each coordinate of the floor's centre.
            float floorSize = LevelGraph.Instance.m_width * LevelGraph.Instance.m_tileSize / 2;
            Camera.main.orthographicSize = m_normalZoom + ( floorSize - m_normalZoom ) * t;
            Vector3 floorCenter = new Vector3( floorSize, floorSize, 0 );
            target = target + ( floorCenter - target ) * t;
            if( m_zoomTimer <= 0 ) {
                // The saved size is restored exactly at the end, since the last frame's t is
                // seldom 0.
                Camera.main.orthographicSize = m_normalZoom;
            }
        }
        cameraTransform.position = new Vector3( target.x, target.y, cameraTransform.position.z );
    }

    public void InitiateAutoZoom()
    {
        // A call during a zoom is ignored, so m_normalZoom never records a zoomed-out size.
        if( m_zoomTimer <= 0 ) {
            m_normalZoom = Camera.main.orthographicSize;
            m_zoomTimer = AUTO_ZOOM_TIME;
        }
    }

    public void Sleep()
    {
        m_isSleeping = true;
    }

    public bool IsSleeping
    {
        get { return m_isSleeping; }
    }

    public override void TakeDamage( int damage, Character damageDealer, string damageDescription, Color damageColor )
    {
        // Being hurt wakes the player.
        m_isSleeping = false;
        base.TakeDamage( damage, damageDealer, damageDescription, damageColor );
    }

    protected override void Die( Character killer )
    {
        // Base Die is not called, so this object is not taken off the graph or destroyed; the
        // front end is loaded instead.
        Game.Instance.LoadFrontEnd();
    }

    public void AddXP( int amount )
    {
        m_xp += amount;
        Messenger.CreateMessage( "+" + amount + " XP", new Color( 1, 1, 0, 1 ) );
    }

    public bool CanUseClassSpecialAbility()
    {
        // Ready turns start at 0, so each ability is usable from the first turn.
        return CanAct() && TurnManager.Instance.NumTurns >= m_classAbilityReadyTurn;
    }

    public void UseClassSpecialAbility()
    {
        m_classAbilityReadyTurn = UseAbility( Game.Instance.PlayerCreator.GetClassData( m_myClass ) );
    }

    public bool CanUseRaceSpecialAbility()
    {
        return CanAct() && TurnManager.Instance.NumTurns >= m_raceAbilityReadyTurn;
    }

    public void UseRaceSpecialAbility()
    {
        m_raceAbilityReadyTurn = UseAbility( Game.Instance.PlayerCreator.GetRaceData( m_myRace ) );
    }

    /// <summary>
    /// Applies the ability's effect and returns the turn from which it can be used again.
    /// </summary>
    private int UseAbility( PlayerCreator.CreationData data )
    {
        EffectManager.ApplyEffect( data.m_abilityEffect, EffectDuration.eUntilEndOfEnemyTurn );
        // For example, use on turn 5 with a cooldown of 3 makes it usable again from turn 8.
        return TurnManager.Instance.NumTurns + data.m_abilityCooldown;
    }

    public void BlockControls( object key )
    {
        if( !m_controlBlocks.Contains( key ) ) {
            m_controlBlocks.Add( key );
        }
    }

    public void RemoveControlsBlock( object key )
    {
        m_controlBlocks.Remove( key );
    }

    public bool AreControlsBlocked()
    {
        return m_controlBlocks.Count > 0;
    }

    /// <summary>
    /// A click on the level: one step along the path to the tile, or an attack on a foe next to the player.
    /// </summary>
    public void MoveToward( Vector2 tile )
    {
        if( !CanAct() || IsBusy() || AreControlsBlocked() ) {
            return;
        }

        List<Vector2> path = LevelGraph.Instance.CreatePath( GraphPosition, tile, false, m_myFaction );
        // path[1] is taken as the next tile, so the path needs at least two entries; the turn ends
        // only when Move reports a step or an attack.
        if( path != null && path.Count >= 2 && Move( path[1] - GraphPosition ) ) {
            EndTurn();
        }
    }

    public override bool Move( Vector2 direction )
    {
        bool moved = base.Move( direction );
        // SetPosition updates GraphPosition at once, so the check sees the new tile; an attack
        // leaves the position unchanged and never triggers it.
        if( moved && GraphPosition == LevelGraph.Instance.m_stairsDownPosition ) {
            LevelGraph.Instance.GoDownStairs();
        }
        return moved;
    }
}
