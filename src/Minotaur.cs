/*
 * An enemy that charges a player who is more than one and less than three tiles away. It lands on
 * the tile beside the player and deals m_chargeDamageMultiplier times normal damage. The charge
 * moves the graph position at once, while GetHomePosition keeps the drawn home on the old tile
 * until the attack timer drops below HIT_TIME. Elite hits may knock the player back.
 */
using UnityEngine;

public class Minotaur : EnemyController
{
	public float m_chargeDamageMultiplier = 1.5f;
	public float m_eliteKnockbackChance = 0.15f;

	protected bool m_isCharging;
	protected Vector2 m_newHome;
	protected Vector2 m_oldHome;

	protected override bool CanPerformSpecialMove ()
	{
		Vector2 targetsPos = Game.Instance.PlayerControllerObject.GraphPosition;

		float distToDest = (targetsPos - GraphPosition).magnitude;

		// A player offset of (2,0) gives distance 2 and a landing tile at offset (1,0); an offset
		// of (3,0) is too far.
		if(distToDest < 3 && distToDest > 1)
		{
			Vector2 destination = GetClosestSpace(targetsPos);

			// Rejects the charge if either the approach or the final step toward the player clips
			// a corner.
			bool cutsCorner = DoesClipCorner(targetsPos - destination, destination) 
										|| DoesClipCorner( destination - GraphPosition );

			return LevelGraph.Instance.IsOpen(destination) && !cutsCorner;
		}

		return false;
	}

	protected override void PerformSpecialMove ()
	{
		m_isCharging = true;
		// Starting at ATTACK_TIME, GetHomePosition keeps the old tile as home until m_attackTimer drops
		// below HIT_TIME.
		m_attackTimer = ATTACK_TIME;

		m_attackLocation = LevelGraph.Instance.TileToWorldSpace(Game.Instance.PlayerControllerObject.GraphPosition);
		m_opponentToAttack = Game.Instance.PlayerControllerObject;

		m_newHome = GetClosestSpace( m_opponentToAttack.GraphPosition );
		m_oldHome = GraphPosition;
		SetPosition(m_newHome, false);

		Messenger.CreateMessage("CHARGE", new Color(1, 1, 1, 1));

		EndTurn();
	}

	public override int CalculateDamage (Character opponent)
	{
		if(m_isCharging)
		{
			// The result is floored after scaling, so base 7 becomes 10. The bonus only applies
			// while m_isCharging is set.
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
				// Clears the charge flag, so later damage and home lookups take the normal path.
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
	/// Returns the tile beside target on the side facing this enemy. When |x| equals |y| it steps
	/// back one diagonal; otherwise it steps back one along the larger axis, so offset (3,1) gives
	/// target - (1,0).
	/// </summary>
	private Vector2 GetClosestSpace(Vector2 target)
	{
		Vector2 displacement = target - GraphPosition;

		if( Mathf.Abs(displacement.x) == Mathf.Abs(displacement.y))
		{
			//diagonal, find the appropriate corner
			float xMod = displacement.x > 0 ? 1 : -1;
			float yMod = displacement.y > 0 ? 1 : -1;

			return target - new Vector2(xMod, yMod);
		}
		else if( Mathf.Abs(displacement.x) > Mathf.Abs(displacement.y))
		{
			//Right/Left
			float xMod = displacement.x > 0 ? 1 : -1;
			
			return  target - new Vector2(xMod, 0);
		}
		else
		{
			float yMod = displacement.y > 0 ? 1 : -1;

			return target - new Vector2(0, yMod);
		}
	}

	protected override void OnSuccessfulHit ()
	{
		// Elite hits have an m_eliteKnockbackChance (15% by default) of moving the player along
		// the knockback direction computed from both positions.
		if(IsElite && Random.value < m_eliteKnockbackChance)
		{
			PlayerController thePlayer = Game.Instance.PlayerControllerObject;
			Vector3 playerPos = thePlayer.transform.position;
			Vector3 enemyPos = transform.position;

			thePlayer.Move( ForceBoltProjectile.GetKnockbackDirection(playerPos, enemyPos) );
		}
	}
}
