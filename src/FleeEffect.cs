using UnityEngine;

/// <summary>
/// Every enemy flees while the effect lasts, then goes back to its normal brain state.
/// </summary>
public class FleeEffect : StatusEffect
{
    public override void BeginEffect()
    {
        foreach( EnemyController enemy in Object.FindObjectsOfType( typeof( EnemyController ) ) ) {
            enemy.Flee();
        }
    }

    public override void EndEffect()
    {
        foreach( EnemyController enemy in Object.FindObjectsOfType( typeof( EnemyController ) ) ) {
            enemy.SetNormalBrainState();
        }
    }
}
