/*
 * Loads the scene named by m_levelToLoad with Application.LoadLevel when activated.
 */
using UnityEngine;

public class LoadLevelButton : Button {
    public string m_levelToLoad;

    public override void Activate()
    {
        Application.LoadLevel( m_levelToLoad );
    }
}
