using UnityEngine;

public class InGameScreenManager : MonoBehaviour {
    public static InGameScreenManager Instance;

    public bool IsActive {
        get {
            UIManager ui = UIManager.Instance;
            return ui != null && ( ( ui.Inventory != null && ui.Inventory.IsInventoryOpen() )
                || ( ui.CharacterSheet != null && ui.CharacterSheet.IsCharacterSheetOpen() ) );
        }
    }

    void Awake() {
        Instance = this;
    }
}
