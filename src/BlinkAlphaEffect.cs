using UnityEngine;

// a glow shown over an object, its alpha pulsing; the multiplier dims it
public class BlinkAlphaEffect : MonoBehaviour
{
	public float m_Period = 1.5f;
	public float m_MinAlpha = 0.2f;
	public float m_MaxAlpha = 1.0f;

	private bool m_Enabled = false;
	private float m_Time = 0.0f;
	private float m_AlphaMultiplayer = 1.0f;

	public void EnableAndShow()
	{
		m_Enabled = true;
		m_Time = 0.0f;
		renderer.enabled = true;
		UpdateAlpha();
	}

	public void DisableAndHide()
	{
		m_Enabled = false;
		renderer.enabled = false;
	}

	public bool IsEnabled()
	{
		return m_Enabled;
	}

	public void SetAlphaMultiplayer(float mul)
	{
		m_AlphaMultiplayer = mul;
	}

	void Update()
	{
		if (!m_Enabled)
			return;
		m_Time += Time.deltaTime;
		UpdateAlpha();
	}

	private void UpdateAlpha()
	{
		float wave = 0.5f + 0.5f * Mathf.Cos(m_Time * 2.0f * Mathf.PI / m_Period);
		Color col = renderer.material.color;
		col.a = Mathf.Lerp(m_MinAlpha, m_MaxAlpha, wave) * m_AlphaMultiplayer;
		renderer.material.color = col;
	}
}
