/*
 * CreateMessage adds a coloured line to the shared Instance. Update counts every message down by
 * frame time and drops expired ones, and OnGUI stacks the remaining messages downward from
 * m_position, oldest on top.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Shows short messages on screen, one line each, for m_messageTime seconds.
/// </summary>
public class Messenger : MonoBehaviour
{
    private class Message
    {
        public string m_text;
        public Color m_color;
        public float m_timeLeft;
    }

    public static Messenger Instance;
    public float m_messageTime = 1.5f;
    // Below the death countdown, which GhostTextMessager draws at y 60 to 90.
    public Vector2 m_position = new Vector2( 490, 100 );
    public int m_lineHeight = 20;
    private List<Message> m_messages = new List<Message>();

    void Awake()
    {
        Instance = this;
    }

    /// <summary>
    /// Static, so it relies on Instance having been set in Awake; each message takes the
    /// m_messageTime value current at its creation.
    /// </summary>
    public static void CreateMessage( string text, Color color )
    {
        Message message = new Message();
        message.m_text = text;
        message.m_color = color;
        message.m_timeLeft = Instance.m_messageTime;
        Instance.m_messages.Add( message );
    }

    void Update()
    {
        foreach( Message message in m_messages ) {
            message.m_timeLeft -= Time.deltaTime;
        }
        // A message is dropped once its time reaches zero, so a 1.5-second message at 60 frames
        // per second lasts about 90 frames.
        m_messages.RemoveAll( message => message.m_timeLeft <= 0 );
    }

    void OnGUI()
    {
        for( int i = 0; i < m_messages.Count; ++i ) {
            GUI.color = m_messages[i].m_color;
            // With the defaults, the third message (i = 2) is drawn at y 100 + 2 * 20 = 140.
            GUI.Label( new Rect( m_position.x, m_position.y + i * m_lineHeight, 300, m_lineHeight ), m_messages[i].m_text );
        }
    }
}
