using UnityEngine;

// Shows ToolTipText by the mouse while hovered; OriginalToolTipText is the text as of Awake.
public class MouseOverTooltip : Interactable {
    public string m_toolTipText;
    private string m_originalToolTipText;
    private const float WIDTH = 250, HEIGHT = 150, OFFSET = 16;

    public string OriginalToolTipText {
        get { return m_originalToolTipText; }
    }

    public string ToolTipText {
        get { return m_toolTipText; }
        set { m_toolTipText = value; }
    }

    void Awake() {
        m_originalToolTipText = m_toolTipText;
    }

    protected override void Update() {
        base.Update();
        if( IsHovered && GUIManager.Instance ) {
            // GUI y counts from the top; the box is kept on screen.
            Vector3 mouse = Input.mousePosition;
            GUIManager.Instance.AddCallSettings( new GUIManager.GUICallSettings {
                data = ToolTipText, type = GUIManager.EGuiType.eLabel, size = new Vector2( WIDTH, HEIGHT ),
                position = new Vector2( Mathf.Min( mouse.x + OFFSET, Screen.width - WIDTH ),
                                        Mathf.Min( Screen.height - mouse.y + OFFSET, Screen.height - HEIGHT ) ) } );
        }
    }
}
