/*
 * Shop entry that grants m_AmountToBuy crystals for watching a video ad. The button is enabled
 * only while a video is waiting. While it is disabled, Update polls every 2 seconds of real time.
 * A blinking mark on the tab draws attention until the tab is opened during the current shop
 * visit.
 */
using UnityEngine;

public class ShopWindowVideoAdsButton : ShopWindowBuyControl, VideoAdsManagerListner {

	
	public int m_AmountToBuy = 100;
	public SpriteText m_AmountToBuyText;
	public SpriteText m_CostText;
	
	public UIButton m_Button;

	public PingPongResizer m_Resizer;

	public BlinkEffect m_TabExclamationMark;

	private bool m_Started = false;




	public Transform m_PremiumAndroidPlace;


	/// <summary>
	/// Counts real time, because the shop pauses the game while it is open.
	/// </summary>
	float m_TimeTillNextUpdate = 2.0f;

	bool m_CanShowExclamationMark = true;

	// Use this for initialization
	public override void Start () 
	{
		if(m_Started)
			return;
		m_Started = true;
		base.Start();

        if (GameVersionManager.GetPointer().GetGameVersion() == GameVersionManager.EGameVersions.PREMIUM_ANDROID || GameVersionManager.GetPointer().GetGameVersion() == GameVersionManager.EGameVersions.WT_PC)
        {
            transform.position = m_PremiumAndroidPlace.position;
        }

		m_AmountToBuyText.Text = m_AmountToBuy.ToString();
		
		// Without ad support, the control is hidden and cannot be clicked, and the tab mark is
		// turned off.
		if(!VideoAdsManager.GetPointer().AreAdsAvailableOnThisPlatform())
		{
			HUDButtonsManager.SetRendered(this.transform, false);
			m_Button.controlIsEnabled = false;
            m_Button.collider.enabled = false;
			m_TabExclamationMark.DisableAndSetInVisible();
		}
		else
		{
			RefreshButtonState();
		}
		
	}
	
	public override void OnTabShow()
	{		
		//early shows
		if(!m_Started)
			Start ();

		if(m_TabExclamationMark.IsEnabled())
		{
			// Opening the tab clears the mark, and it stays off until the next OnShopShow allows
			// it again.
			m_CanShowExclamationMark = false;
			m_TabExclamationMark.DisableAndSetInVisible();
		}

		RefreshButtonState();
	}

	void RefreshButtonState()
	{

		if(VideoAdsManager.GetPointer().HasWaitingVideo())
		{
			m_Button.controlIsEnabled = true;
			m_Resizer.Enable();
			if(m_CanShowExclamationMark)
				m_TabExclamationMark.Enable();
		}
		else
		{
			m_Resizer.Disable();
			m_Button.controlIsEnabled = false;
			m_TabExclamationMark.DisableAndSetInVisible();
		}
	}



	/// <summary>
	/// The button is disabled at once, so a second click cannot request another video before the
	/// end callbacks refresh it.
	/// </summary>
	public void OnClicked()
	{
		m_Resizer.Disable();
		m_Button.controlIsEnabled = false;
		
		m_TabExclamationMark.DisableAndSetInVisible();
		VideoAdsManager.GetPointer().ShowVideo(this);
	}
	
	public void OnVideoEndedInterrupted()
	{
		//DIDNT WATCH
		RefreshButtonState();
	}
	
	public void OnVideoEndedSuccess()
	{
		//PROFIT
		RefreshButtonState();
	}
	public void OnVideoStarted()
	{
		// The crystals are credited when the video starts; both end callbacks only refresh the
		// button.
		OnShopPurcheaseSuccessful();
	}

	void Update()
	{
		// No polling happens while the button is enabled; the countdown resumes once it is
		// disabled.
		if(m_Button.controlIsEnabled)
			return;
		
		
		m_TimeTillNextUpdate -= TimeManagerTD.GetPointer().GetRealTimeDelta();

		if(m_TimeTillNextUpdate < 0.0f)
		{
			m_TimeTillNextUpdate = 2.0f;
			RefreshButtonState();
		}
	}
	
	private void OnShopPurcheaseSuccessful()
	{
		//update amount of crystals
		int crystals_amount = GameSaveManager.GetPointer().GetIntToSave(GameSaveManager.ESavedIntsTypes.CrystalsAmount);
		
		crystals_amount += m_AmountToBuy;
		GameSaveManager.GetPointer().SetIntToSave(GameSaveManager.ESavedIntsTypes.CrystalsAmount , crystals_amount);
		
		ShopWindow.m_Singleton.OnPurcheaseMade();

		AnalyticsManager.m_Singleton.LogEvent("Video ad watched");
        
	}


    public override void OnShopShow()
    {
        m_CanShowExclamationMark = true;
    }
	public override void OnPurcheaseMade()
	{		
		RefreshButtonState();
	}
}
