/*
 * Waits m_TimeTillEnd seconds and finishes, counting the field itself down, so the configured
 * value is consumed.
 */
using UnityEngine;

public class ASActionNOP : ASActionBase 
{
	public float m_TimeTillEnd = 2.0f;

	//---------------------------------------------
	public override void UpdateAction(float delta_time, float time_since_anim_start)
	{
		m_TimeTillEnd -= delta_time;
		if (m_TimeTillEnd < 0.0f)
			FinishAction(time_since_anim_start);  
	}
}
