/*
 * Drives an enemy's turn-based behaviour as a small state machine on top of Character. On each
 * Update where the enemy can act and is not busy, it first offers a special move, using the elite
 * variant for elites. Otherwise it runs the movement for its current EBrainState: guard, wandering
 * and searching switch to engaging once CanEngage holds, and engaging falls back to searching when
 * it fails. Movement methods build a path with LevelGraph.CreatePath between the
 * PrepareForPathCreation and ClearPathPreparation hooks, step one tile and end the turn. The
 * health bar and tooltip are refreshed every frame.
 */
using UnityEngine;
using System.Collections.Generic;

public class EnemyController : Character 
{
	/// <summary>
	/// MakeElite applies this once to both max and current HP, so 10/7 becomes 20/14.
	/// </summary>
	private const float ELITE_HEALTH_MULTIPLIER	= 2;
	/// <summary>
	/// Only the x and y scale are multiplied; z stays as it was.
	/// </summary>
	private const float ELITE_SIZE_MODIFIER		= 1.7f;
	private const float ELITE_XP_MODIFIER		= 2;
	private const int HEALTH_BAR_WIDTH			= 75;
	private const int HEALTH_BAR_HEIGHT			= 10;
	private const float HEALTH_BAR_X_OFFSET		= 0;
	/// <summary>
	/// UpdateHealthBar re-applies this local offset every frame, so the bar keeps its place
	/// relative to the enemy.
	/// </summary>
	private const float HEALTH_BAR_Y_OFFSET		= 40.0f;
	/// <summary>
	/// Caps the same-turn retries in WanderMovement; with the first try this allows at most eleven
	/// CreatePath calls per turn.
	/// </summary>
	private const int MAX_WANDER_ATTEMPTS		= 10;

	public PercentBar m_healthBar;
	public float m_aggroRadius = 8;
	public int m_xpWorth = 15;
	/// <summary>
	/// Set the first time an engaging step succeeds, which also shows the "! !" message. It is
	/// cleared when engagement is lost, so the message appears again on each re-engagement.
	/// </summary>
	protected bool m_hasSeenPlayer = false;
	public bool m_wasSummoned;
	private MouseOverTooltip m_toolTip;
	private bool m_isElite = false;

	/// <summary>
	/// (0,0) means "no target yet"; WanderMovement picks a random open space whenever it finds this
	/// value.
	/// </summary>
	private Vector2 m_wanderingToPoint = new Vector2(0, 0);
	private EBrainState m_currentState;
	public enum EBrainState
	{
		eWandering, //Enemy will wander the dungeon, and whatever
		eGuard, //Enemy will stand in place until it is seen, then attacks
		eEngaging, //Enemy is attacking the player
		eFleeing,
		eSearching, //Enemy lost the player and is seaching for him
	}

	public bool m_isGuard;
	public string m_eliteAbilityDescription = string.Empty;
	/// <summary>
	/// Holds the player's position at the moment engagement was lost; SearchMovement paths toward
	/// it.
	/// </summary>
	private Vector2 m_searchToPoint;

	public void Flee()
	{
		m_currentState = EBrainState.eFleeing;
	}

	/// <summary>
	/// Sets the resting state: guards hold still, others wander. Start calls it, and SearchMovement
	/// calls it when no path is left.
	/// </summary>
	public void SetNormalBrainState()
	{
		if(m_isGuard)
		{
			m_currentState = EBrainState.eGuard;
		}
		else
		{
			m_currentState = EBrainState.eWandering;
		}
	}

	public bool IsElite
	{
		get
		{
			return m_isElite;
		}
	}

	/// <summary>
	/// The m_isElite check makes repeated calls do nothing. HP is scaled, truncated to int, then
	/// clamped so current never exceeds max; XP 15 becomes 30.
	/// </summary>
	public void MakeElite()
	{
		if(!m_isElite)
		{
			m_isElite = true;
			m_maxHP = (int)(m_maxHP * ELITE_HEALTH_MULTIPLIER);
			m_curHP = (int)(m_curHP * ELITE_HEALTH_MULTIPLIER);
			m_curHP = Mathf.Min(m_curHP, m_maxHP);

			m_xpWorth = (int)(m_xpWorth * ELITE_XP_MODIFIER);

			transform.localScale = new Vector3(transform.localScale.x * ELITE_SIZE_MODIFIER, transform.localScale.y * ELITE_SIZE_MODIFIER, transform.localScale.z);
		}

	}

