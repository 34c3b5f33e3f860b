/*
 * Holds a tint colour, white by default, and a horizontal flip flag.
 */
using UnityEngine;

public class Sprite : MonoBehaviour {
    public Color m_tintColor = Color.white;
    public bool m_flipHorizontal;

    public void SetTintColor( Color color ) {
        m_tintColor = color;
    }

    public Color GetTintColor() {
        return m_tintColor;
    }
}
