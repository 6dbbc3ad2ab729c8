/*
 * Shop entry that trades m_Cost crystals for m_AmountToBuy mana using only local saved values. Its
 * button is enabled only while the player can afford it.
 */
using UnityEngine;

public class ShopWindowBuyManaControl : ShopWindowBuyControl {
	
	public int m_AmountToBuy = 100;
	public int m_Cost = 100;
	public SpriteText m_AmountToBuyText;
	public SpriteText m_CostText;

	public UIButton m_Button;

	private bool m_Started = false;

	// Use this for initialization
	public override void Start () 
	{
		if(m_Started)
			return;
		m_Started = true;
		base.Start();
		
		m_AmountToBuyText.Text = m_AmountToBuy.ToString();
		
		m_CostText.Text = m_Cost.ToString();
	}
	
	public override void OnTabShow()
	{

		//early shows
		if(!m_Started)
			Start ();

		UpdateVisualization();
	}

	public override void OnPurcheaseMade()
	{
		UpdateVisualization();
	}
	
	/// <summary>
	/// Re-evaluated when the tab is shown and after any purchase. Example: 90 crystals with an
	/// m_Cost of 100 disables the button; FREE_SHOP enables it regardless of crystals.
	/// </summary>
	private void UpdateVisualization()
	{
        if (GameVersionManager.GetPointer().IsDebugOptionEnabled(GameVersionManager.EDebugOptions.FREE_SHOP))
        {
            m_Button.controlIsEnabled = true;
        }
        else
        {
            if (GameSaveManager.GetPointer().GetIntToSave(GameSaveManager.ESavedIntsTypes.CrystalsAmount) >= m_Cost)
            {
                m_Button.controlIsEnabled = true;
            }
            else
            {
                m_Button.controlIsEnabled = false;
            }
        }	
	}

	public void OnClicked()
	{		
		//check if player has enought 
		int crystals_amount = GameSaveManager.GetPointer().GetIntToSave(GameSaveManager.ESavedIntsTypes.CrystalsAmount);
		int mana_amount = GameSaveManager.GetPointer().GetIntToSave(GameSaveManager.ESavedIntsTypes.ManaAmount);

        // The button is refreshed only on tab show and after purchases, so affordability is
        // checked again here.
        if (crystals_amount < m_Cost && !GameVersionManager.GetPointer().IsDebugOptionEnabled(GameVersionManager.EDebugOptions.FREE_SHOP))
        {
			return;
		}
		
		crystals_amount -= m_Cost;


        // Under FREE_SHOP the cost is subtracted and then added back, so crystals stay unchanged
        // while mana still grows.
        if (GameVersionManager.GetPointer().IsDebugOptionEnabled(GameVersionManager.EDebugOptions.FREE_SHOP))
        {
            //add cost again!
            crystals_amount += m_Cost;
        }


		AnalyticsManager.m_Singleton.LogEvent("Mana bought" ,new AnalyticsManager_event("Bought amount",m_AmountToBuy.ToString() ));
		
        mana_amount += m_AmountToBuy;
        // Example: 300 crystals and 50 mana, with cost 100 and amount 100, end as 200 crystals and
        // 150 mana.
        GameSaveManager.GetPointer().SetIntToSaveNoResave(GameSaveManager.ESavedIntsTypes.ManaAmount, mana_amount);
		GameSaveManager.GetPointer().SetIntToSave(GameSaveManager.ESavedIntsTypes.CrystalsAmount , crystals_amount);

		ShopWindow.m_Singleton.OnPurcheaseMade();
	}
}
