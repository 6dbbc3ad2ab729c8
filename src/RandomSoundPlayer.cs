using UnityEngine;

// while enabled, plays one of its clips now and then
public class RandomSoundPlayer : MonoBehaviour
{
	public AudioClip[] m_Sounds = new AudioClip[0];
	public float m_MinInterval = 1f;
	public float m_MaxInterval = 3f;

	private bool m_Playing = false;
	private float m_TimeToNextSound;

	public void Enable()
	{
		if (m_Playing)
			return;
		m_Playing = true;
		m_TimeToNextSound = Random.Range(m_MinInterval, m_MaxInterval);
	}

	public void Disable()
	{
		m_Playing = false;
	}

	void Update()
	{
		if (!m_Playing || m_Sounds.Length == 0)
			return;
		m_TimeToNextSound -= TimeManagerTD.GetPointer().GetRealTimeDelta();
		if (m_TimeToNextSound > 0f)
			return;
		GameSoundManager.GetPointer().PlaySound2DOnce(m_Sounds, 1, false, false);
		m_TimeToNextSound = Random.Range(m_MinInterval, m_MaxInterval);
	}
}
