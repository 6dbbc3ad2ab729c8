/*
 * Flies a "+N" restarts label from where it sits to the restart button's tablet while fading it in
 * and out. Start builds three curves keyed on seconds since Show, aims the flight and hides the
 * object. Show resets the clock and sets the text, and Update advances the curves until the 1.5 s
 * total passes, then hides again.
 */
using UnityEngine;

public class BricksExtraRestartsPopup : MonoBehaviour 
{
	public static BricksExtraRestartsPopup m_Singleton = null;
	private void Awake()
	{
		m_Singleton = this;
	}

	private float m_EffectTime = 0;
	private float m_EffectTotalTime;
	private ScalarInterpolator m_ItemsPosition = new ScalarInterpolator();
	private ScalarInterpolator m_ItemsAlpha = new ScalarInterpolator();
	private ScalarInterpolator m_ItemsSize = new ScalarInterpolator();
	private Vector3 m_InitialPosition = Vector3.zero;
	private float m_FlyDist;
	private Vector3 m_FlyDir = Vector3.one;
	public SpriteText m_Text;
	public PackedSprite m_Icon;

	void Start()
	{
		// The second argument of each point matches the 1.5 s total, so the label holds still
		// until 0.5 s and reaches the tablet at 1.5 s.
		m_ItemsPosition.AddPoint(0f, 0f);
		m_ItemsPosition.AddPoint(0f, 0.5f);
		m_ItemsPosition.AddPoint(1f, 0.5f+1f);

		m_ItemsSize.AddPoint(1f, 0f);
		m_ItemsSize.AddPoint(1f, 0.3f);

		// Fades in by 0.2 s, stays opaque until 0.5 s, then fades out over the flight.
		m_ItemsAlpha.AddPoint(0f, 0f);
		m_ItemsAlpha.AddPoint(1f, 0.2f);
		m_ItemsAlpha.AddPoint(1f, 0.5f);
		m_ItemsAlpha.AddPoint(0f, 0.5f+1f);

		m_EffectTotalTime = 0.5f + 1f;

		m_InitialPosition = transform.position;
		m_FlyDir = (HUDRestartButton.m_Singleton.m_Tablet.transform.position - m_InitialPosition);
		m_FlyDist = m_FlyDir.magnitude;
		m_FlyDir.Normalize();


		// Disabling the component stops Update until Show turns it back on.
		Hide();
	}
	private void OnDestroy()
	{
		m_Singleton = null;
	}

	/// <summary>
	/// Runs on every Show, so the flight uses the tablet's position at that moment rather than at
	/// Start.
	/// </summary>
	private void CalculateFlyParams()
	{
		m_FlyDir = (HUDRestartButton.m_Singleton.m_Tablet.transform.position - m_InitialPosition);
		m_FlyDist = m_FlyDir.magnitude;
		m_FlyDir.Normalize();
	}

	public void Show(int extra_restarts)
	{
		CalculateFlyParams();
		HUDButtonsManager.SetRendered(transform, true);
		m_EffectTime = 0f;

		m_Text.Text = "+"+extra_restarts.ToString();


		// Applies the first frame at once, so the label never shows at a stale position or alpha.
		UpdateForTime(0f);
		this.enabled = true;
	}
	private void Hide()
	{
		HUDButtonsManager.SetRendered(transform, false);
		this.enabled = false;
	}

	void Update()
	{
		m_EffectTime += Time.deltaTime;
		UpdateForTime(m_EffectTime);

		// The frame that passes 1.5 s is still drawn before hiding; the curves' last points are
		// zero alpha at full distance.
		if (m_EffectTime > m_EffectTotalTime)
		{
			Hide();
		}
	}
	

	void UpdateForTime(float time)
	{
		float pos_point = m_ItemsPosition.GetPoint(time);
		float size_point = m_ItemsSize.GetPoint(time);
		float alpha_point = m_ItemsAlpha.GetPoint(time);

		// A curve value of 1 lands exactly on the target; with a distance of 4 and a value of 0.5,
		// the label sits 2 units along the path.
		transform.position = m_InitialPosition + m_FlyDir*(m_FlyDist*pos_point);
		transform.localScale = new Vector3(size_point, size_point, size_point);
		HUDButtonsManager.SetAlpha( m_Text, alpha_point);
		HUDButtonsManager.SetAlpha( m_Icon, alpha_point);
	}
}
