/*
 * Keeps m_isOpen and the active state of m_screen's whole hierarchy in step through the two
 * message methods; Update needs a Game with a player and a GUIManager before it queues anything.
 */
using UnityEngine;

// Starts closed; while open, shows the player's class, race and stats.
public class CharacterSheet : MonoBehaviour {
    public GameObject m_screen;
    private bool m_isOpen;

    void Awake() {
        CloseCharacterSheet();
    }

    public bool IsCharacterSheetOpen() {
        return m_isOpen;
    }

    public void OpenCharacterSheet() {
        m_isOpen = true;
        m_screen.SetActiveRecursively( true );
    }

    public void CloseCharacterSheet() {
        m_isOpen = false;
        m_screen.SetActiveRecursively( false );
    }

    void Update() {
        PlayerController player = Game.Instance ? Game.Instance.PlayerControllerObject : null;
        if( m_isOpen && player && GUIManager.Instance ) {
            // The label is queued anew every frame; its 300 by 300 box is centred on the screen,
            // starting at (490, 210) on a 1280 by 720 screen.
            GUIManager.Instance.AddCallSettings( new GUIManager.GUICallSettings {
                data = player.m_myClass + " " + player.m_myRace
                    + "\nHP " + player.HP + " / " + player.m_maxHP + "\nStr " + player.m_strength
                    + "\nInt " + player.m_intelligence + "\nXP " + player.XP,
                position = new Vector2( Screen.width / 2 - 150, Screen.height / 2 - 150 ),
                size = new Vector2( 300, 300 ), type = GUIManager.EGuiType.eLabel } );
        }
    }
}
