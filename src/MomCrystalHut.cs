/*
 * A hut whose level can be played a limited number of times, with charges that refill over time
 * through a PeriodicFeatureTimerCharges built in Start from the inspector values. Locked huts turn
 * off their blink, button and per-frame update. Unlocked huts blink with a strength that depends
 * on whether any charge is left. Clicking opens the crystal info window for this hut.
 */
using UnityEngine;

public class MomCrystalHut : MomHutBase 
{
	public EPeriodicTimers m_TimerId = EPeriodicTimers.Unknown;
	public int m_UseIntervalInMinutes = 10;
	public int m_MaxNumCharges = 3;
	public int m_LevelId = -1;

	private PeriodicFeatureTimerCharges m_FeatureTimer = null;
	public PeriodicFeatureTimerCharges Timer
	{
		get { return m_FeatureTimer; }
	}
	
	public BlinkAlphaEffect m_BlinkEffect = null;
	public BlinkAlphaEffect Blink
	{
		get { return m_BlinkEffect; }
	}
	
	private bool m_Started = false;

	public UIButton m_Button = null;

	public Transform m_ObjectToShowOnUnlockedParent = null;
	//===========================================================
	public override void Start()
	{
		if (m_LevelId == -1)
		{
			Debug.LogError("No level id set in the hut");
			return;
		}

		// Start runs once; SetClickable calls it when Unity has not yet done so, so Timer exists
		// before the button is touched.
		if(m_Started)
			return;

		m_Started = true;

		// The interval is in minutes, so 10 gives a TimeSpan of 0 hours, 10 minutes and 0 seconds.
		System.TimeSpan time_interval = new System.TimeSpan(0, m_UseIntervalInMinutes, 0);
		m_FeatureTimer = new PeriodicFeatureTimerCharges(m_TimerId, m_MaxNumCharges, time_interval);

		if(!CanBePlayed())
		{
			m_BlinkEffect.DisableAndHide();
			// Disabling the component stops Update, so a locked hut never adjusts its blink
			// strength.
			enabled = false;
			m_Button.Start();
			m_Button.controlIsEnabled = false;
			m_Button.collider.enabled = false;
		}
		else
		{
			m_BlinkEffect.EnableAndShow();

			if(m_ObjectToShowOnUnlockedParent != null)
			{
				HUDButtonsManager.SetRendered(m_ObjectToShowOnUnlockedParent, true);
			}
		}
	}
	//===========================================================
	public override void SetClickable(bool clickable)
	{
		// Locked huts ignore clickability changes, keeping the button disabled as Start left it.
		if(!CanBePlayed())
			return;

		if(!m_Started)
		{
			Start();
		}

		m_Button.Start();
		m_Button.controlIsEnabled = clickable;
		m_Button.collider.enabled = clickable;

		if(clickable)
		{
			m_BlinkEffect.EnableAndShow();
		}
		else if(m_BlinkEffect.IsEnabled())
		{
			m_BlinkEffect.DisableAndHide();
		}
	}
	//===========================================================
	private void UpdateCrystalBlinkEffectStrength()
	{
		// Full alpha while at least one charge is left, dimmed to 0.35 when none remain.
		if(m_FeatureTimer.GetNumCharges() > 0)
		{
			m_BlinkEffect.SetAlphaMultiplayer(1.0f);
		}
		else
		{
			m_BlinkEffect.SetAlphaMultiplayer(0.35f);
		}
	}
	//===========================================================
	private void Update()
	{
		UpdateCrystalBlinkEffectStrength();
	}
	//===========================================================
	private bool CanBePlayed()
	{
		return CampaignManager.GetPointer().GetLevelWithId(m_LevelId).CanBePlayed();
	}
	//===========================================================
	public void OnClicked()
	{
		MomCrystalInfoWindowLogic.m_Singleton.SetLevel(m_LevelId, this);
	}
}