	/// <summary>
	/// base.Start runs first. The enemy then ends its turn at once, and the tooltip found here is
	/// the one UpdateTooltip rewrites every frame.
	/// </summary>
	protected override void Start ()
	{
		base.Start();

		if(m_wasSummoned)
		{
			Messenger.CreateMessage("Summoned!", new Color(1, 0, 1, 1));
		}

		m_myFaction = Faction.eEnemyFaction;

		m_healthBar.Width = HEALTH_BAR_WIDTH;
		m_healthBar.Height = HEALTH_BAR_HEIGHT;
		UpdateHealthBar();

		SetNormalBrainState();

		EndTurn();

		m_toolTip = GetComponentInChildren<MouseOverTooltip>();
	}

	/// <summary>
	/// Hides the health bar along with the base character; Show reverses both.
	/// </summary>
	protected override void Hide()
	{
		base.Hide();
		m_healthBar.gameObject.SetActiveRecursively(false);

	}

	protected override void Show()
	{
		base.Show();
		m_healthBar.gameObject.SetActiveRecursively(true);
	}

	protected override void Update()
	{
		base.Update();

		// The brain runs only when CanAct holds and IsBusy does not. The bar and tooltip below
		// refresh either way.
		if(CanAct() && !IsBusy())
		{
			//we cannot flee from special moves
			if(m_currentState != EBrainState.eFleeing)
			{
				//Check and see if we can perform a special move
				if(!m_isElite)
				{
					// A special move replaces movement for this call; the return skips the state
					// machine and the bar and tooltip refresh.
					if(CanPerformSpecialMove())
					{
						PerformSpecialMove();
						return;
					}
				}
				else
				{
					if(CanPerformEliteSpecialMove())
					{
						PerformEliteSpecialMove();
						return;
					}
				}			
			}

			// A state change alone does not end the turn, so the new state's movement runs on a
			// later Update while the enemy can still act.
			switch(m_currentState)
			{
			case EBrainState.eEngaging:
				if(!CanEngage())
				{
					m_currentState = EBrainState.eSearching;
					m_hasSeenPlayer = false;
					// Stores the player's current tile as the last known position for
					// SearchMovement.
					m_searchToPoint = Game.Instance.PlayerControllerObject.GraphPosition;
				}
				else
				{
					EngageMovement();
				}
				break;
			case EBrainState.eWandering:
				if(CanEngage())
				{
					m_currentState = EBrainState.eEngaging;
				}
				else
				{
					WanderMovement();
				}
				break;
			case EBrainState.eGuard:
				if(CanEngage())
				{
					m_currentState = EBrainState.eEngaging;
				}
				else
				{
					// A guard that cannot engage just passes its turn.
					EndTurn();
				}
				break;
			case EBrainState.eFleeing:
				FleeMovement();
				break;
			case EBrainState.eSearching:
				if(CanEngage())
				{
					m_currentState = EBrainState.eEngaging;
				}
				else
				{
					SearchMovement();
				}
				break;
			}

		}

		UpdateHealthBar();
		UpdateTooltip();
	}

	/// <summary>
	/// Two tests must both pass: the Euclidean distance in graph tiles is within m_aggroRadius, and
	/// the enemy's own tile is lit. With radius 8, a player offset by (6,6) is about 8.49 tiles
	/// away and is not engaged.
	/// </summary>
	protected bool CanEngage()
	{
		return (Game.Instance.PlayerControllerObject.GraphPosition - GraphPosition).magnitude <= m_aggroRadius
				&& LevelGraph.Instance.IsTileLit(GraphPosition);
	}

	/// <summary>
	/// Base enemies have no special move. Subclasses override this pair, and by default the elite
	/// pair falls back to it.
	/// </summary>
	protected virtual bool CanPerformSpecialMove()
	{
		return false;
	}

	protected virtual void PerformSpecialMove()
	{

	}

	protected virtual bool CanPerformEliteSpecialMove()
	{
		return CanPerformSpecialMove();
	}

	protected virtual void PerformEliteSpecialMove()
	{
		PerformSpecialMove ();
	}

	/// <summary>
	/// The movement methods call these hooks just before and after each CreatePath, so a subclass
	/// can change path weights for that one search.
	/// </summary>
	protected virtual void PrepareForPathCreation()
	{

	}

	protected virtual void ClearPathPreparation()
	{

	}

