using UnityEngine;

// pulses the object's size up and back, a number of times or until disabled
public class PingPongResizer : MonoBehaviour
{
	public float m_SizeMultipl = 1.2f;
	public float m_PulseTime = 0.3f;

	private Vector3 m_OriginalSize = Vector3.one;
	private bool m_Enabled = false;
	private int m_PulsesLeft = 0;
	private float m_Time = 0f;

	void Awake()
	{
		m_OriginalSize = transform.localScale;
	}

	public void Enable()
	{
		Enable(-1);
	}

	// count < 0: until disabled
	public void Enable(int count)
	{
		if (!m_Enabled)
			m_Time = 0f;
		m_Enabled = true;
		m_PulsesLeft = count;
	}

	public void Disable()
	{
		if (!m_Enabled)
			return;
		m_Enabled = false;
		transform.localScale = m_OriginalSize;
	}

	public bool IsEnabled()
	{
		return m_Enabled;
	}

	public void SaveCurrentSize()
	{
		m_OriginalSize = transform.localScale;
	}

	void Update()
	{
		if (!m_Enabled)
			return;

		m_Time += Time.deltaTime;
		if (m_Time >= m_PulseTime)
		{
			m_Time -= m_PulseTime;
			if (m_PulsesLeft > 0 && --m_PulsesLeft == 0)
			{
				Disable();
				return;
			}
		}
		float k = Mathf.Sin(m_Time / m_PulseTime * Mathf.PI);
		transform.localScale = m_OriginalSize * (1f + (m_SizeMultipl - 1f) * k);
	}
}
