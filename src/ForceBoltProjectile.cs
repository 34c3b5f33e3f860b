using UnityEngine;

public class ForceBoltProjectile : DamageProjectile
{
    /// <summary>
    /// One step away from the source on each axis: (1,0), (-1,1) and so on, 0 on an axis they share.
    /// </summary>
    public static Vector2 GetKnockbackDirection( Vector2 targetPos, Vector2 sourcePos )
    {
        Vector2 displacement = targetPos - sourcePos;
        return new Vector2( Sign( displacement.x ), Sign( displacement.y ) );
    }

    private static float Sign( float value )
    {
        if( Mathf.Approximately( value, 0 ) ) {
            return 0;
        }
        return value > 0 ? 1 : -1;
    }
}
