using UnityEngine;

/// <summary>
/// A mover on the level graph with hit points. Move steps onto an open tile or starts an attack on a foe there; the
/// attack is animated by m_attackTimer toward m_attackLocation and back to GetHomePosition, and the hit lands halfway.
/// </summary>
public class Character : TurnBasedMover
{
    public enum Faction
    {
        ePlayerFaction,
        eEnemyFaction,
    }

    protected const float ATTACK_TIME = 0.5f;
    protected const float HIT_TIME = 0.25f;

    public Faction m_myFaction;
    public int m_maxHP = 10;
    protected int m_curHP;
    public int m_strength = 3;
    public int m_baseHitChance = 75;
    public int m_baseCritChance = 5;
    public float m_moveSpeed = 640;
    public Sprite m_classSprite;

    protected float m_attackTimer;
    protected Vector3 m_attackLocation;
    protected Character m_opponentToAttack;

    private Vector2 m_graphPosition;
    private bool m_isMoving;
    private bool m_isHidden;

    public int HP
    {
        get { return m_curHP; }
    }

    public Vector2 GraphPosition
    {
        get { return m_graphPosition; }
    }

    // Messages show the name without the suffix a clone is given.
    private string ShownName
    {
        get { return name.Replace( "(Clone)", "" ); }
    }

    public bool IsHidden
    {
        get { return m_isHidden; }
    }

    // HP is filled here, not in Start, so an enemy made elite right after Instantiate doubles a full bar.
    protected virtual void Awake()
    {
        m_curHP = m_maxHP;
    }

    protected virtual void Update()
    {
        if( m_attackTimer > 0 ) {
            bool hitPending = m_attackTimer >= HIT_TIME;
            m_attackTimer -= Time.deltaTime;
            // The hit is resolved before GetHomePosition first sees the timer under HIT_TIME, since a charge's bonus
            // ends there.
            if( hitPending && m_attackTimer < HIT_TIME && m_opponentToAttack ) {
                ResolveAttack( m_opponentToAttack );
            }

            Vector3 home = GetHomePosition();
            float reach = m_attackTimer >= HIT_TIME ? ATTACK_TIME - m_attackTimer : m_attackTimer;
            transform.position = Vector3.Lerp( home, m_attackLocation, reach / ATTACK_TIME );
            if( m_attackTimer <= 0 ) {
                m_opponentToAttack = null;
            }
        } else {
            Vector3 home = GetHomePosition();
            transform.position = Vector3.MoveTowards( transform.position, home, m_moveSpeed * Time.deltaTime );
            m_isMoving = transform.position != home;
        }

        bool lit = LevelGraph.Instance.IsTileLit( GraphPosition );
        if( lit && m_isHidden ) {
            m_isHidden = false;
            Show();
        } else if( !lit && !m_isHidden ) {
            m_isHidden = true;
            Hide();
        }
    }

    protected virtual void Hide()
    {
        m_classSprite.gameObject.active = false;
    }

    protected virtual void Show()
    {
        m_classSprite.gameObject.active = true;
    }

    private void ResolveAttack( Character opponent )
    {
        if( Random.Range( 0, 100 ) >= GetHitChance( opponent ) ) {
            Messenger.CreateMessage( ShownName + " misses", new Color( 1, 1, 1, 1 ) );
            return;
        }

        int damage = CalculateDamage( opponent );
        string description = DescribeAttack( opponent );
        if( Random.Range( 0, 100 ) < GetCritChance( opponent ) ) {
            damage *= 2;
            description = "Critical! " + description;
        }
        opponent.TakeDamage( damage, this, description );
        OnSuccessfulHit();
    }

    public int GetHitChance( Character opponent )
    {
        // Each point of strength over the opponent's adds one percent.
        return Mathf.Clamp( m_baseHitChance + m_strength - opponent.m_strength, 0, 100 );
    }

    public int GetCritChance( Character opponent )
    {
        return Mathf.Clamp( m_baseCritChance, 0, 100 );
    }

    public virtual int CalculateDamage( Character opponent )
    {
        return m_strength;
    }

    public virtual string DescribeAttack( Character opponent )
    {
        return string.Empty;
    }

    protected virtual void OnSuccessfulHit()
    {
    }

    protected virtual void AttemptedToAttackAlly( Character ally )
    {
    }

