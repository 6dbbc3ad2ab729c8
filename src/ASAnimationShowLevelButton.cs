/*
 * Reveals a level button. At sequence start the shared hide action is pointed at the button and
 * run at once. When the animation plays, both the hide and show actions are re-pointed before
 * handing over to the base ASAnimation.
 */
using UnityEngine;

public class ASAnimationShowLevelButton : ASAnimation 
{
	public MoMHut m_ButtonToShow;
	public ASActionHideMoMButton m_HideAction;
	public ASActionShowMomButtonWithAnim m_ShowAction;

	//---------------------------------------------
	override public void OnAnimSequenceStart()
	{
		// Hiding at sequence start keeps the button out of view while earlier animations in the
		// sequence play.
		m_HideAction.m_ButtonToHide = m_ButtonToShow;
		m_HideAction.PerformImmidiate();

		base.OnAnimSequenceStart();
	}
	//---------------------------------------------
	override public void StartAnimation(ASAnimation_listner listner)
	{
		// The targets are set again because these action objects may be shared with other
		// animations.
		m_HideAction.m_ButtonToHide = m_ButtonToShow;
		m_ShowAction.m_ButtonToShow = m_ButtonToShow;

		base.StartAnimation(listner);
	}
}
