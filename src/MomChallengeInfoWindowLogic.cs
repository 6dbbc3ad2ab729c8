/*
 * Shows the info window for a challenge hut, whose Timer allows play once per period. SetLevel
 * stores the hut, level and speed-up price, switches the HUD to the challenge panel, moves the
 * hut's top decoration into the window and fills the reward controls from the level. Update keeps
 * refreshing the countdown until the timer can be used, then switches itself off. Playing records
 * the use time and starts the level. Speeding up spends crystals, or shows a price popup when
 * there are too few, and the popup's result re-enters SetLevel to restore the window.
 */
using UnityEngine;

public class MomChallengeInfoWindowLogic : MonoBehaviour, ConfirmationPopUpListner
{
	/// <summary>
	/// Set in Awake and cleared in OnDestroy; huts reach the window through this.
	/// </summary>
	public static MomChallengeInfoWindowLogic m_Singleton = null;

	/// <summary>
	/// Non-null while the window is open; Update refreshes only while it is set, and OnExitClicked
	/// clears it.
	/// </summary>
	private MomMinigameHut m_SelectedHut = null;
	private int m_DisplayedLevelId = -1;
	
	public AudioClip m_SettingsPanelShowSound = null;
	public AudioClip m_SettingsPanelHideSound = null;

	public UIButton m_SpeedUpButton = null;
	public UIButton m_PlayButton = null;
	
	public SpriteText m_TimeTillRechargeText = null;
	public SpriteText m_CrystalRechargingText = null;
	public SpriteText m_CrystalChargedText = null;
	public SpriteText m_SpeedUpPriceText = null;

	public Transform m_DecorationIconPlace = null;
	public MomPuzzleRewardControl[] m_RewardControls = null;

