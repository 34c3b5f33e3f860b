/*
 * Queues in-game tutorials the player hasn't dismissed before and shows them on request.
 * StartTutorial adds a "+ name" entry to a clickable list drawn in OnGUI. Clicking an entry
 * activates the matching TutorialContent and blocks player controls; Update then queues the box,
 * title and message with GUIManager, and OnGUI draws the exit button. Dismissing stores a mark in
 * PlayerPrefs under "tutorial" plus the title, so StartTutorial skips that tutorial later, and
 * ResetTutorials clears those marks. All drawing requires AreTutorialsActive and an in-game screen
 * manager that exists and is inactive.
 */
using System.Collections.Generic;
using UnityEngine;

/************************************************************************************
 * TutorialManager.cs                                                               *
 * Used for handling tutorials for the in-game portion of the game.                 *
 * Should exist on Camera.main for proper stacking.                                 *
 ************************************************************************************/
public class TutorialManager : MonoBehaviour
{
    [System.Serializable]
    public class TutorialContent
    {
        public string m_title;
        public string m_message;
    }

    static TutorialManager m_instance;
	public GUISkin m_tutorialSkin;
	public GUISkin m_preparedTutorialSkin;
    private GameObject m_exitButton;

    private bool m_isTutorialActive = false;

    /// <summary>
    /// Looked up by m_title, which also serves as the tutorial name in StartTutorial and in the
    /// PlayerPrefs key.
    /// </summary>
    public TutorialContent[] m_tutorialContent;
    private TutorialContent m_activeTutorial;

    private Dictionary<string, TutorialContent> m_tutorialNameToContent;

    public BoxCollider m_tutorialMouseBlockBox;

    /// <summary>
    /// Entries carry a "+ " prefix for display, which is stripped before the lookup.
    /// </summary>
    private List<string> m_preparedTutorials;
    public int m_tutorialWidth = 300;
    public int m_tutorialHeight = 300;
    public Vector2 m_centerPosition = new Vector2(0.5f, 0.5f);
    public int m_topOffset = 10;
    public int m_sideOffset = 10;
    public int m_messageOffset = 100;
    public int m_exitButtonWidth = 10;
    public int m_exitButtonHeight = 10;
    public int m_exitButtonHeightOffset = -10;
    public Vector2 m_preparedTutorialsStartPosition = new Vector2(0, 0);
    public float m_preparedTutorialsOffset = 10;
    private Vector2 m_boxCenter;
    private Vector2 m_boxTopLeft;


    private bool m_areTutorialsActive = true;
    public bool AreTutorialsActive
    {
        get { return m_areTutorialsActive; }
        set { m_areTutorialsActive = value; }
    }


    public int m_boxColliderWidth = 400;
    public int m_heightPerLine = 100;


    public static TutorialManager Instance
    {
        get { return m_instance; }
    }


    // Use this for initialization
    void Awake()
    {
        m_instance = this;
    }

    void Start()
    {
        // Computed once in Start, so later screen size changes don't move the box. On a 1024x768
        // screen with center (0.5, 0.5) and a 300x300 box, the center is (512, 384) and the
        // top-left is (362, 234).
        m_boxCenter = new Vector2(m_centerPosition.x * Screen.width, m_centerPosition.y * Screen.height);
        m_boxTopLeft = new Vector2(m_boxCenter.x - m_tutorialWidth / 2,
                                    m_boxCenter.y - m_tutorialHeight / 2);
        m_tutorialNameToContent = new Dictionary<string, TutorialContent>();
        foreach (TutorialContent content in m_tutorialContent)
        {
            // Assigning by key lets a later entry with the same title replace an earlier one
            // instead of throwing.
            m_tutorialNameToContent[content.m_title] = content;
        }

        m_preparedTutorials = new List<string>();
    }

    // Update is called once per frame
    void Update()
    {
        // Draws only while a tutorial is open, under the same gates OnGUI uses, plus a non-null
        // active entry.
        if (m_areTutorialsActive && m_isTutorialActive && m_activeTutorial != null
			&& InGameScreenManager.Instance != null && !InGameScreenManager.Instance.IsActive )
		{
            GUIManager.GUICallSettings newSettings = new GUIManager.GUICallSettings();
            newSettings.position = new Vector2(m_boxCenter.x - m_tutorialWidth / 2, m_boxCenter.y - m_tutorialHeight / 2);
            newSettings.size = new Vector2(m_tutorialWidth, m_tutorialHeight);
            newSettings.data = string.Empty;
            newSettings.skin = m_tutorialSkin;
            newSettings.type = GUIManager.EGuiType.eBox;
            GUIManager.Instance.AddCallSettings(newSettings); // Add the body of the box

            GUIManager.GUICallSettings titleLabel = new GUIManager.GUICallSettings();
            titleLabel.position = new Vector2(m_boxTopLeft.x + m_sideOffset,
                                              m_boxTopLeft.y + m_topOffset);
            titleLabel.size = new Vector2(m_tutorialWidth - m_sideOffset * 2, m_tutorialHeight);
            titleLabel.data = m_activeTutorial.m_title;
            titleLabel.skin = m_tutorialSkin;
            titleLabel.type = GUIManager.EGuiType.eLabel;
            GUIManager.Instance.AddCallSettings(titleLabel);

            GUIManager.GUICallSettings messageLabel = new GUIManager.GUICallSettings();
            // The message sits m_messageOffset pixels below the title; both labels share the box
            // width minus a side margin on each side, for example 300 - 2*10 = 280.
            messageLabel.position = new Vector2(m_boxTopLeft.x + m_sideOffset, m_boxTopLeft.y + m_topOffset + m_messageOffset);
            messageLabel.size = new Vector2(m_tutorialWidth - m_sideOffset * 2, m_tutorialHeight);
            messageLabel.data = m_activeTutorial.m_message;
            messageLabel.skin = m_tutorialSkin;
            messageLabel.type = GUIManager.EGuiType.eLabel;
            GUIManager.Instance.AddCallSettings(messageLabel);
        }
    }


