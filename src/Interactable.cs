using UnityEngine;

// InputManager's Update may run before or after ours, so hovering means MouseOver came this
// frame or the previous one.
public class Interactable : MonoBehaviour {
    private int m_lastMouseOverFrame = -10;
    private bool m_isHovered;

    protected virtual void Update() {
        bool hovered = Time.frameCount - m_lastMouseOverFrame <= 1;
        if( hovered != m_isHovered ) {
            m_isHovered = hovered;
            if( hovered ) {
                MouseOn();
            } else {
                MouseOff();
            }
        }
    }

    protected bool IsHovered {
        get { return m_isHovered; }
    }

    protected virtual void MouseOn() { }

    protected virtual void MouseOff() { }

    public virtual void MouseOver() {
        m_lastMouseOverFrame = Time.frameCount;
    }
}