	public PingPongResizer m_PlayButtonResizer = null;
	//===========================================================
	private void Awake()
	{
		m_Singleton = this;
	}
	//===========================================================
	private void Start()
	{
	}
	//===========================================================
	private void OnDestroy()
	{
		m_Singleton = null;	
	}
	//===========================================================
	private int m_SpeedUpCrystalPrice = 4;
	//===========================================================
	public void SetLevel(int level_id, MomMinigameHut hut, int speed_up_price)
	{
		m_SpeedUpCrystalPrice = speed_up_price;
		m_SelectedHut = hut;
		m_DisplayedLevelId = level_id;

		if (m_SettingsPanelShowSound)
		{
			GameSoundManager.GetPointer().PlaySound2DOnce(m_SettingsPanelShowSound, 1, false, false);
		}
		
		MomHUDLogic.m_Singleton.SetActivePanels((int)MomHUDLogic.PanelFlags.ChallengeInfoWindow);

		m_SpeedUpPriceText.Text = m_SpeedUpCrystalPrice.ToString();
		
		UpdateVisualization();

		// The decoration is placed at the window's placeholder and reparented under it, so it
		// moves with the window; OnExitClicked gives it back to the hut.
		m_SelectedHut.m_WindowTopDecoration.transform.position = m_DecorationIconPlace.transform.position;
		m_SelectedHut.m_WindowTopDecoration.transform.parent = m_DecorationIconPlace.transform;
		
		HUDButtonsManager.SetRendered(m_SelectedHut.m_WindowTopDecoration.transform, true);

		CampaignLvl level = CampaignManager.GetPointer().GetLevelWithId(m_DisplayedLevelId);
		// A count mismatch is only logged. The loop below fills the shorter of the two lengths, so
		// three controls and two rewards fill two controls.
		if(m_RewardControls.Length != level.m_ChallengeRewards.Length)
		{
			Debug.LogError("Wrong number of level challenge rewards");
		}

		for(int i=0; i<m_RewardControls.Length && i<level.m_ChallengeRewards.Length; ++i)
		{
			m_RewardControls[i].InitializeForReward(
						level.m_ChallengeRewards[i].num_puzzles, 
						level.m_ChallengeRewards[i].reward,
						level.m_ChallengeRewards[i].is_reward_in_crystals);
		}
	}
	//===========================================================
	private void Update()
	{
		if(m_SelectedHut != null)
		{
			UpdateVisualization();
		}
	}
	//===========================================================
	private void UpdateVisualization()
	{
		// When the timer can be used, speed-up is hidden, the play button pulses and accepts
		// input, and the component disables itself so Update stops polling. Otherwise speed-up is
		// shown, play is blocked, and Update stays on to tick the countdown.
		if(UpdateTimeTillPlayText())
		{
			// Renderer state is checked first, so SetRendered is called only on an actual change.
			if(m_SpeedUpButton.renderer.enabled)
			{
				HUDButtonsManager.SetRendered(m_SpeedUpButton.transform, false);
			}

			if(!m_PlayButtonResizer.IsEnabled())
			{
				m_PlayButtonResizer.Enable();
			}

			m_PlayButton.controlIsEnabled = true;
			enabled = false;
		}
		else
		{
			if(!m_SpeedUpButton.renderer.enabled)
			{
				HUDButtonsManager.SetRendered(m_SpeedUpButton.transform, true);
			}

			if(m_PlayButtonResizer.IsEnabled())
			{
				m_PlayButtonResizer.Disable();
			}

			m_SpeedUpButton.controlIsEnabled = true;
			m_PlayButton.controlIsEnabled = false;
			enabled = true;
		}
	}
	//===========================================================
	private bool UpdateTimeTillPlayText()
	{
		// Returns true when the hut can be played now; otherwise shows the recharging texts with
		// the remaining time from the timer.
		if(m_SelectedHut.Timer.CanBeUsed())
		{
			m_TimeTillRechargeText.renderer.enabled = false;
			m_CrystalRechargingText.renderer.enabled = false;
			m_CrystalChargedText.renderer.enabled = true;
			return true;
		}
		
		m_CrystalChargedText.renderer.enabled = false;
		m_TimeTillRechargeText.renderer.enabled = true;
		m_CrystalRechargingText.renderer.enabled = true;
		m_TimeTillRechargeText.Text = m_SelectedHut.Timer.GetTimeTillUseString();
		return false;
	}
	//===========================================================
	public void OnPlayClicked()
	{
		// The use time is saved before launching, so the challenge goes back on cooldown.
		m_SelectedHut.Timer.SaveLastUseTimeAsCurrent();
		StartLaunchingLevel(m_DisplayedLevelId);
	}
	//===========================================================
	public void OnExitClicked()
	{
		MomHUDLogic.m_Singleton.SetActivePanelsToStartPanels();
		// The decoration is returned to the hut and hidden before the hut reference is dropped,
		// because the hut is needed to reach it.
		m_SelectedHut.m_WindowTopDecoration.transform.parent = m_SelectedHut.transform;
		HUDButtonsManager.SetRendered(m_SelectedHut.m_WindowTopDecoration.transform, false);
		m_SelectedHut = null;

		if (m_SettingsPanelHideSound)
		{
			GameSoundManager.GetPointer().PlaySound2DOnce (m_SettingsPanelHideSound, 1, false, false);
		}
	}
	//===========================================================
	private void StartLaunchingLevel(int lvl_id)
	{
		CampaignManager.GetPointer().StartLevel(lvl_id);
		GameMusicManager.GetPointer().ReleaseMusicClip();
	}
	//===========================================================
	private void SpeedUpCrystal()
	{
		// The price is deducted through the counter property, which also saves the total and
		// notifies listeners, and the timer is then marked available; 10 crystals with a price of
		// 4 leaves 6.
		int current_amt = MomCrystalsCounter.m_Singleton.CrystalsAmount;
		current_amt -= m_SpeedUpCrystalPrice;
		MomCrystalsCounter.m_Singleton.CrystalsAmount = current_amt;
		m_SelectedHut.Timer.SaveLastUsedTimeToBeAvailable();

		AnalyticsManager.m_Singleton.LogEvent ("Challenge speed up", new AnalyticsManager_event ("Level id", m_DisplayedLevelId.ToString()), new AnalyticsManager_event ("Crystals spent", m_SpeedUpCrystalPrice.ToString()));
	}
	//===========================================================
	public void OnSpeedUpClicked()
	{
		// Affordability is checked against the saved crystal total; with 3 saved crystals and a
		// price of 4, the popup opens instead.
		int current_amt = (int)GameSaveManager.GetPointer().GetIntToSave(GameSaveManager.ESavedIntsTypes.CrystalsAmount);
		if(current_amt >= m_SpeedUpCrystalPrice)
		{	
			SpeedUpCrystal();
		}
		else
		{
			// All HUD panels are cleared while the popup shows; OnPopUpFinished brings the window
			// back.
			MomHUDLogic.m_Singleton.SetActivePanels(0);
			ConfirmationPopupPrice.m_Singleton.Display(m_SpeedUpCrystalPrice, false, this);
		}
	}
	//===========================================================
	public void OnPopUpFinished(ConfirmationPopUp.EConfirmationPopUpResult result)
	{
		if(result == ConfirmationPopUp.EConfirmationPopUpResult.Success)
		{
			SpeedUpCrystal();
		}

		// SetLevel is rerun on any result. This reactivates the challenge panel, replays the show
		// sound and refreshes the timer display, so after a successful purchase play becomes
		// available.
		SetLevel(m_DisplayedLevelId, m_SelectedHut, m_SpeedUpCrystalPrice);
	}
}
