/*
 * Shows the info window of a bought minigame hut: whether its timer allows play, the time left if
 * it doesn't, and a speed-up button priced in crystals. SetLevel opens the window, shows only its
 * HUD panel and borrows the hut's top decoration. OnExitClicked restores the start panels and
 * returns the decoration. While the timer is not ready, the component stays enabled and Update
 * refreshes the countdown each frame; once the timer is ready, it disables itself. Speeding up
 * spends crystals directly when the saved count covers the price, or goes through
 * ConfirmationPopupPrice, whose answer comes back in OnPopUpFinished.
 */
using UnityEngine;

public class MomMinigameInfoWindowLogic : MonoBehaviour,ConfirmationPopUpListner
{
    public static MomMinigameInfoWindowLogic m_Singleton = null;

    private MomMinigameHut m_SelectedHut;
    private int m_DisplayedLevelId = -1;

    public AudioClip m_SettingsPanelShowSound;
    public AudioClip m_SettingsPanelHideSound;
    public UIButton m_SpeedUpButton;
    public UIButton m_PlayButton;

    public SpriteText m_TimeTillRechargeText;
    public SpriteText m_CrystalRechargingText;
    public SpriteText m_CrystalChargedText;
    public SpriteText m_SpeedUpPriceText;
    public PingPongResizer m_PlayButtonResizer;
    public Transform m_DecorationIconPlace;


    /// <summary>
    /// Replaced by the hut's price on each SetLevel.
    /// </summary>
    private int m_SpeedUpCrystalPrice = 4;

    private void Awake()
    {
        m_Singleton = this;
    }

    private void Start()
    {
      
    }

    private void OnDestroy()
    {
        m_Singleton = null;
    }

    public void SetLevel(int level_id, MomMinigameHut hut, int speed_up_price)
    {
        m_SpeedUpCrystalPrice = speed_up_price;
        m_SelectedHut = hut;
        m_DisplayedLevelId = level_id;

        if (m_SettingsPanelShowSound)
        {
            GameSoundManager.GetPointer().PlaySound2DOnce(m_SettingsPanelShowSound, 1, false, false);
        }


        MomHUDLogic.m_Singleton.SetActivePanels((int)MomHUDLogic.PanelFlags.MinigameInfoWindow);

        m_SpeedUpPriceText.Text = m_SpeedUpCrystalPrice.ToString();
        UpdateVisualization();

        // The decoration is moved onto the marker and reparented to it so it appears on the
        // window.
        m_SelectedHut.m_WindowTopDecoration.transform.position = m_DecorationIconPlace.transform.position;
        m_SelectedHut.m_WindowTopDecoration.transform.parent = m_DecorationIconPlace.transform;
        HUDButtonsManager.SetRendered(m_SelectedHut.m_WindowTopDecoration.transform, true);
    }

    private void Update()
    {
        // After OnExitClicked the hut is null, so nothing is refreshed.
        if (m_SelectedHut != null)
        {
            UpdateVisualization();
        }
    }

    private void UpdateVisualization()
    {
        // When the timer is ready, the speed-up button is hidden and the play button is enabled
        // and pulsing. The component then disables itself because there is no countdown left to
        // refresh.
        if (UpdateTimeTillPlayText())
        {
            if (m_SpeedUpButton.renderer.enabled)
            {
                HUDButtonsManager.SetRendered(m_SpeedUpButton.transform, false);
            }
            
            if (!m_PlayButtonResizer.IsEnabled())
            {
                m_PlayButtonResizer.Enable();
            }

            

            m_PlayButton.controlIsEnabled = true;
            this.enabled = false;
        }
        else//cannot play
        {
            // When the timer is not ready, the speed-up button is shown and enabled and play is
            // disabled. The component stays enabled to keep the countdown text current.
            if (!m_SpeedUpButton.renderer.enabled)
            {
                HUDButtonsManager.SetRendered(m_SpeedUpButton.transform, true);
            }
            if (m_PlayButtonResizer.IsEnabled())
            {
                m_PlayButtonResizer.Disable();
            }

            
            m_SpeedUpButton.controlIsEnabled = true;
            m_PlayButton.controlIsEnabled = false;
            this.enabled = true;
        }
    }

    private bool UpdateTimeTillPlayText()
    {
        // Returns true and shows the charged text when the timer can be used. Otherwise it shows
        // the recharging texts with the remaining time and returns false.
        if (m_SelectedHut.Timer.CanBeUsed())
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

    public void OnPlayClicked()
    {
        // Recording the use before the level starts restarts the recharge interval for next time.
        m_SelectedHut.Timer.SaveLastUseTimeAsCurrent();
        StartLaunchingLevel(m_DisplayedLevelId);
    }
	
	public void OnExitClicked()
	{
        MomHUDLogic.m_Singleton.SetActivePanelsToStartPanels();
        // Reverses SetLevel: the decoration goes back under the hut and is hidden.
        m_SelectedHut.m_WindowTopDecoration.transform.parent = m_SelectedHut.transform;
        HUDButtonsManager.SetRendered(m_SelectedHut.m_WindowTopDecoration.transform, false);
        m_SelectedHut = null;
        if (m_SettingsPanelHideSound)
        {
            GameSoundManager.GetPointer().PlaySound2DOnce(m_SettingsPanelHideSound,1,false,false);
        }
	}

    private void StartLaunchingLevel(int lvl_id)
    {
        CampaignManager.GetPointer().StartLevel(lvl_id);
        GameMusicManager.GetPointer().ReleaseMusicClip(); //release prev audio clip
    }

    private void SpeedUpCrystal()
    {
        int num_crystals = MomCrystalsCounter.m_Singleton.CrystalsAmount;
        // Crystals are spent through CrystalsAmount; for example, 10 crystals minus a price of 4
        // leaves 6.
        num_crystals -= m_SpeedUpCrystalPrice;
        MomCrystalsCounter.m_Singleton.CrystalsAmount = num_crystals;
        // Marks the timer as ready, so the next UpdateVisualization enables play.
        m_SelectedHut.Timer.SaveLastUsedTimeToBeAvailable();
        AnalyticsManager.m_Singleton.LogEvent("Minigame speed up", new AnalyticsManager_event("Level id", m_DisplayedLevelId.ToString()),
            new AnalyticsManager_event("Crystals spent", m_SpeedUpCrystalPrice.ToString()));
    }

    public void OnSpeedUpClicked()
    {
        // Checks the saved crystal count, where a count equal to the price is enough: 4 crystals
        // for a price of 4 leaves 0.
        if (GameSaveManager.GetPointer().GetIntToSave(GameSaveManager.ESavedIntsTypes.CrystalsAmount) >= m_SpeedUpCrystalPrice)
        {
            SpeedUpCrystal();
        }
        else
        {
            // Every HUD panel is hidden while the price popup is shown.
            MomHUDLogic.m_Singleton.SetActivePanels(0);
            ConfirmationPopupPrice.m_Singleton.Display(m_SpeedUpCrystalPrice, false, this, false);
        }
    }

    public void OnPopUpFinished(ConfirmationPopUp.EConfirmationPopUpResult result)
    {

        if (result == ConfirmationPopUp.EConfirmationPopUpResult.MM_1ResourceConfirm_Yes)
        {
            SpeedUpCrystal();
        }
        // Reopening the window after any answer restores its panel and refreshes the play and
        // speed-up state.
        SetLevel(m_DisplayedLevelId, m_SelectedHut,m_SpeedUpCrystalPrice);

    }
}
