/*
 * An enemy type whose three-argument TakeDamage override has an empty body.
 */
using UnityEngine;

public class Ghost : EnemyController
{
	public float m_weakSpotModifier = 2.0f;

	public override void TakeDamage (int damage, Character damageDealer, string damageDescription)
	{
	}
}
