/*
 * A ranged enemy whose special move needs its tile to be lit and the player within m_attakRange. A
 * weighted random roll then chooses between a heal bolt to a wounded nearby enemy and a fireball
 * at the player. It keeps the inherited elite hooks, so elites use the same move but heal in full.
 */
using UnityEngine;

public class FlamingSkull : EnemyController
{
	public GameObject m_healBoltPrefab;
	public GameObject m_fireballPrefab;
	public int m_healDistance = 8;
	public int m_damageDealt = 0;
	public float m_attakRange = 5;
	public int m_healthHealed = 0;
	public int m_healWeight = 1;
	public int m_attackWeight = 4;
	public StatusEffect m_fleeEffectPrefab;
	public float m_fleeChance = 0.25f;

	protected override bool CanPerformSpecialMove ()
	{
		return (LevelGraph.Instance.IsTileLit(GraphPosition) && (Game.Instance.PlayerControllerObject.GraphPosition - GraphPosition).magnitude <= m_attakRange);
	}

	protected override void PerformSpecialMove ()
	{
		// Random.Range with ints excludes the maximum, so rand runs from 1 to the sum of the
		// weights. With weights 1 and 4, healing is tried one time in five.
		int rand = Random.Range(1, m_healWeight+m_attackWeight+1);

		if(rand <= m_healWeight)
		{
			// Scans a square of side 2*m_healDistance+1 (17 by default), skipping its own tile.
			// The first wounded EnemyController found gets the bolt and the turn ends; if none is
			// wounded, control falls through to the fireball.
			for(int i = -m_healDistance; i <= m_healDistance; i++)
			{
				for(int j = -m_healDistance; j <= m_healDistance; j++)
				{
					if( i == 0 && j == 0)
					{
						continue;
					}

					Vector2 visitingTile = GraphPosition + new Vector2(i, j);
					GameObject occupant = LevelGraph.Instance.GetOccupant(visitingTile);

					if(occupant != null)
					{
						EnemyController enemy = occupant.GetComponent<EnemyController>();

						if( enemy != null && enemy.HP < enemy.m_maxHP)
						{
							GameObject boltGO = Instantiate(m_healBoltPrefab) as GameObject;
							DamageProjectile bolt = boltGO.GetComponent<DamageProjectile>();
							bolt.gameObject.transform.position = transform.position;
							bolt.m_target = enemy.gameObject;
							bolt.m_heals = true;
							bolt.m_owner = this;
							bolt.m_damageDealt = m_healthHealed;

							if(IsElite)
							{
								// Elites heal the target's full max HP instead of m_healthHealed.
								bolt.m_damageDealt = enemy.m_maxHP;
							}


							TurnToFace(enemy.GraphPosition);

							EndTurn();
							return;
						}
					}
				}
			}
		}

		GameObject fireballGO = Instantiate(m_fireballPrefab) as GameObject;
		DamageProjectile fireball = fireballGO.GetComponent<DamageProjectile>();
		fireball.gameObject.transform.position = transform.position;
		fireball.m_target = Game.Instance.PlayerGameObject;
		fireball.m_owner = this;
		fireball.m_damageDealt = m_damageDealt;
		TurnToFace(Game.Instance.PlayerControllerObject.GraphPosition);

		// Each fireball has an m_fleeChance (25% by default) of applying the flee effect until the
		// end of the enemy turn.
		if(Random.value < m_fleeChance)
		{
			EffectManager.ApplyEffect(m_fleeEffectPrefab.gameObject,
		                          EffectDuration.eUntilEndOfEnemyTurn);
		}

		EndTurn();
	}
}
