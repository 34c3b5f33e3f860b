/*
 * Inventory toggle button that mirrors the inventory's open state in its animation and opens or
 * closes the inventory on click.
 */
using UnityEngine;

public class InventoryButton : Button
{
    private bool m_isOpen;
    private AnimatingSprite m_animatingSprite;

    protected override void Start()
    {
        base.Start();

        // The first call plays "Closed", since m_isOpen starts out false.
        m_animatingSprite = GetComponent<AnimatingSprite>();
        UpdateAnimation();
    }

    protected override void Update()
    {
        base.Update();

        // The animation is replayed only when the polled state changes, not on every frame.
        if (m_isOpen != UIManager.Instance.Inventory.IsInventoryOpen())
        {
            m_isOpen = UIManager.Instance.Inventory.IsInventoryOpen();
            UpdateAnimation();
        }
    }

    protected void UpdateAnimation()
    {
        if (m_isOpen)
        {
            m_animatingSprite.Play("Open");
        }
        else
        {
            m_animatingSprite.Play("Closed");
        }
    }

    public override void Activate()
    {
        if (m_isOpen)
        {
            UIManager.Instance.Inventory.CloseInventory();
        }
        else
        {
            UIManager.Instance.Inventory.OpenInventory();
        }
    }
}
