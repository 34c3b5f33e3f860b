using UnityEngine;

/// <summary>
/// An effect applied through EffectManager. It ends and destroys itself when its duration is over.
/// </summary>
public class StatusEffect : MonoBehaviour
{
    public EffectDuration m_duration;
    public int m_turnApplied;

    public virtual void BeginEffect()
    {
    }

    public virtual void EndEffect()
    {
    }

    protected virtual void Update()
    {
        if( EffectManager.HasEnded( this ) ) {
            EndEffect();
            Destroy( gameObject );
        }
    }
}
