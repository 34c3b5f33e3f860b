/*
 * Race choice button on the front end: while hovered it queues a stats label for m_whichRace with
 * GUIManager, and clicking stores the race in Game and moves on to the character name screen.
 */
using UnityEngine;

public class RaceSelectButton : Button
{
    public PlayerCreator.ERace m_whichRace;
    public GameObject m_descriptionPosition;
    public Vector2 m_descriptionSize;
    public GUISkin m_descriptionSkin;
    public FrontEndScreenManager m_screenManager;
    public string m_raceDescription;
    private bool m_isDescribing = false;

    protected override void MouseOff()
    {
        base.MouseOff();
        m_isDescribing = false;
    }

    protected override void MouseOn()
    {
        base.MouseOn();
        m_isDescribing = true;
    }

    protected override void Update()
    {
        base.Update();

        // True only between MouseOn and MouseOff, so the label is queued on every frame the
        // pointer rests on the button.
        if (m_isDescribing)
        {
            Vector2 center = Camera.main.WorldToScreenPoint(m_descriptionPosition.transform.position);
            // Converts bottom-up screen y to top-down GUI y: on a 768-pixel-high screen, 600
            // becomes 168.
            center.y = Screen.height - center.y;

            GUIManager.GUICallSettings newSettings = new GUIManager.GUICallSettings();
            newSettings.color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
            newSettings.data = GetStats();
            newSettings.position = center;
            newSettings.size = m_descriptionSize;
            newSettings.skin = m_descriptionSkin;
            newSettings.type = GUIManager.EGuiType.eLabel;

            GUIManager.Instance.AddCallSettings(newSettings);
        }
    }

    private string GetStats()
    {
        string raceStats = string.Empty;
        raceStats += System.Enum.GetName(typeof(PlayerCreator.ERace), m_whichRace) + '\n';

        var raceData = Game.Instance.PlayerCreator.GetRaceData(m_whichRace);
        raceStats += raceData.m_abilityDescription + '\n';
        raceStats += "HP " + raceData.m_hp + '\n';
        raceStats += "Str " + raceData.m_strength + '\n';
        raceStats += "Int " + raceData.m_intelligence + '\n';
        raceStats += "Starting Equipment: ";

        // Lists equipment names separated by ", " with none after the last one; two items A and B
        // give "A, B", and an empty array adds nothing after the label.
        for (int i = 0; i < raceData.m_equipment.Length; ++i)
        {
            raceStats += raceData.m_equipment[i].name;
            if (i != raceData.m_equipment.Length - 1)
            {
                raceStats += ", ";
            }
        }
        return raceStats;
    }

    public override void Activate()
    {
        Game.Instance.m_race = m_whichRace;
        m_screenManager.ActivateCharacterNameScreen();
    }
};
