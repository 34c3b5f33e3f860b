/*
 * An enemy whose elite form heals itself by m_healthPerHit (2 by default) after each successful
 * hit.
 */
using UnityEngine;

public class Skeleton : EnemyController
{
	public int m_healthPerHit = 2;

	protected override void OnSuccessfulHit ()
	{
		if(IsElite)
		{
			Heal(m_healthPerHit, this);
		}
	}

}
