using UnityEngine;

/// <summary>
/// Holds up the turn group from its creation until it arrives, then does its work and goes away.
/// </summary>
public class Projectile : MonoBehaviour
{
    public float m_speed = 640;

    protected virtual void Awake()
    {
        TurnManager.Instance.RegisterProjectile( this );
    }

    protected virtual void Update()
    {
        Vector3 destination = GetDestination();
        transform.position = Vector3.MoveTowards( transform.position, destination, m_speed * Time.deltaTime );
        if( transform.position == destination ) {
            Arrive();
            TurnManager.Instance.UnregisterProjectile( this );
            Destroy( gameObject );
        }
    }

    protected virtual Vector3 GetDestination()
    {
        return transform.position;
    }

    protected virtual void Arrive()
    {
    }
}
