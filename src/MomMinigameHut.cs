/*
 * Controls a hut that unlocks a minigame or challenge level. It shows or hides the hut, its price
 * tablet and its blink effect depending on whether the level can be unlocked and has been bought,
 * and it routes clicks to the fitting window. A PeriodicFeatureTimer kept in two saved ints limits
 * how often the level can be used, and each frame the blink strength shows whether the timer is
 * ready. Start does the setup once and can be called early by SetClickable. OnPurcheased records
 * the unlock.
 */
using System;
using UnityEngine;

public class MomMinigameHut : MomHutBase
{
    /// <summary>
    /// Created in Start; the info window reads it through Timer.
    /// </summary>
    private PeriodicFeatureTimer m_FeatureTimer;
    public BlinkAlphaEffect m_BlinkEffect;
    /// <summary>
    /// The first child blink effect other than m_BlinkEffect; it stays null if there is none.
    /// </summary>
    private BlinkAlphaEffect m_WindowVisBlinkEffect;
    public GameSaveManager.ESavedIntsTypes m_DateSaveInt = GameSaveManager.ESavedIntsTypes.Room2_Crystal1_Date;
    public GameSaveManager.ESavedIntsTypes m_TimeSaveInt = GameSaveManager.ESavedIntsTypes.Room2_Crystal1_Time;
    /// <summary>
    /// Minutes between uses; the default 10 becomes a TimeSpan of 0 hours, 10 minutes and 0
    /// seconds.
    /// </summary>
    public int m_UseIntervalInMinutes = 10;

    public int m_LevelId = -1;
    private bool m_Started = false;

    public UIButton m_Button;

    public MomPriceTag m_PriceTablet;

    public Transform m_Visualization;

    public Transform m_StatuetteCenterPos;

    public int m_SpeedUpPrice = 4;


    public BlinkAlphaEffect Blink
    {
        get { return m_BlinkEffect; }
    }
    public PeriodicFeatureTimer Timer
    {
        get { return m_FeatureTimer; }
    }

    public override void Start()
    {
        // Without a level id, setup stops before m_Started is set, so a later call logs the error
        // again.
        if (m_LevelId == -1)
        {
            UnityEngine.Debug.LogError("No level id set in the hut");
            return;
        }
        // This guard lets SetClickable call Start ahead of the engine without the setup running
        // twice.
        if (m_Started)
            return;
        m_Started = true;
        CampaignLvl level = CampaignManager.GetPointer().GetLevelWithId(m_LevelId);
        // The tablet shows the unlock cost, in crystals when the unlock type is UnlockForCrystals
        // and in mana otherwise.
        m_PriceTablet.Initialize(level.m_UnlockCost, level.m_UnlockType == CampaignLvl.EUnlockType.UnlockForCrystals);
        System.TimeSpan time_interval = new System.TimeSpan(0, m_UseIntervalInMinutes, 0);
        m_FeatureTimer = new PeriodicFeatureTimer(m_DateSaveInt, m_TimeSaveInt, time_interval);

        // The top decoration stays hidden until the minigame info window moves it and shows it.
        HUDButtonsManager.SetRendered(m_WindowTopDecoration.transform, false);
            
        UpdateAvailability();

        // The search includes this object itself and stops at the first match.
        Component[] blink_effects = GetComponentsInChildren(typeof(BlinkAlphaEffect));
        for (int i = 0; i < blink_effects.Length; i++)
        {
            if (blink_effects[i] != m_BlinkEffect)
            {
                m_WindowVisBlinkEffect = (BlinkAlphaEffect)blink_effects[i];
                break;
            }
        }
    }

    public override void UpdateAvailability()
    {
        // A hut that can't be unlocked is hidden. Otherwise it is shown and made clickable, and
        // the tablet is shown only while the level is not yet bought.
        if (!CanBeUnlocked())
        {
            Hide();
            
        }
        else
        {
            if (IsPurcheased())
            {
                m_PriceTablet.SetRendered(false);
            }
            else
            {
                m_PriceTablet.SetRendered(true);
                
            }

            HUDButtonsManager.SetRendered(m_Visualization.transform, true);
            this.enabled = true;
            SetButtonClickableInternal(true);
            m_BlinkEffect.EnableAndShow();
        }
    }

