/*
 * Shows the info window for a crystal hut, with one sprite pair per charge and a countdown to the
 * next charge. SetLevel binds the hut, switches the HUD to the crystal panel, lays out as many
 * charge slots as the timer's maximum and refreshes. Update then keeps refreshing until the timer
 * is full. Playing spends one charge and starts the level. Speeding up costs crystals by maximum
 * charge count and fills all charges, going through a price popup when the saved total is too low,
 * after which SetLevel rebuilds the window.
 */
using UnityEngine;

public class MomCrystalInfoWindowLogic : MonoBehaviour, ConfirmationPopUpListner
{
	/// <summary>
	/// Horizontal spacing between charge slots, used to centre the row on m_ChargesCenter.
	/// </summary>
	private const float c_ChargeSpriteWidth = 1.0f;

	public static MomCrystalInfoWindowLogic m_Singleton = null;

	private MomCrystalHut m_SelectedHut = null;
	private int m_DisplayedLevelId = -1;

	public AudioClip m_SettingsPanelShowSound = null;
	public AudioClip m_SettingsPanelHideSound = null;

	public UIButton m_SpeedUpButton = null;
	public UIButton m_PlayButton = null;

	public SpriteText m_TimeTillRechargeText = null;
	public SpriteText m_CrystalChargedText = null;
	public SpriteText m_CrystalFullyChargedText = null;
	public SpriteText m_SpeedUpPriceText = null;

