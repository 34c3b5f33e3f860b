/*
 * IsActive is true while the inventory or the character sheet is open; InputManager reads it to
 * hold back level clicks.
 */
using UnityEngine;

public class InGameScreenManager : MonoBehaviour {
    public static InGameScreenManager Instance;

    public bool IsActive {
        get {
            return UIManager.Instance.Inventory.IsInventoryOpen() || UIManager.Instance.CharacterSheet.IsCharacterSheetOpen();
        }
    }

    void Awake() {
        Instance = this;
    }
}
