/*
 * Instant action that tells every ASActionPlayLoopedSound under this object's parent to stop on
 * its next update.
 */
using UnityEngine;

public class ASActionFinishAllLoopedSounds : ASActionBase 
{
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
		// Searching from the parent covers sibling objects and their children, so this object
		// needs a parent transform.
		ASActionPlayLoopedSound[] scripts = transform.parent.GetComponentsInChildren<ASActionPlayLoopedSound>();
		for (int i = 0; i < scripts.Length; i++)
			scripts[i].FinishOnNextFrame();
	}
}