	/// <summary>
	/// Paired by index with m_ActiveChargeSprites; both need at least as many entries as the
	/// largest maximum charge count passed to SetNumCharges.
	/// </summary>
	public PackedSprite[] m_InactiveChargeSprites = null;
	public PackedSprite[] m_ActiveChargeSprites = null;
	public Transform m_ChargesCenter = null;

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
	public void SetLevel(int level_id, MomCrystalHut hut)
	{
		m_SelectedHut = hut;
		m_DisplayedLevelId = level_id;

		if (m_SettingsPanelShowSound)
		{
			GameSoundManager.GetPointer().PlaySound2DOnce(m_SettingsPanelShowSound, 1, false, false);
		}
		
		MomHUDLogic.m_Singleton.SetActivePanels((int)MomHUDLogic.PanelFlags.CrystalInfoWindow);

		SetNumCharges(hut.Timer.GetMaxCharges());
		
		UpdateVisualization();
	}
	//===========================================================
	private void SetNumCharges(int num_charges)
	{
		Vector3 charge_start = m_ChargesCenter.transform.position;
		// Centres the row by putting the first slot half the row's width left of centre; 3 charges
		// at centre x 0 gives slots at x -1, 0 and 1.
		charge_start .x -= (((float)num_charges-1.0f)*0.5f)*c_ChargeSpriteWidth;

		for(int i = 0; i<num_charges; ++i)
		{
			m_InactiveChargeSprites[i].renderer.enabled = true;
			m_ActiveChargeSprites[i].renderer.enabled = true;

			m_InactiveChargeSprites[i].transform.position = charge_start;
			// Each active sprite sits 0.1 above its inactive slot in y.
			m_ActiveChargeSprites[i].transform.position = charge_start + new Vector3(0, 0.1f, 0);

			++charge_start.x;
		}

		// Slots beyond the maximum are hidden; 2 charges with 4 slots hides slots 2 and 3.
		for(int i = num_charges; i<m_InactiveChargeSprites.Length; ++i)
		{
			m_InactiveChargeSprites[i].renderer.enabled = false;
			m_ActiveChargeSprites[i].renderer.enabled = false;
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
		// Play accepts input whenever at least one charge is left, even while the next one is
		// still recharging.
		m_PlayButton.controlIsEnabled = m_SelectedHut.Timer.GetNumCharges() > 0;

		UpdateChargesVis();

		// With the timer full or at least one charge left, speed-up is hidden and play pulses.
		// With no charges, speed-up is shown and enabled and the pulse stops.
		if(UpdateTimeTillNextChargeText())
		{
			if(m_SpeedUpButton.renderer.enabled)
			{
				HUDButtonsManager.SetRendered(m_SpeedUpButton.transform, false);
			}

			if(!m_PlayButtonResizer.IsEnabled())
			{
				m_PlayButtonResizer.Enable();
			}
		}
		else
		{
			if(!m_SpeedUpButton.renderer.enabled)
			{
				HUDButtonsManager.SetRendered(m_SpeedUpButton.transform, true);
			}

			m_SpeedUpButton.controlIsEnabled = true;

			if(m_PlayButtonResizer.IsEnabled())
			{
				m_PlayButtonResizer.Disable();
			}
		}

		// Update keeps running only while charges are missing. A full timer stops per-frame
		// refresh until SetLevel runs UpdateVisualization again.
		enabled = !m_SelectedHut.Timer.IsMaxCharged();
	}
	//===========================================================
	public Color m_RechargeTimeColWhenNoCharges = Color.red;
	public Color m_RechargeTimeColWhenSomeCharges = Color.yellow;
	//===========================================================
	private void UpdateChargesVis()
	{
		int charges_num = m_SelectedHut.Timer.GetNumCharges();
		for(int i = 0; i<m_ActiveChargeSprites.Length; ++i)
		{
			// The first charges_num active sprites are shown; 2 charges shows slots 0 and 1.
			m_ActiveChargeSprites[i].renderer.enabled = i < charges_num;
		}
	}
	//===========================================================
	private bool UpdateTimeTillNextChargeText()
	{
		// Returns true when the timer is full or any charge remains. The speed-up price text is
		// refreshed only while the timer is not full.
		if(m_SelectedHut.Timer.IsMaxCharged())
		{
			m_TimeTillRechargeText.renderer.enabled = false;
			m_CrystalFullyChargedText.renderer.enabled = true;
			m_CrystalChargedText.renderer.enabled = false;
			
			return true;
		}
		
		m_CrystalFullyChargedText.renderer.enabled = false;
		m_TimeTillRechargeText.renderer.enabled = true;
		m_TimeTillRechargeText.Text = m_SelectedHut.Timer.GetTimeTillNextChargeString();


		m_SpeedUpPriceText.Text = GetCurrSpeedUpPrice().ToString();

		// The countdown colour and the charged text show whether play is still possible:
		// some-charges colour with the text when at least one remains, no-charges colour without
		// it otherwise.
		if(m_SelectedHut.Timer.GetNumCharges() > 0)
		{
			m_TimeTillRechargeText.Color = m_RechargeTimeColWhenSomeCharges;
			m_CrystalChargedText.renderer.enabled = true;
		}
		else
		{
			m_TimeTillRechargeText.Color = m_RechargeTimeColWhenNoCharges;
			m_CrystalChargedText.renderer.enabled = false;
		}

		return m_SelectedHut.Timer.GetNumCharges() > 0;
	}
	//===========================================================
	private int GetCurrSpeedUpPrice()
	{
		// The price depends on the maximum charge count, not on how many charges are missing: 1
		// costs 2, 2 costs 3, and anything else costs 4.
		int charge_num = m_SelectedHut.Timer.GetMaxCharges();
		
		switch(charge_num)
		{
		case 1:
			return 2;
		case 2:
			return 3;
		}
		
		return 4;
	}
	//===========================================================
	public void OnPlayClicked()
	{
		// A charge is spent before the level launches.
		m_SelectedHut.Timer.SubtractCharge();
		StartLaunchingLevel(m_DisplayedLevelId);
	}
	//===========================================================
	public void OnExitClicked()
	{
		MomHUDLogic.m_Singleton.SetActivePanelsToStartPanels();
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
		int current_amt = MomCrystalsCounter.m_Singleton.CrystalsAmount;
		// The price is read once, so the amount deducted matches the amount logged.
		int price = GetCurrSpeedUpPrice();
		current_amt -= price;
		MomCrystalsCounter.m_Singleton.CrystalsAmount = current_amt;
		m_SelectedHut.Timer.SaveAsFullyCharged();

		AnalyticsManager.m_Singleton.LogEvent ("Crystal speed up", new AnalyticsManager_event ("Level id", m_DisplayedLevelId.ToString()), new AnalyticsManager_event ("Crystals spent", price.ToString()));
	}
	//===========================================================
	public void OnSpeedUpClicked()
	{
		// Affordability is checked against the saved total; 3 saved crystals with a maximum of 3
		// charges (price 4) opens the popup.
		int current_amt = (int)GameSaveManager.GetPointer().GetIntToSave(GameSaveManager.ESavedIntsTypes.CrystalsAmount);
		if(current_amt >= GetCurrSpeedUpPrice())
		{	
			SpeedUpCrystal();
		}
		else
		{
			MomHUDLogic.m_Singleton.SetActivePanels(0);
			ConfirmationPopupPrice.m_Singleton.Display(GetCurrSpeedUpPrice(), false, this);
		}
	}
	//===========================================================
	public void OnPopUpFinished(ConfirmationPopUp.EConfirmationPopUpResult result)
	{
		if(result == ConfirmationPopUp.EConfirmationPopUpResult.Success)
		{
			SpeedUpCrystal();
		}
		
		// Rerunning SetLevel, whatever the result, restores the crystal panel cleared for the
		// popup and refreshes the charges and the Update state.
		SetLevel(m_DisplayedLevelId, m_SelectedHut);
	}
}
