using UnityEngine;

public class Ogre : EnemyController
{
	public float m_weakSpotModifier = 2.0f;
	public float m_weaponDestroyChance = 0.25f;

	/// <summary>
	/// Distance under 2 with equal |x| and |y| means one of the four diagonal neighbours. Those
	/// hits are multiplied by m_weakSpotModifier and floored, so 5 becomes 10. All damage is shown
	/// in red.
	/// </summary>
	public override void TakeDamage (int damage, Character damageDealer, string damageDescription)
	{
		//if the attack is from the side, he takes a lot more damage
		Vector2 displacement = GraphPosition - damageDealer.GraphPosition;
		
		//Two spaces with a diagonal means we are diagonal to it		
		if(displacement.magnitude < 2f && Mathf.Approximately(Mathf.Abs(displacement.x), Mathf.Abs(displacement.y)))
		{
			//diagonal spot!
			base.TakeDamage(Mathf.FloorToInt(damage * m_weakSpotModifier), 
			                damageDealer,
			                damageDescription,
			                new Color(1, 0, 0, 1));
		}
		else
		{
			base.TakeDamage (damage, damageDealer, damageDescription, new Color(1, 0, 0, 1));
		}
	}

	protected override void OnSuccessfulHit ()
	{
		// Elite only: an m_weaponDestroyChance (25% by default) to unequip and destroy the
		// player's equipped weapon, when one is equipped.
		if(IsElite && Random.value < m_weaponDestroyChance && UIManager.Instance.Inventory.m_weaponBox.GetItem() != null)
		{
			//get rid of it in the inevntory
			Weapon equippedWeapon = UIManager.Instance.Inventory.m_weaponBox.GetItem() as Weapon;
			UIManager.Instance.Inventory.UnequipWeapon();
			Destroy(equippedWeapon.gameObject);

			AudioManager.Instance.Play ("WeaponBreak");
		}

	}

}
