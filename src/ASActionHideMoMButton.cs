/*
 * Hides a MoMHut's active button by stopping its blink and turning off the renderer and collider.
 * ASAnimationShowLevelButton calls PerformImmidiate directly at sequence start.
 */
using UnityEngine;

public class ASActionHideMoMButton : ASActionBase 
{
	public MoMHut m_ButtonToHide;

	// methods
	
	//---------------------------------------------
	protected override void StartAction(float time_since_anim_start)
	{
		base.StartAction(time_since_anim_start);
	
		PerformImmidiate();
		FinishAction(time_since_anim_start);
	}
	//---------------------------------------------
	public void PerformImmidiate()
	{
		// Start is called explicitly before GetActiveButton is asked for the button.
		m_ButtonToHide.Start();

		UIButton btn = m_ButtonToHide.GetActiveButton();
		
		// The blink is optional; the renderer and collider are switched off either way.
		if (m_ButtonToHide.Blink != null)
			m_ButtonToHide.Blink.Disable();
		btn.renderer.enabled = false;
		btn.collider.enabled = false;
	}
}
