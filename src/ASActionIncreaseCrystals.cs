/*
 * Instant action that adds m_CrystalsToAdd to the shared crystal counter.
 */
using UnityEngine;

public class ASActionIncreaseCrystals : ASActionBase 
{
	public int m_CrystalsToAdd = 4;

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
		// Goes through the CrystalsAmount property on the singleton. With the default of 4, a
		// count of 10 becomes 14; a negative setting subtracts.
		MomCrystalsCounter.m_Singleton.CrystalsAmount = MomCrystalsCounter.m_Singleton.CrystalsAmount + m_CrystalsToAdd;
	}
}
