/*
 * On activation, sends m_messageToSend to m_messageTarget, and does nothing if no component there
 * handles it.
 */
using UnityEngine;

public class GenericMessageButton : Button {
    public GameObject m_messageTarget;

    public string m_messageToSend;

    public override void Activate() {
        m_messageTarget.SendMessage(m_messageToSend, SendMessageOptions.DontRequireReceiver );
    }
}
