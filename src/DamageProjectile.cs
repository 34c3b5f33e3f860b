using UnityEngine;

/// <summary>
/// Flies to m_target and heals or damages its Character by m_damageDealt.
/// </summary>
public class DamageProjectile : Projectile
{
    public GameObject m_target;
    public bool m_heals;
    public Character m_owner;
    public int m_damageDealt;

    protected override Vector3 GetDestination()
    {
        // A target gone in flight ends the flight where it is.
        return m_target ? m_target.transform.position : transform.position;
    }

    protected override void Arrive()
    {
        if( !m_target ) {
            return;
        }

        Character target = m_target.GetComponent<Character>();
        if( m_heals ) {
            target.Heal( m_damageDealt, m_owner );
        } else {
            target.TakeDamage( m_damageDealt, m_owner, string.Empty );
        }
    }
}
