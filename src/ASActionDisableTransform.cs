/*
 * Instant action that deactivates the assigned GameObject and finishes in the same call that
 * starts it.
 */
using UnityEngine;

public class ASActionDisableTransform : ASActionBase 
{
	public GameObject m_ObjToDisable;

	// methods
	
	//---------------------------------------------
	protected override void StartAction(float time_since_anim_start)
	{
		base.StartAction(time_since_anim_start);

		m_ObjToDisable.SetActive(false);

		FinishAction(time_since_anim_start);
	}
}