    public virtual void TakeDamage( int damage, Character damageDealer, string damageDescription )
    {
        TakeDamage( damage, damageDealer, damageDescription, new Color( 1, 1, 1, 1 ) );
    }

    public virtual void TakeDamage( int damage, Character damageDealer, string damageDescription, Color damageColor )
    {
        // Already dead: a second hit in the same frame must not die twice.
        if( m_curHP <= 0 ) {
            return;
        }

        m_curHP -= damage;
        Messenger.CreateMessage( ( damageDescription + " " + ShownName + " -" + damage ).Trim(), damageColor );
        if( m_curHP <= 0 ) {
            Die( damageDealer );
        }
    }

    public void Heal( int amount, Character healer )
    {
        m_curHP = Mathf.Min( m_curHP + amount, m_maxHP );
        Messenger.CreateMessage( ShownName + " +" + amount, new Color( 0, 1, 0, 1 ) );
    }

    protected virtual void Die( Character killer )
    {
        RemoveMeFromTheGame();
    }

    public void RemoveMeFromTheGame()
    {
        UnregisterMover();
        if( LevelGraph.Instance.GetOccupant( GraphPosition ) == gameObject ) {
            LevelGraph.Instance.SetOccupant( GraphPosition, null );
        }
        Destroy( gameObject );
    }

    protected virtual Vector2 GetHomePosition()
    {
        return LevelGraph.Instance.TileToWorldSpace( GraphPosition );
    }

    public override bool IsBusy()
    {
        return m_attackTimer > 0 || m_isMoving;
    }

    /// <summary>
    /// Steps one tile, or attacks the foe standing there. True when it stepped or attacked.
    /// </summary>
    public virtual bool Move( Vector2 direction )
    {
        if( DoesClipCorner( direction ) ) {
            return false;
        }

        Vector2 target = GraphPosition + direction;
        TurnToFace( target );
        GameObject occupant = LevelGraph.Instance.GetOccupant( target );
        Character other = occupant ? occupant.GetComponent<Character>() : null;
        if( other ) {
            if( other.m_myFaction == m_myFaction ) {
                AttemptedToAttackAlly( other );
                return false;
            }

            m_opponentToAttack = other;
            m_attackLocation = LevelGraph.Instance.TileToWorldSpace( target );
            m_attackTimer = ATTACK_TIME;
            return true;
        }

        if( !LevelGraph.Instance.IsOpen( target ) ) {
            return false;
        }
        SetPosition( target, false );
        return true;
    }

    /// <summary>
    /// The old tile is cleared only if this character still holds it, so two characters can swap.
    /// </summary>
    public void SetPosition( Vector2 tile, bool moveNow )
    {
        if( LevelGraph.Instance.GetOccupant( m_graphPosition ) == gameObject ) {
            LevelGraph.Instance.SetOccupant( m_graphPosition, null );
        }
        m_graphPosition = tile;
        LevelGraph.Instance.SetOccupant( tile, gameObject );

        if( moveNow ) {
            transform.position = LevelGraph.Instance.TileToWorldSpace( tile );
        }
        m_isMoving = !moveNow;
    }

    public void SetStartupPosition( Vector2 tile )
    {
        SetPosition( tile, true );
    }

    public bool DoesClipCorner( Vector2 direction )
    {
        return DoesClipCorner( direction, GraphPosition );
    }

    /// <summary>
    /// A diagonal step clips a corner when either tile beside it is a wall.
    /// </summary>
    public bool DoesClipCorner( Vector2 direction, Vector2 from )
    {
        if( direction.x == 0 || direction.y == 0 ) {
            return false;
        }
        return !LevelGraph.Graph[Mathf.RoundToInt( from.y ), Mathf.RoundToInt( from.x + direction.x )]
            || !LevelGraph.Graph[Mathf.RoundToInt( from.y + direction.y ), Mathf.RoundToInt( from.x )];
    }

    public void TurnToFace( Vector2 tile )
    {
        if( tile.x > GraphPosition.x ) {
            SwitchDirection( false );
        } else if( tile.x < GraphPosition.x ) {
            SwitchDirection( true );
        }
    }

    /// <summary>
    /// Flipped means facing left.
    /// </summary>
    public void SwitchDirection( bool flip )
    {
        m_classSprite.m_flipHorizontal = flip;
    }
}
