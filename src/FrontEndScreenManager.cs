/*
 * Shows exactly one of the three character-creation screens at a time, starting with the class
 * screen; the two public methods switch to the race or name screen.
 */
using UnityEngine;

// Class screen, then race screen, then name screen (with the difficulty buttons).
public class FrontEndScreenManager : MonoBehaviour {
    public GameObject m_classScreen, m_raceScreen, m_nameScreen;

    void Start() {
        ShowOnly( m_classScreen );
    }

    public void ActivateRaceScreen() {
        ShowOnly( m_raceScreen );
    }

    public void ActivateCharacterNameScreen() {
        ShowOnly( m_nameScreen );
    }

    /// <summary>
    /// Activates the given screen and deactivates the others; null fields are skipped, and a screen
    /// that is none of the three deactivates all of them.
    /// </summary>
    private void ShowOnly( GameObject screen ) {
        foreach( GameObject s in new GameObject[] { m_classScreen, m_raceScreen, m_nameScreen } ) {
            if( s != null ) {
                s.SetActiveRecursively( s == screen );
            }
        }
    }
}