	protected virtual void EngageMovement()
	{
		//No need to seek the player from where they were
		Vector2 playerPosition = Game.Instance.PlayerControllerObject.GraphPosition;

		PrepareForPathCreation();

		List<Vector2> pathGenerated = LevelGraph.Instance.CreatePath(GraphPosition, playerPosition, false, m_myFaction);

		ClearPathPreparation();

		//If there is a path, move in that direction
		if(pathGenerated != null && pathGenerated.Count >= 2)
		{
			// Index 1 is used as the next step, which is why at least two points are required. Its
			// offset from GraphPosition becomes the Move direction.
			Vector2 direction = pathGenerated[1] - GraphPosition;
			
			// The alert depends on Move returning true, but the turn ends whether or not the step
			// succeeded.
			if( Move(direction) )
			{
				if(!m_hasSeenPlayer)
				{
					Messenger.CreateMessage("! !", new Color(1, 1, 1, 1));
					m_hasSeenPlayer = true;
				}
			}

			EndTurn();
		}
		else
		{
			//Otherwise, we wander randomly
			WanderMovement();
		}
	}

	/// <summary>
	/// Steps one tile toward m_wanderingToPoint. An unreachable target is replaced and retried
	/// recursively within the same call, and every branch ends the turn here or in a deeper call.
	/// </summary>
	protected void WanderMovement(int attempt = 0)
	{
		if(m_wanderingToPoint == new Vector2(0, 0))
		{
			m_wanderingToPoint = LevelGraph.Instance.GetRandomOpenSpace();
		}

		//Seek the location we are wandering to
		PrepareForPathCreation();

		List<Vector2> pathGenerated = LevelGraph.Instance.CreatePath(GraphPosition, m_wanderingToPoint, false, m_myFaction);

		ClearPathPreparation();
		
		if(pathGenerated != null && pathGenerated.Count >= 2)
		{
			Vector2 direction = pathGenerated[1] - GraphPosition;
			
			Move(direction);

			EndTurn();
		}
		else
		{
			//Otherwise, the path to this point was no good. pick a new one.
			m_wanderingToPoint = LevelGraph.Instance.GetRandomOpenSpace();
			// Retries in the same turn with a fresh random target, up to MAX_WANDER_ATTEMPTS times;
			// an enemy with no way out waits for its next turn.
			if(attempt < MAX_WANDER_ATTEMPTS)
			{
				WanderMovement(attempt + 1);
			}
			else
			{
				EndTurn();
			}
		}
	}

	/// <summary>
	/// Takes one greedy step away from the player. It checks the 3x3 block and keeps the open,
	/// non-corner-clipping step that gives a strictly greater distance, so ties keep the first one
	/// scanned in x-then-y order. With the player at (0,0) and the enemy at (1,0), both (2,-1) and
	/// (2,1) are about 2.24 away, and step (1,-1) wins because it is scanned first.
	/// </summary>
	private void FleeMovement()
	{
		Vector2 myPos = GraphPosition;
		Vector2 playerPos = Game.Instance.PlayerControllerObject.GraphPosition;
		float distToPlayer = (myPos - playerPos).magnitude;

		float initialDistance = distToPlayer;
		Vector2 fleeDirection = Vector2.zero;

		for(int x = -1; x <= 1; x++)
		{
			for(int y = -1; y <= 1; y++)
			{
				Vector2 possibleDirection = new Vector2(x, y);
				Vector2 possibleTile = possibleDirection + myPos;

				if(LevelGraph.Instance.IsOpen(possibleTile) && !DoesClipCorner(possibleDirection))
				{
					float possibleDist = (possibleTile - playerPos).magnitude;

					//If this direction is better than the best we have
					if(possibleDist > initialDistance)
					{
						fleeDirection = possibleDirection;
						initialDistance = possibleDist;
					}
				}

			}
		}

		if(fleeDirection != Vector2.zero)
		{
			Move(fleeDirection);
		}

		//If there wasn't a good direction, we just won't move
		EndTurn();

	}

	/// <summary>
	/// Walks toward the last known player position. When no usable path remains it returns to the
	/// resting state without ending the turn, so that state acts on a later Update.
	/// </summary>
	private void SearchMovement()
	{
		PrepareForPathCreation();

		List<Vector2> pathGenerated = LevelGraph.Instance.CreatePath(GraphPosition, m_searchToPoint, false, m_myFaction);
		
		ClearPathPreparation();
		
		if(pathGenerated != null && pathGenerated.Count >= 2)
		{
			Vector2 direction = pathGenerated[1] - GraphPosition;
			
			Move(direction);
			
			EndTurn();
		}
		else
		{
			SetNormalBrainState();
		}

	}


