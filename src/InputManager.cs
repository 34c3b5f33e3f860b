using UnityEngine;

// MouseOver to what is under the mouse (UI first); a click that hits no UI, with no screen open, steps the player.
public class InputManager : MonoBehaviour {
    public static InputManager Instance;

    public bool IgnoreMousePress { get; set; }

    void Awake() {
        Instance = this;
    }

    void Update() {
        // Only the UI blocks a level click: what the main camera hits (an enemy's tooltip) is hovered, and a click
        // there still steps or attacks.
        bool hitUI = UIManager.Instance != null && CastMouseRay( UIManager.Instance.m_uiCamera );
        if( !hitUI ) {
            CastMouseRay( Camera.main );
        }

        if( !Input.GetMouseButtonUp( 0 ) ) return;
        // Checked after the MouseOver calls, so a button that sets it swallows its own release.
        if( IgnoreMousePress ) {
            IgnoreMousePress = false;
            return;
        }
        PlayerController player = Game.Instance != null ? Game.Instance.PlayerControllerObject : null;
        // An open inventory or character sheet takes the click; its own buttons are UI hits.
        bool screenOpen = InGameScreenManager.Instance != null && InGameScreenManager.Instance.IsActive;
        if( !hitUI && !screenOpen && player != null && LevelGraph.Instance != null ) {
            player.MoveToward( LevelGraph.Instance.WorldToTile( Camera.main.ScreenToWorldPoint( Input.mousePosition ) ) );
        }
    }

    private bool CastMouseRay( Camera cam ) {
        RaycastHit hit;
        if( cam == null || !Physics.Raycast( cam.ScreenPointToRay( Input.mousePosition ), out hit ) ) return false;
        foreach( Interactable interactable in hit.collider.gameObject.GetComponents<Interactable>() ) {
            interactable.MouseOver();
        }
        return true;
    }
}
