/*
 * Reveals a minigame hut. Its transform is hidden through the shared ASActionShow at sequence
 * start, then the hide and show-button actions are aimed at it when the animation plays.
 */
using UnityEngine;

public class ASAnimationShowMinigame : ASAnimation 
{
	public MomMinigameHut m_MinigameToShow;
	public ASActionShow m_HideAction;
	public ASActionShowMinigameButtonWithAnim m_ShowAnim;

	//---------------------------------------------
	override public void OnAnimSequenceStart()
	{
		// Hiding during OnAnimSequenceStart keeps the hut unseen until this animation's turn in
		// the sequence.
		m_HideAction.m_ObjectToManipulate = m_MinigameToShow.transform;
		m_HideAction.PerformImmidiate();

		base.OnAnimSequenceStart();
	}
	//---------------------------------------------
	override public void StartAnimation(ASAnimation_listner listner)
	{
		// Both targets are set right before the base run, so the actions act on this hut.
		m_HideAction.m_ObjectToManipulate = m_MinigameToShow.transform;
		m_ShowAnim.m_HutToShow = m_MinigameToShow;

		base.StartAnimation(listner);
	}
}
