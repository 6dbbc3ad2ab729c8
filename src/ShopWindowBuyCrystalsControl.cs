/*
 * Shop entry that sells a fixed amount of crystals through the platform store. Awake picks one set
 * of item ids according to a debug option. IsInitialized resolves the current platform's id to a
 * store product index, and OnClicked sends that index to ShopWindow. The store's success callback
 * comes back through the tab as OnOnlinePurcheaseSuccessful, which credits crystals only when the
 * product id matches. The FREE_SHOP debug option skips the store and credits the crystals at once.
 */
using System;
using UnityEngine;


/// <summary>
/// 
/// call OnShopPurcheaseSuccessful to artificialy "finish" buying
/// </summary>
public class ShopWindowBuyCrystalsControl : ShopWindowBuyControl {


    public string m_RecommentedPriceTier = string.Empty;

    public int m_AmountToBuy = 100;

    public SpriteText m_AmountToBuyText;
	public SpriteText m_CostText;

	public UIButton m_Button;

    
    //ids of iaps on google play and app store
    private string m_iOSItemID = "com.qualavo.furries.crystals1";
    private string m_GPlayItemID = "com.qualavo.furries.crystals1";
    private string m_AmazonItemID = "com.qualavo.furries.crystals1";
    private string m_WTAndroidItemID = "com.qualavo.furries.crystals1";
    private string m_WTPCItemID = "com.qualavo.furries.crystals1";
    public string m_iOSItemID_ALLAVIO = "com.qualavo.furries.crystals1";
    public string m_GPlayItemID_ALLAVIO = "com.qualavo.furries.crystals1";
    public string m_AmazonItemID_ALLAVIO = "com.qualavo.furries.crystals1";
    public string m_WTAndroidItemID_ALLAVIO = "com.qualavo.furries.crystals1";
    public string m_WTPCItemID_ALLAVIO = "com.qualavo.furries.crystals1";
    public string m_iOSItemID_Final = "com.qualavo.furries.crystals1";
    public string m_GPlayItemID_Final = "com.qualavo.furries.crystals1";
    public string m_AmazonItemID_Final = "com.qualavo.furries.crystals1";
    public string m_WTAndroidItemID_Final = "com.qualavo.furries.crystals1";
    public string m_WTPCItemID_Final = "com.qualavo.furries.crystals1";

	//is product initialized from internet (prices are loaded)
	private bool m_InitializedFromInternet = false;

    /// <summary>
    /// Index of the product in the store's list. It stays -1 until IsInitialized finds the id.
    /// </summary>
    private int m_ProductIdx = -1;

    public int m_Divider1 = 0;
    public int m_Divider2 = 0;

	public Transform m_PlaceWithVideoAds;
	public Transform m_PlaceWithoutVideoAds;

	/// <summary>
	/// Start may run early from OnTabShow or IsInitialized; this flag keeps it to a single run.
	/// </summary>
	private bool m_Started  = false;
	// Use this for initialization

	public override void Awake () 
	{
        // Copies one of the two public id sets into the private fields that
        // GetProductIdForCurrGameVersion reads, so the private initial values are replaced either
        // way.
        if (GameVersionManager.GetPointer().IsDebugOptionEnabled(GameVersionManager.EDebugOptions.ALLAVIO_IAPS))
        {
            m_iOSItemID = m_iOSItemID_ALLAVIO;
            m_GPlayItemID = m_GPlayItemID_ALLAVIO;
            m_AmazonItemID = m_AmazonItemID_ALLAVIO;
            m_WTAndroidItemID = m_WTAndroidItemID_ALLAVIO;
            m_WTPCItemID = m_WTPCItemID_ALLAVIO;
            
        }
        else
        {
            m_iOSItemID = m_iOSItemID_Final;
            m_GPlayItemID = m_GPlayItemID_Final;
            m_AmazonItemID = m_AmazonItemID_Final;
            m_WTAndroidItemID = m_WTAndroidItemID_Final;
            m_WTPCItemID = m_WTPCItemID_Final;
        }
	}
	public override void Start () 
	{
		if(m_Started)
			return;
		m_Started = true;
		base.Start();

		
		m_AmountToBuyText.Text = m_AmountToBuy.ToString();
 


        if (VideoAdsManager.GetPointer().AreAdsAvailableOnThisPlatform())
        {
            transform.position = m_PlaceWithVideoAds.transform.position;
        }
        else
        {
            transform.position = m_PlaceWithoutVideoAds.transform.position;
        }


        // On PREMIUM_ANDROID and WT_PC the control is not rendered. IsInitialized returns true for
        // these versions, so it does not hold the tab back.
        if (GameVersionManager.GetPointer().GetGameVersion() == GameVersionManager.EGameVersions.PREMIUM_ANDROID || GameVersionManager.GetPointer().GetGameVersion() == GameVersionManager.EGameVersions.WT_PC)
        {
            HUDButtonsManager.SetRendered(this.transform, false);
        }
	}