    public void Hide()
    {
        m_BlinkEffect.DisableAndHide();
        // Disabling the component also stops Update, and with it the blink strength refresh.
        this.enabled = false;
        SetButtonClickableInternal(false);
        m_PriceTablet.SetRendered(false);
        HUDButtonsManager.SetRendered(m_Visualization.transform, false);
    }

    private void SetButtonClickableInternal(bool clickable)
    {
        m_Button.Start();
        m_Button.controlIsEnabled = clickable;
        m_Button.collider.enabled = clickable;
    }

    public override void SetClickable(bool clickable)
    {
        // Huts that can't be unlocked ignore this call, so they stay hidden and unclickable.
        if (!CanBeUnlocked())
        {
            return;
        }

        if (!m_Started)
        {
            Start();
        }

        m_Button.Start();
        m_Button.controlIsEnabled = clickable;
        m_Button.collider.enabled = clickable;
        if (clickable)
        {
            m_BlinkEffect.EnableAndShow();
        }
        else
        {
            // The blink effect is hidden only if it is currently on.
            if (m_BlinkEffect.IsEnabled())
            {
                m_BlinkEffect.DisableAndHide();
            }
        }
    }

    private void UpdateCrystalBlinkEffectStrength()
    {
        // Full alpha when the timer allows use and 0.35 while it recharges; the value is applied
        // to both blink effects.
        if (m_FeatureTimer.CanBeUsed())
        {
            m_BlinkEffect.SetAlphaMultiplayer(1f);
            if (m_WindowVisBlinkEffect != null)
            {
                m_WindowVisBlinkEffect.SetAlphaMultiplayer(1f);
            }
        }
        else //play half the time
        {
            m_BlinkEffect.SetAlphaMultiplayer(0.35f);
            if (m_WindowVisBlinkEffect != null)
            {
                m_WindowVisBlinkEffect.SetAlphaMultiplayer(0.35f);
            }
        }
    }

    private void Update()
    {
        UpdateCrystalBlinkEffectStrength();
    }

    

    private bool CanBeUnlocked()
    {
        // Both checks on the level must pass for the hut to appear.
        if (!CampaignManager.GetPointer().GetLevelWithId(m_LevelId).CanBePlayed())
            return false;

        if (!CampaignManager.GetPointer().GetLevelWithId(m_LevelId).CanBeUnlocked())
            return false;
        return true;
    }

    private bool IsPurcheased()
    {
        return CampaignManager.GetPointer().GetLevelWithId(m_LevelId).IsUnlocked();
    }

    public override void OnPurcheased()
    {
        CampaignManager.GetPointer().GetLevelWithId(m_LevelId).SetIsUnlocked(true);
        // The game is resaved right after the unlock so the purchase is kept.
        GameSaveManager.GetPointer().Resave();
        m_PriceTablet.SetRendered(false);
        AnalyticsManager.m_Singleton.LogEvent("Hut purcheased",new AnalyticsManager_event("Level id",m_LevelId.ToString()));
    }
    public void OnClicked()
    {
        // A bought challenge opens the challenge window and a bought minigame opens the minigame
        // window, both with m_SpeedUpPrice. An unbought level of either kind opens the unlock
        // window.
        if (CampaignManager.GetPointer().GetLevelWithId(m_LevelId).m_IsChallenge)
        {
            if (IsPurcheased())
            {
                MomChallengeInfoWindowLogic.m_Singleton.SetLevel(m_LevelId, this, m_SpeedUpPrice);
            }
            else
            {
                MomUnlockMinigameWindowLogic.m_Singleton.SetLevel(m_LevelId, this);
            }
        }
        else
        {
            if (IsPurcheased())
            {
                MomMinigameInfoWindowLogic.m_Singleton.SetLevel(m_LevelId, this, m_SpeedUpPrice);
            }
            else
            {
                
                MomUnlockMinigameWindowLogic.m_Singleton.SetLevel(m_LevelId, this);
            }
        }
    }
}
