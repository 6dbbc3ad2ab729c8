using UnityEngine;

// fades the sprite or text on its object in or out, and tells the listner when done
public class AlphaFadeSprite : MonoBehaviour
{
	public float m_FadeTime = 0.5f;

	private AlphaFadeSprite_listner m_Listner;
	private PackedSprite m_Sprite;
	private SpriteText m_Text;
	private bool m_Fading = false;
	private bool m_FadeIn = false;
	private bool m_TimeScaleDependant = true;
	private float m_Duration = 0.5f;
	private float m_Time = 0f;

	void Awake()
	{
		m_Sprite = (PackedSprite)GetComponent(typeof(PackedSprite));
		m_Text = (SpriteText)GetComponent(typeof(SpriteText));
	}

	public void SetListner(AlphaFadeSprite_listner listner)
	{
		m_Listner = listner;
	}

	public void FadeInAlpha(bool time_scale_dependant)
	{
		FadeInAlpha(time_scale_dependant, m_FadeTime);
	}

	public void FadeInAlpha(bool time_scale_dependant, float fade_time)
	{
		StartFade(true, time_scale_dependant, fade_time);
	}

	public void FadeOutAlpha(bool time_scale_dependant)
	{
		StartFade(false, time_scale_dependant, m_FadeTime);
	}

	private void StartFade(bool fade_in, bool time_scale_dependant, float fade_time)
	{
		m_FadeIn = fade_in;
		m_TimeScaleDependant = time_scale_dependant;
		m_Duration = fade_time;
		m_Time = 0f;
		m_Fading = true;
		SetAlpha(fade_in ? 0f : 1f);
	}

	void Update()
	{
		if (!m_Fading)
			return;

		m_Time += m_TimeScaleDependant ? Time.deltaTime : TimeManagerTD.GetPointer().GetRealTimeDelta();
		float k = m_Duration > 0f ? Mathf.Clamp01(m_Time / m_Duration) : 1f;
		SetAlpha(m_FadeIn ? k : 1f - k);
		if (k < 1f)
			return;

		m_Fading = false;
		if (m_Listner != null)
			m_Listner.OnFadeFinished(m_FadeIn);
	}

	private void SetAlpha(float alpha)
	{
		if (m_Sprite != null)
			HUDButtonsManager.SetAlpha(m_Sprite, alpha);
		if (m_Text != null)
			HUDButtonsManager.SetAlpha(m_Text, alpha);
	}
}
