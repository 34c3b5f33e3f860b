/*
 * Gathers GUICallSettings that other scripts queue during Update and draws them in OnGUI in the
 * order they were added, each with its own skin and colour. Instance is set in Awake.
 */
using System.Collections.Generic;
using UnityEngine;

// Draws in OnGUI the calls queued during Update, then forgets them.
public class GUIManager : MonoBehaviour {
    public class GUICallSettings {
        public Color color = Color.white;
        public string data;
        public Vector2 position;
        public Vector2 size;
        public GUISkin skin;
        /// <summary>
        /// Any value other than eBox is drawn as a label.
        /// </summary>
        public EGuiType type;
    }

    public enum EGuiType { eLabel, eBox }

    public static GUIManager Instance;
    private List<GUICallSettings> m_calls = new List<GUICallSettings>();

    void Awake() {
        Instance = this;
    }

    public void AddCallSettings( GUICallSettings settings ) {
        m_calls.Add( settings );
    }

    void OnGUI() {
        foreach( GUICallSettings settings in m_calls ) {
            GUI.skin = settings.skin;
            GUI.color = settings.color;
            Rect rect = new Rect( settings.position.x, settings.position.y, settings.size.x, settings.size.y );
            if( settings.type == EGuiType.eBox ) {
                GUI.Box( rect, settings.data );
            } else {
                GUI.Label( rect, settings.data );
            }
        }
        // Each call is drawn once and then dropped, so a caller must queue its element again every
        // frame to keep it on screen.
        m_calls.Clear();
        // Resets the colour so that other GUI drawing is not tinted by the last queued call.
        GUI.color = Color.white;
    }
}
