/*
 * Instant action that disables the assigned MoverXYZ component and finishes in the same call that
 * starts it.
 */
using UnityEngine;

public class ASActionDisableMover : ASActionBase 
{
	public MoverXYZ m_MoverToDisable;

	// methods
	
	//---------------------------------------------
	protected override void StartAction(float time_since_anim_start)
	{
		base.StartAction(time_since_anim_start);

		m_MoverToDisable.enabled = false;

		FinishAction(time_since_anim_start);
	}
}
