using UnityEngine;

public class Rogue : EnemyController
{
	public float m_sneakAttackDamageMod = 2.0f;
	public float m_eliteDodgeChance = 0.1f;

	/// <summary>
	/// Paired with the restore value LevelGenerator.DEFAULT_WEIGHT in ClearPathPreparation.
	/// Prepare and Clear bracket every CreatePath call in the base movement, so the lowered
	/// weights apply only to this enemy's path.
	/// </summary>
	private const int m_diagonalWeight = 1;

	/// <summary>
	/// From a diagonal neighbour of the opponent, base damage is multiplied by
	/// m_sneakAttackDamageMod and floored, so 7 becomes 14.
	/// </summary>
	public override int CalculateDamage (Character opponent)
	{
		Vector2 displacement = opponent.GraphPosition - GraphPosition;

		//Two spaces with a diagonal means we are diagonal to it		
		if(displacement.magnitude < 2f && Mathf.Approximately(Mathf.Abs(displacement.x), Mathf.Abs(displacement.y)))
		{
			//diagonal spot!

			TutorialManager.Instance.StartTutorial("ENEMY SPECIAL ATTACKS");

			return Mathf.FloorToInt( base.CalculateDamage(opponent) * m_sneakAttackDamageMod);
		}
		else
		{
			return base.CalculateDamage(opponent);
		}

	}

	public override string DescribeAttack (Character opponent)
	{
		Vector2 displacement = opponent.GraphPosition - GraphPosition;
		
		//Two spaces with a diagonal means we are diagonal to it		
		if(displacement.magnitude < 2f && Mathf.Approximately(Mathf.Abs(displacement.x), Mathf.Abs(displacement.y)))
		{
			//diagonal spot!
			return "Sneak Attack!";
		}
		else
		{
			return base.DescribeAttack (opponent);
		}
	}

	/// <summary>
	/// Lowers the weight of the four tiles diagonal to the player, biasing this enemy's path toward
	/// the diagonals where sneak attacks apply.
	/// </summary>
	protected override void PrepareForPathCreation ()
	{
		Vector2 playerPosition = Game.Instance.PlayerControllerObject.GraphPosition;
		LevelGenerator constructor = LevelGraph.Instance.PathConstructor;

		constructor.SetWeight(playerPosition + new Vector2(1, 1), m_diagonalWeight);
		constructor.SetWeight(playerPosition + new Vector2(-1, 1), m_diagonalWeight);
		constructor.SetWeight(playerPosition + new Vector2(-1, -1), m_diagonalWeight);
		constructor.SetWeight(playerPosition + new Vector2(1, -1), m_diagonalWeight);
	}

	protected override void ClearPathPreparation ()
	{
		// This must be the same tile used in PrepareForPathCreation; nothing moves between the two
		// calls in the base movement methods.
		Vector2 playerPosition = Game.Instance.PlayerControllerObject.GraphPosition;
		LevelGenerator constructor = LevelGraph.Instance.PathConstructor;
		
		//Five is the default weight for diagonals
		constructor.SetWeight(playerPosition + new Vector2(1, 1), LevelGenerator.DEFAULT_WEIGHT);
		constructor.SetWeight(playerPosition + new Vector2(-1, 1), LevelGenerator.DEFAULT_WEIGHT);
		constructor.SetWeight(playerPosition + new Vector2(-1, -1), LevelGenerator.DEFAULT_WEIGHT);
		constructor.SetWeight(playerPosition + new Vector2(1, -1), LevelGenerator.DEFAULT_WEIGHT);
	}

	protected override void EngageMovement()
	{
		TutorialManager.Instance.StartTutorial("ENEMY SPECIAL ATTACKS");

		base.EngageMovement();

	}

	public override void TakeDamage (int damage, Character damageDealer, string damageDescription, UnityEngine.Color damageColor)
	{
		// Elite only: an m_eliteDodgeChance (10% by default) discards the hit entirely.
		if(IsElite && Random.value < m_eliteDodgeChance)
		{
			Messenger.CreateMessage("DODGE!", new Color(0, 1, 0, 1));
			Debug.Log("DODGED!");
		}
		else
		{
			base.TakeDamage (damage, damageDealer, damageDescription, damageColor);
		}
	}


}
