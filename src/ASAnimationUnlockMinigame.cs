/*
 * Unlocks a minigame: the price tablet is made visible at sequence start. When the animation
 * plays, the hide and particle actions are aimed at the tablet and its disappear effect position.
 */
using UnityEngine;

public class ASAnimationUnlockMinigame : ASAnimation 
{
	public MomMinigameHut m_MinigameToUnlock;
	public ASActionSpawnParticles m_SpawnAction;
	public ASActionShow m_HideAction;

	//---------------------------------------------
	override public void OnAnimSequenceStart()
	{
		// Shown up front so the tablet is visible before this animation's turn.
		m_MinigameToUnlock.m_PriceTablet.SetRendered(true);

		base.OnAnimSequenceStart();
	}
	//---------------------------------------------
	override public void StartAnimation(ASAnimation_listner listner)
	{
		// The targets are assigned just before the base run, so the same action objects can serve
		// whichever minigame is set.
		m_HideAction.m_ObjectToManipulate = m_MinigameToUnlock.m_PriceTablet.gameObject.transform;
		m_SpawnAction.m_EffectPos = m_MinigameToUnlock.m_PriceTablet.m_DisappearEffectPos;

		base.StartAnimation(listner);
	}
}
