/*
 * Extends Sprite only by remembering the name last passed to Play, which is empty until then.
 */
using UnityEngine;

public class AnimatingSprite : Sprite {
    private string m_currentAnimation = string.Empty;

    public string CurrentAnimation {
        get { return m_currentAnimation; }
    }

    public void Play( string animationName ) {
        m_currentAnimation = animationName;
    }
}
