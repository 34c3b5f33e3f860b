/*
 * Checkbox that sends one message to m_messageTarget when checked and another when unchecked;
 * these calls use Unity's default SendMessage options, which require a receiver.
 */
using UnityEngine;

public class GenericMessageCheckbox : Checkbox
{	
	public GameObject m_messageTarget;
	
	public string m_activatedMessageToSend;
	public string m_deactivatedMessageToSend;

	protected override void PressedCheck ()
	{
		base.PressedCheck ();
		
		m_messageTarget.SendMessage( m_activatedMessageToSend );
	}
	
	protected override void PressedUncheck ()
	{
		base.PressedUncheck ();
		
		m_messageTarget.SendMessage( m_deactivatedMessageToSend );
	}
}
