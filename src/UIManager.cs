/*
 * Gives static access, set in Awake, to the scene's character sheet, inventory and UI camera;
 * InputManager raycasts through m_uiCamera before the main camera.
 */
using UnityEngine;

public class UIManager : MonoBehaviour {
    public static UIManager Instance;
    public CharacterSheet m_characterSheet;
    public Inventory m_inventory;
    public Camera m_uiCamera;

    public CharacterSheet CharacterSheet {
        get { return m_characterSheet; }
    }

    public Inventory Inventory {
        get { return m_inventory; }
    }

    void Awake() {
        Instance = this;
    }
}