	public override void OnTabShow()
	{
		//early shows
		if(!m_Started)
			Start ();

	}

	public override void OnPurcheaseMade()
	{
		
	}

	public override bool IsInitialized()
	{
		//early shows
		if(!m_Started)
			Start ();

        // The checks run in this order: FREE_SHOP, then the two hidden versions, then the store
        // lookup. For example, on GOOGLE_PLAY before prices load, if GetProductIdx gives a value
        // below 0, this returns false and the tab shows the connecting message.
        if (GameVersionManager.GetPointer().IsDebugOptionEnabled(GameVersionManager.EDebugOptions.FREE_SHOP))
        {
            return true;
        }

        if (GameVersionManager.GetPointer().GetGameVersion() == GameVersionManager.EGameVersions.PREMIUM_ANDROID)
        {
            return true;
        }

        if (GameVersionManager.GetPointer().GetGameVersion() == GameVersionManager.EGameVersions.WT_PC)
        {
            return true;
        }
        if (!m_InitializedFromInternet)
        {
            // The lookup is cached once it succeeds; failed lookups are retried on every call.
            m_ProductIdx = GameStoreManager.GetPointer().GetProductIdx(GetProductIdForCurrGameVersion());
            m_InitializedFromInternet = m_ProductIdx >= 0;
        }
		return m_InitializedFromInternet;
	}
	public void OnClicked()
	{
		// With FREE_SHOP the crystals are credited locally and no store request is made.
		if(GameVersionManager.GetPointer().IsDebugOptionEnabled(GameVersionManager.EDebugOptions.FREE_SHOP))
		{
			//debug instant shop 
			OnShopPurcheaseSuccessful();
		}
		else 
		{
            ShopWindow.m_Singleton.PurcheaseProduct(m_ProductIdx);
		}
    }
	/// <summary>
	/// Every buy control in the tab receives each successful id, so this match keeps other crystal
	/// packs from being credited.
	/// </summary>
	public override void OnOnlinePurcheaseSuccessful(string product_id)
    {
        if (GetProductIdForCurrGameVersion().Equals(product_id))
        {
            OnShopPurcheaseSuccessful();
        }
    }

	private void OnShopPurcheaseSuccessful()
	{
        


		//update amount of crystals
        int crystals_amount = GameSaveManager.GetPointer().GetIntToSave(GameSaveManager.ESavedIntsTypes.CrystalsAmount);

		// Example: 250 crystals and an m_AmountToBuy of 100 give 350. The total is written with
		// the NoResave setter, and the purchase flag that follows uses SetIntToSave.
		crystals_amount += m_AmountToBuy;
		GameSaveManager.GetPointer().SetIntToSaveNoResave(GameSaveManager.ESavedIntsTypes.CrystalsAmount , crystals_amount);

        GameSaveManager.GetPointer().SetIntToSave(GameSaveManager.ESavedIntsTypes.SomethingFromStorePurcheased, 1);


        //update amount of crystals bought
        int bought_crystals = GameSaveManager.GetPointer().GetIntNoProfToSave(GameSaveManager.ESavedIntsTypesNoProf.Bought_Crystals_Num);
        // A separate running total of all crystals bought, kept through the NoProf save calls.
        bought_crystals += m_AmountToBuy;
        GameSaveManager.GetPointer().SetIntNoProfToSave(GameSaveManager.ESavedIntsTypesNoProf.Bought_Crystals_Num, bought_crystals);

		// The window is notified last, so its labels and every tab's controls read the updated
		// totals.
		ShopWindow.m_Singleton.OnPurcheaseMade();
		AnalyticsManager.m_Singleton.LogEvent("Rubies bought" ,new AnalyticsManager_event("Bought amount",m_AmountToBuy.ToString()));
	}
	private string GetProductIdForCurrGameVersion()
	{		
		if(GameVersionManager.GetPointer().m_CurrentGameVersion== GameVersionManager.EGameVersions.GOOGLE_PLAY)
		{
            return m_GPlayItemID;
		}
		if(GameVersionManager.GetPointer().m_CurrentGameVersion == GameVersionManager.EGameVersions.AMAZON)
		{
            return m_AmazonItemID;
		}
		if(GameVersionManager.GetPointer().m_CurrentGameVersion == GameVersionManager.EGameVersions.IOS)
		{
            return m_iOSItemID;
        }
        if (GameVersionManager.GetPointer().m_CurrentGameVersion == GameVersionManager.EGameVersions.WT_ANDROID)
        {
            return m_WTAndroidItemID;
        }
        if (GameVersionManager.GetPointer().m_CurrentGameVersion == GameVersionManager.EGameVersions.WT_PC)
        {
            return m_WTPCItemID;
        }


		// Unknown versions fall back to the iOS id after logging an error.
		Debug.LogError("Unknown game version");
        return m_iOSItemID;
	}
}
