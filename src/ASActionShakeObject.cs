using UnityEngine;

// shakes an object sideways about its place for a while, then puts it back
public class ASActionShakeObject : ASActionBase 
{
	public Transform m_ObjectToShake;
	public float m_ShakeTime = 0.5f;
	public float m_Amplitude = 0.1f;
	public float m_ShakesPerSecond = 10.0f;
	private float m_CurrTime = 0.0f;
	private Vector3 m_StartPosition;

	// methods
	
	//---------------------------------------------
	protected override void StartAction(float time_since_anim_start)
	{
		base.StartAction(time_since_anim_start);

		m_StartPosition = m_ObjectToShake.localPosition;
	}
	//---------------------------------------------
	public override void UpdateAction(float delta_time, float time_since_anim_start)
	{
		m_CurrTime += delta_time;

		if (m_CurrTime >= m_ShakeTime)
		{
			m_ObjectToShake.localPosition = m_StartPosition;
			FinishAction(time_since_anim_start);
			return;
		}

		float shift = m_Amplitude * Mathf.Sin(m_CurrTime * m_ShakesPerSecond * 2.0f * Mathf.PI);
		m_ObjectToShake.localPosition = m_StartPosition + new Vector3(shift, 0.0f, 0.0f);
	}
}
