using UnityEngine;

public static class EffectManager
{
    /// <summary>
    /// Creates the effect from its prefab and begins it. It ends itself once HasEnded says so.
    /// </summary>
    public static void ApplyEffect( GameObject effectPrefab, EffectDuration duration )
    {
        GameObject effectObject = (GameObject)Object.Instantiate( effectPrefab );
        StatusEffect effect = effectObject.GetComponent<StatusEffect>();
        effect.m_duration = duration;
        effect.m_turnApplied = TurnManager.Instance.NumTurns;
        effect.BeginEffect();
    }

    public static bool HasEnded( StatusEffect effect )
    {
        switch( effect.m_duration ) {
            case EffectDuration.eUntilEndOfEnemyTurn:
                return TurnManager.Instance.NumTurns != effect.m_turnApplied;
        }
        return true;
    }
}
