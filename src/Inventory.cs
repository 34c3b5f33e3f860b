/*
 * Keeps a list of held items and an ItemBox for the equipped weapon. AddItem hides each item's
 * object and equips the first Weapon if the box is empty. While the inventory is open, Update
 * queues a label listing the items through GUIManager every frame.
 */
using System.Collections.Generic;
using UnityEngine;

// Starts closed. Holds the player's items (hidden from the level while held) and the equipped weapon.
public class Inventory : MonoBehaviour {
    public class ItemBox {
        private Item m_item;
        public Item GetItem() { return m_item; }
        public void SetItem( Item item ) { m_item = item; }
    }

    public GameObject m_screen;
    public ItemBox m_weaponBox = new ItemBox();
    private List<Item> m_items = new List<Item>();
    private bool m_isOpen;

    // A copy, without destroyed items.
    public List<Item> Items {
        // Unity objects compare equal to null once destroyed, which is how FindAll drops them.
        get { return m_items.FindAll( item => item != null ); }
    }

    void Awake() {
        // Hides the screen at load whatever its state in the scene; m_screen must be assigned
        // before Awake.
        CloseInventory();
    }

    public bool IsInventoryOpen() {
        return m_isOpen;
    }

    public void OpenInventory() {
        m_isOpen = true;
        m_screen.SetActiveRecursively( true );
    }

    public void CloseInventory() {
        m_isOpen = false;
        m_screen.SetActiveRecursively( false );
    }

    public void AddItem( Item item ) {
        m_items.Add( item );
        item.gameObject.SetActiveRecursively( false );
        if( item is Weapon && m_weaponBox.GetItem() == null ) {
            m_weaponBox.SetItem( item );
        }
    }

    public void RemoveItem( Item item ) {
        // The weapon box is left as it is, so a removed weapon stays equipped until UnequipWeapon
        // is called.
        m_items.Remove( item );
    }

    public void UnequipWeapon() {
        m_weaponBox.SetItem( null );
    }

    void Update() {
        if( m_isOpen && GUIManager.Instance ) {
            string text = "Inventory";
            foreach( Item item in Items ) {
                // Drops the "(Clone)" suffix that Instantiate adds, so "Sword(Clone)" in the
                // weapon box shows as "Sword (equipped)".
                text += "\n" + item.name.Replace( "(Clone)", "" ) + ( item == m_weaponBox.GetItem() ? " (equipped)" : "" );
            }
            // Centres a 300x300 label; on a 1024x768 screen it is placed at (362, 234).
            GUIManager.Instance.AddCallSettings( new GUIManager.GUICallSettings {
                data = text, position = new Vector2( Screen.width / 2 - 150, Screen.height / 2 - 150 ),
                size = new Vector2( 300, 300 ), type = GUIManager.EGuiType.eLabel } );
        }
    }
}