	// The Exit Button and portions of active tutorial should be interactable.
	void OnGUI()
	{
        if (m_areTutorialsActive && InGameScreenManager.Instance != null && !InGameScreenManager.Instance.IsActive )
		{
			if( m_preparedTutorials.Count > 0 )
			{
				GUI.skin = m_preparedTutorialSkin;
				GUI.color = new Color( 0.8f, 0.8f, 0.8f, 1.0f );
                // Position in fractions of the screen; the header sits at row 0 and entry i at row
                // i + 1, with rows m_preparedTutorialsOffset pixels apart.
                Vector2 curPos = new Vector2(m_preparedTutorialsStartPosition.x * Screen.width, m_preparedTutorialsStartPosition.y * Screen.height);
				GUI.Button(new Rect( curPos.x, curPos.y, m_tutorialWidth, 18 ), "TUTORIALS" );
                // One line more than the entry count covers the header: two entries at 100 per
                // line give a height of 300.
                m_tutorialMouseBlockBox.size = new Vector3(m_boxColliderWidth, m_heightPerLine * (m_preparedTutorials.Count + 1), 1);
                // GUI y counts from the top and ScreenToWorldPoint's y from the bottom, so y is
                // flipped before the conversion.
                curPos.y = Screen.height - curPos.y;
                Vector3 boxMousePos = UIManager.Instance.m_uiCamera.ScreenToWorldPoint(curPos);
                boxMousePos.z = -100;
                // Shifts the collider half its width right and half its height down so its
                // top-left corner sits at the start of the list; z ends at -200, since -100 is
                // added to a point already at -100.
                m_tutorialMouseBlockBox.transform.position = boxMousePos + new Vector3(m_boxColliderWidth / 2, -m_tutorialMouseBlockBox.size.y / 2, -100);

				GUI.color = new Color( 0.95f, 1.0f, 0.0f, 1.0f );
				for( int i = 0; i < m_preparedTutorials.Count; ++i )
				{
                    curPos = new Vector2(m_preparedTutorialsStartPosition.x * Screen.width, m_preparedTutorialsStartPosition.y * Screen.height);
                    curPos += new Vector2(0, (i + 1) * m_preparedTutorialsOffset);
					string preparedTutorial = m_preparedTutorials[i];
					if( GUI.Button(new Rect( curPos.x, curPos.y, m_tutorialWidth, 18 ), preparedTutorial) )
					{
						// Player clicked on this tutorial, start it
						ActivateTutorial( preparedTutorial.Replace( "+ ", string.Empty ) );
						// Removing the entry shortens the list, so the loop must stop right after
						// it.
						m_preparedTutorials.Remove( preparedTutorial );
						break;
					}
				}
			}
			else
			{
                // With nothing queued, the blocking collider is switched off; StartTutorial turns
                // it on again when it queues a tutorial.
                m_tutorialMouseBlockBox.gameObject.SetActiveRecursively(false);
			}

            if (m_isTutorialActive)
            {
                GUI.skin = m_tutorialSkin;
                GUI.color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
                // The exit button sits at the box's top-right corner: with a 300-wide box and a
                // 10x10 button at offset -10, it is placed at (290, 0) from the top-left.
                Vector2 curPos = m_boxTopLeft + new Vector2(m_tutorialWidth - m_exitButtonWidth, m_exitButtonHeight + m_exitButtonHeightOffset);
                if (GUI.Button(new Rect(curPos.x, curPos.y, m_exitButtonWidth, m_exitButtonHeight), string.Empty))
                {
                    DeactivateTutorial();
                }
            }
		}
	}

	// Trigger a tutorial if it hasn't been seen before
	public void StartTutorial(string tutorialName)
	{
        // A value of 0 means not yet dismissed; the Contains check also keeps at most one queued
        // entry per name.
        int hasBeenSeen = PlayerPrefs.GetInt("tutorial" + tutorialName, 0);

		if( hasBeenSeen == 0 && !m_preparedTutorials.Contains( "+ " + tutorialName ) )
		{
            m_tutorialMouseBlockBox.gameObject.SetActiveRecursively(true);
			m_preparedTutorials.Add( "+ " + tutorialName );
		}
	}
	
	// Activate the tutorial specified
	private void ActivateTutorial( string tutorialName )
	{
		m_isTutorialActive = true;
        // Throws KeyNotFoundException if no TutorialContent has exactly this title.
        m_activeTutorial = m_tutorialNameToContent[tutorialName];
		// Passes itself as the block owner, so DeactivateTutorial can lift the same block.
		Game.Instance.PlayerControllerObject.BlockControls(this);
	}
	
	// Turn off the current tutorial
	private void DeactivateTutorial()
	{
		// Player has seen this tutorial, don't show it again
		PlayerPrefs.SetInt( "tutorial" + m_activeTutorial.m_title, 1 );
		
		// m_activeTutorial is kept, but Update draws nothing once this flag is false.
		m_isTutorialActive = false;
		
		Game.Instance.PlayerControllerObject.RemoveControlsBlock(this);
	}

    public void ResetTutorials()
    {
        // Clears only the saved marks; entries already queued stay in the list.
        foreach (TutorialContent content in m_tutorialContent)
        {
            PlayerPrefs.SetInt("tutorial" + content.m_title, 0);
        }
    }
}
