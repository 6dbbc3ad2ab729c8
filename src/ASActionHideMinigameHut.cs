/*
 * Instant action that hides a minigame hut. PerformImmidiate can also be called directly, outside
 * the timed flow.
 */
using UnityEngine;

public class ASActionHideMinigameHut : ASActionBase 
{
	public MomMinigameHut m_HutToHide;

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
		// The hut's Start is invoked explicitly right before Hide rather than left to Unity.
		m_HutToHide.Start();
		m_HutToHide.Hide();
	}
}
