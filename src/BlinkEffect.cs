using UnityEngine;

// pulses the alpha of its object's renderer while enabled
public class BlinkEffect : MonoBehaviour
{
	public float m_Period = 1.0f;
	public float m_MinAlpha = 0.3f;

	private bool m_Enabled = false;
	private float m_Time = 0.0f;

	public void Enable()
	{
		m_Enabled = true;
		m_Time = 0.0f;
	}

	public void Disable()
	{
		m_Enabled = false;
		SetAlpha(1.0f);
	}

	public bool IsEnabled()
	{
		return m_Enabled;
	}

	public void DisableAndSetVisible()
	{
		Disable();
		if (renderer != null)
			renderer.enabled = true;
	}

	public void DisableAndSetInVisible()
	{
		Disable();
		if (renderer != null)
			renderer.enabled = false;
	}

	void Update()
	{
		if (!m_Enabled)
			return;
		m_Time += Time.deltaTime;
		float wave = 0.5f + 0.5f * Mathf.Cos(m_Time * 2.0f * Mathf.PI / m_Period);
		SetAlpha(Mathf.Lerp(m_MinAlpha, 1.0f, wave));
	}

	private void SetAlpha(float alpha)
	{
		if (renderer == null)
			return;
		Color col = renderer.material.color;
		col.a = alpha;
		renderer.material.color = col;
	}
}
