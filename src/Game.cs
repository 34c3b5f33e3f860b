using UnityEngine;

// Survives scene loads and carries the front end's choices into the game.
public class Game : MonoBehaviour {
    public enum Difficulty { eEasy, eNormal, eHard }

    public static Game Instance;
    public Difficulty m_difficulty;
    public PlayerCreator.EClass m_class;
    public PlayerCreator.ERace m_race;
    public PlayerCreator m_playerCreator = new PlayerCreator();
    public string m_gameSceneName = "Game", m_frontEndSceneName = "FrontEnd";

    public PlayerCreator PlayerCreator {
        get { return m_playerCreator; }
    }

    public PlayerController PlayerControllerObject { get; set; }

    public GameObject PlayerGameObject {
        get { return PlayerControllerObject.gameObject; }
    }

    void Awake() {
        // A Game carried over from an earlier scene wins over the one placed in this scene.
        if( Instance != null && Instance != this ) {
            Destroy( gameObject );
            return;
        }
        Instance = this;
        DontDestroyOnLoad( gameObject );
    }

    public void StartGame() {
        Application.LoadLevel( m_gameSceneName );
    }

    public void LoadFrontEnd() {
        Application.LoadLevel( m_frontEndSceneName );
    }
}
