using UnityEngine;

// plays a clip once after a delay
public class DelayedPlaySound : MonoBehaviour
{
	private AudioClip m_Clip;
	private int m_Priority;
	private bool m_TimeScaleDependant;
	private float m_TimeLeft = -1f;

	public void PlaySoundOnceDelayed(float delay, AudioClip clip, int priority, bool time_scale_dependant)
	{
		m_Clip = clip;
		m_Priority = priority;
		m_TimeScaleDependant = time_scale_dependant;
		m_TimeLeft = delay;
	}

	void Update()
	{
		if (m_Clip == null)
			return;

		m_TimeLeft -= m_TimeScaleDependant ? Time.deltaTime : TimeManagerTD.GetPointer().GetRealTimeDelta();
		if (m_TimeLeft > 0f)
			return;

		GameSoundManager.GetPointer().PlaySound2DOnce(m_Clip, m_Priority, m_TimeScaleDependant, false);
		m_Clip = null;
	}
}