	/// <summary>
	/// Being blocked by an ally picks a new random wander target.
	/// </summary>
	protected override void AttemptedToAttackAlly(Character ally)
	{
		m_wanderingToPoint = LevelGraph.Instance.GetRandomOpenSpace();
	}

	private void UpdateHealthBar()
	{
		// The float cast avoids integer division, which would give 0 for any HP below max.
		m_healthBar.SetPercent((float)HP / m_maxHP);
		m_healthBar.transform.localPosition = new Vector3(HEALTH_BAR_X_OFFSET, HEALTH_BAR_Y_OFFSET, 
		                                                  m_healthBar.transform.localPosition.z);
	}

	private void UpdateTooltip()
	{
		// The tooltip is rebuilt from the unchanged template every frame, so placeholder values
		// stay current. The "\n&eAbility" match removes the whole line, newline included, for
		// non-elites.
		string scrubbedString = m_toolTip.OriginalToolTipText;
		scrubbedString = scrubbedString.Replace("&hp", string.Empty + m_curHP + " / " + m_maxHP);
		scrubbedString = scrubbedString.Replace("&toHit", string.Empty + GetHitChance(Game.Instance.PlayerControllerObject) + "%");
		scrubbedString = scrubbedString.Replace("&toBeHit", string.Empty + Game.Instance.PlayerControllerObject.GetHitChance(this) + "%");
		scrubbedString = scrubbedString.Replace("&damage", string.Empty + m_strength);
		scrubbedString = scrubbedString.Replace("&toCrit", string.Empty + GetCritChance(Game.Instance.PlayerControllerObject) + "%");
		scrubbedString = scrubbedString.Replace("&toBeCrit", string.Empty + Game.Instance.PlayerControllerObject.GetCritChance(this) + "%");

		scrubbedString = scrubbedString.Replace("&elite", (m_isElite ? "(Elite)" : string.Empty));
		scrubbedString = scrubbedString.Replace("\n&eAbility", (m_isElite ? "\nElite Bonus: " + m_eliteAbilityDescription : string.Empty));

		m_toolTip.ToolTipText = scrubbedString;
	}
	
	/// <summary>
	/// Summoned enemies give no XP. Elites drop an item at their own tile before
	/// RemoveMeFromTheGame runs.
	/// </summary>
	protected override void Die (Character killer)
	{
		if(!m_wasSummoned)
		{
			Game.Instance.PlayerControllerObject.AddXP(m_xpWorth);
		}
		if(m_isElite)
		{
			DropEliteItem();
		}
		RemoveMeFromTheGame();

		AudioManager.Instance.Play("DeathRattle");

	}

	/// <summary>
	/// If the enemy's tile already holds an item, this scans the 3x3 block in i-then-j order and
	/// stops at the first empty tile. If every tile is full, droppingTile is the last one checked
	/// and nothing drops. For example, if the own tile and (-1,-1) are full but (-1,0) is empty,
	/// the item lands at origin + (-1,0).
	/// </summary>
	private void DropEliteItem()
	{
		GameObject itemPrefab = LevelGraph.Instance.m_populator.GetRandomEliteItemPrefab();
		
		Vector2 origin = GraphPosition;
		EnvironmentArt droppingTile = LevelGraph.Instance.GetTile(origin);
		
		if(droppingTile.PeekAtItem() != null)
		{
			//Check around for a good drop space		
			for(int i = -1; i <= 1; i ++)
			{
				for(int j = -1; j <= 1; j ++)
				{
					droppingTile = LevelGraph.Instance.GetTile(origin + new Vector2(i, j));
					
					if(droppingTile.PeekAtItem() == null)
					{
						break;
					}
					
				}

				// The inner break only leaves the j loop; this second check ends the i loop too.
				if(droppingTile.PeekAtItem() == null)
				{
					break;
				}
			}
		}
		
		//Did this ever find something good?
		if(droppingTile.PeekAtItem() == null)
		{
			//Instantiate the item
			GameObject newItem = Instantiate(itemPrefab) as GameObject;
			
			//Place it in the square
			droppingTile.PlaceItemInSquare(newItem.GetComponent<Item>());
			
			//Move it there graphically
			newItem.transform.position = droppingTile.transform.position;
		}

	}

}
