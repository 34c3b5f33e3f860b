using UnityEngine;

/// <summary>
/// Takes part in TurnManager's turn groups: PrepareToMove gives the mover its action and EndTurn spends it.
/// </summary>
public class TurnBasedMover : MonoBehaviour
{
    protected TurnManager.TurnOwner m_moverType = TurnManager.TurnOwner.eEnemy;
    protected bool m_hasAction;

    protected virtual void Start()
    {
        TurnManager.Instance.RegisterMover( m_moverType, this );
    }

    public void UnregisterMover()
    {
        TurnManager.Instance.UnregisterMover( m_moverType, this );
    }

    /// <summary>
    /// A busy mover (still animating) holds up its whole group.
    /// </summary>
    public virtual bool CanAdvanceMoverType()
    {
        return !IsBusy();
    }

    public virtual bool CanAct()
    {
        return m_hasAction;
    }

    public virtual bool CanEndTurn()
    {
        return true;
    }

    public virtual void PrepareToMove()
    {
        m_hasAction = true;
    }

    public virtual void EndTurn()
    {
        m_hasAction = false;
    }

    public virtual bool IsBusy()
    {
        return false;
    }
}
