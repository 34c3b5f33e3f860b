/*
 * DisplayMessage sets the text and restarts an m_displayTime-second countdown. Update counts it
 * down, and OnGUI draws the label centred horizontally while time remains.
 */
using UnityEngine;

/// <summary>
/// Shows the death countdown text near the top of the screen.
/// </summary>
public class GhostTextMessager : MonoBehaviour
{
    private const float LABEL_WIDTH = 400;
    private const float LABEL_HEIGHT = 30;
    private const float LABEL_Y = 60;

    public float m_displayTime = 3;
    private string m_text = string.Empty;
    private float m_timer;

    public void DisplayMessage(string text)
    {
        m_text = text;
        m_timer = m_displayTime;
    }

    void Update()
    {
        if(m_timer > 0)
        {
            m_timer -= Time.deltaTime;
        }
    }

    void OnGUI()
    {
        if(m_timer > 0)
        {
            // With a 1000-pixel-wide screen the label starts at x = (1000 - 400) / 2 = 300.
            GUI.Label(new Rect((Screen.width - LABEL_WIDTH) / 2, LABEL_Y, LABEL_WIDTH, LABEL_HEIGHT), m_text);
        }
    }
}
