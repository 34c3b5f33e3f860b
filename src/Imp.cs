/*
 * An enemy whose damage grows with the number of other imps standing next to its target, each
 * adding m_adjacentImpModifier, with the total floored.
 */
using UnityEngine;

public class Imp : EnemyController
{
	public float m_adjacentImpModifier = 1.0f;

	public override int CalculateDamage (Character opponent)
	{
		int numNeighboringImps = 0;

		for(int i = -1; i <= 1; i ++)
		{
			for(int j =  -1; j <= 1; j++)
			{
				if(i == 0 && j == 0)
				{
					continue;
				}

				Vector2 possibleNeighbor = opponent.GraphPosition + new Vector2(i, j);

				GameObject occupant = LevelGraph.Instance.GetOccupant(possibleNeighbor);

				if(occupant != null)
				{
					Imp otherImp = occupant.GetComponent<Imp>();

					if(otherImp != null && otherImp != this)
					{
						numNeighboringImps ++;
					}
				}
			}
		}

		// An elite with no imp beside the target doubles base damage instead. Otherwise, two
		// neighbours at modifier 1 add 2.
		if(numNeighboringImps == 0 && IsElite)
		{
			return base.CalculateDamage(opponent) * 2;
		}

		return base.CalculateDamage(opponent) + 
					Mathf.FloorToInt(numNeighboringImps * m_adjacentImpModifier);
	}
}
