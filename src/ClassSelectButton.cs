/*
 * Class choice button on the front end: while hovered it queues a stats label for m_whichClass
 * with GUIManager, and clicking stores the class in Game and moves on to the race screen.
 */
using UnityEngine;

public class ClassSelectButton : Button
{
    public PlayerCreator.EClass m_whichClass;
    public GameObject m_descriptionPosition;
    public Vector2 m_descriptionSize;
    public GUISkin m_descriptionSkin;
    public FrontEndScreenManager m_screenManager;
    public string m_classDescription;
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

        // Set only between MouseOn and MouseOff, so a label call is queued on every frame the
        // pointer stays on the button.
        if (m_isDescribing)
        {
            Vector2 center = Camera.main.WorldToScreenPoint(m_descriptionPosition.transform.position);
            // Screen points count y from the bottom while GUI rects count from the top; on a
            // 768-pixel-high screen, y 600 becomes 168.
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
        string classStats = string.Empty;
        classStats += System.Enum.GetName(typeof(PlayerCreator.EClass), m_whichClass) + '\n';

        var classData = Game.Instance.PlayerCreator.GetClassData(m_whichClass);
        classStats += classData.m_abilityDescription + "\n";
        classStats += "HP " + classData.m_hp + '\n';
        classStats += "Str " + classData.m_strength + '\n';
        classStats += "Int " + classData.m_intelligence + '\n';
        classStats += "Starting Equipment: ";

        // Joins equipment names with ", " and no trailing separator: two items A and B give "A,
        // B"; an empty array leaves the text ending right after the label.
        for (int i = 0; i < classData.m_equipment.Length; ++i)
        {
            classStats += classData.m_equipment[i].name;
            if (i != classData.m_equipment.Length - 1)
            {
                classStats += ", ";
            }
        }

        return classStats;
    }

    public override void Activate()
    {
        Game.Instance.m_class = m_whichClass;
        m_screenManager.ActivateRaceScreen();
    }
};
