/*
 * Closes the inventory, then sets InputManager to ignore the mouse press.
 */
using UnityEngine;

public class ExitInventoryButton : Button {
    public override void Activate()
    {
        base.Activate();
        UIManager.Instance.Inventory.CloseInventory();
        InputManager.Instance.IgnoreMousePress = true;
    }
}
