/*
 * An enemy that swipes through an adjacent player, lands on the tile beyond them and deals
 * m_chargeDamageMultiplier times normal damage. It uses the same delayed home-position handling as
 * a charge. Elites that hit when no swipe is possible swap places with the player.
 */
using UnityEngine;

public class Murderer : EnemyController
{
	public float m_chargeDamageMultiplier = 2;
	
	protected bool m_isCharging;
	protected Vector2 m_newHome;
	protected Vector2 m_oldHome;
	
	protected override bool CanPerformSpecialMove ()
	{
		Vector2 targetsPos = Game.Instance.PlayerControllerObject.GraphPosition;
		
		float distToDest = (targetsPos - GraphPosition).magnitude;
		
		// Any neighbour qualifies, diagonals included (distance 1 or about 1.41), as long as the
		// far tile is open.
		if(distToDest < 2)
		{
			Vector2 destination = GetDestinationSpace(targetsPos);

			return LevelGraph.Instance.IsOpen(destination);
		}
		
		return false;
	}
	
	protected override void PerformSpecialMove ()
	{
		m_isCharging = true;
		// Restarting the timer keeps GetHomePosition on the old tile until it drops below
		// HIT_TIME.
		m_attackTimer = ATTACK_TIME;
		
		m_attackLocation = LevelGraph.Instance.TileToWorldSpace(Game.Instance.PlayerControllerObject.GraphPosition);
		m_opponentToAttack = Game.Instance.PlayerControllerObject;

		m_newHome = GetDestinationSpace( m_opponentToAttack.GraphPosition);
		m_oldHome = GraphPosition;
		SetPosition(m_newHome, false);

		Messenger.CreateMessage("SWIPE", new Color(1, 1, 1, 1));

		//Calculate displacement to turn towards our new home
		Vector2 displacment = m_newHome - m_oldHome;

		// The sprite flips only when the horizontal direction changes; a purely vertical swipe
		// leaves the facing alone.
		if(displacment.x > 0 && m_classSprite.m_flipHorizontal)
		{
			SwitchDirection(false);
		}
		else if(displacment.x < 0 && !m_classSprite.m_flipHorizontal)
		{
			SwitchDirection(true);
		}

		EndTurn();
	}
	
	public override int CalculateDamage (Character opponent)
	{
		if(m_isCharging)
		{
			return Mathf.FloorToInt(base.CalculateDamage (opponent) * m_chargeDamageMultiplier);
		}
		else
		{
			return base.CalculateDamage (opponent);
		}
	}
	
	protected override Vector2 GetHomePosition ()
	{
		if(m_isCharging)
		{
			if(m_attackTimer < HIT_TIME)
			{
				m_isCharging = false;
				return LevelGraph.Instance.TileToWorldSpace( m_newHome );
			}
			else
			{
				return LevelGraph.Instance.TileToWorldSpace( m_oldHome);
			}
		}
		else 
		{
			return base.GetHomePosition ();
		}
	}
	
	/// <summary>
	/// Mirrors this enemy across the target: at (0,0) with the target at (1,1), the result is
	/// (2,2).
	/// </summary>
	private Vector2 GetDestinationSpace(Vector2 target)
	{
		Vector2 displacement = target - GraphPosition;

		return target + displacement;
	}

	protected override void OnSuccessfulHit ()
	{
		// The swap happens only for elites whose swipe is unavailable. The player moves to this
		// enemy's tile first, then this enemy takes the player's old tile.
		if(!CanPerformSpecialMove() && IsElite)
		{
			PlayerController theOpponent = Game.Instance.PlayerControllerObject;
			Vector2 currentPos = theOpponent.GraphPosition;

			theOpponent.SetPosition(GraphPosition, true);

			SetPosition(currentPos, true);
		}
	}

}
