/*
 * Instant action that records the given sequence as played in the rooms animation manager.
 */
using UnityEngine;

public class ASActionMarkAnimAsPlayed : ASActionBase 
{
	public ASAnimationSequence m_AnimToDisable;

	// methods
	
	//---------------------------------------------
	protected override void StartAction(float time_since_anim_start)
	{
		base.StartAction(time_since_anim_start);
		RoomsAnimManager.m_Singleton.MarkSequenceAsPlayed(m_AnimToDisable); 
		FinishAction(time_since_anim_start);
	}
}
