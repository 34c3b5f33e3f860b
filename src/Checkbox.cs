/*
 * Button that flips a checked flag on each activation and plays the matching "Checked" or
 * "Unchecked" animation. Subclasses hook the press through PressedCheck and PressedUncheck, while
 * SetChecked and SetUnchecked change the state without running those hooks.
 */
using UnityEngine;

public class Checkbox : Button 
{
	protected void Awake()
	{
		m_checkboxSprite = GetComponent<AnimatingSprite>();
	}
	
	public override void Activate ()
	{
		if( m_isChecked )
		{
			PressedUncheck();
		}
		else
		{
			PressedCheck();
		}
	}
	
	public void SetChecked()
	{
		m_checkboxSprite.Play( "Checked" );
		m_isChecked = true;
	}
	
	public void SetUnchecked()
	{
		m_checkboxSprite.Play( "Unchecked" );
		m_isChecked = false;
	}
	
	protected virtual void PressedCheck()
	{
		SetChecked();
	}
	
	protected virtual void PressedUncheck()
	{
		SetUnchecked();
	}
	
	private AnimatingSprite m_checkboxSprite;
	private bool m_isChecked = false;
}
