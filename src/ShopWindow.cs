/*
 * In-game shop window. ShowWindowWithTab pauses the game, refreshes the crystal and mana labels,
 * notifies every tab and brings in the requested one; Hide reverses this and tells the caller's
 * listener. As the current GameStoreListner, the window receives store results, forwards
 * successful product ids to the tabs and shows an error or success line. PurcheaseProduct opens
 * the message window and hands the product index to the store. OnPurcheaseMade is the shared
 * refresh after any balance change.
 */
using UnityEngine;

public class ShopWindow : MonoBehaviour , GameStoreListner {

	public enum ETabs
	{
		ManaTab,
		RubiesTab,
	}

    public static ShopWindow m_Singleton = null;
    void Awake()
    {
        m_Singleton = this;
    }


	public ShopWindowTab[] m_Tabs;
	private ShopWindowTab m_CurrentTab;

	public UIPanelBase m_Panel;


	public SpriteText m_CrystalsAmountText;
	public SpriteText m_ManaAmountText;

	public SpriteText m_ErrorMessage;
    public SpriteText m_InfoMessage;
	

	private ShopWindow_listner m_Listner;


	public ShopMessageWindow m_MessageWindow;

	public Transform m_ErrorMessagePosWithVideoAds;



	public Color m_SuccessPurcheaseColor = Color.green;
	private Color m_OrgErrorColor = Color.red;



	/// <summary>
	/// Keeps Start to a single run, whether Unity calls it or ShowWindowWithTab does before the
	/// object has started.
	/// </summary>
	private bool m_Started = false;

	void Start()
	{
		if (m_Started)
			return;
		m_Started = true;

		EZScreenPlacement placement = (EZScreenPlacement)GetComponentInChildren(typeof(EZScreenPlacement));
		placement.SetCamera(HUDCameraLogic.GetHUDCamera());
		
		//remember color of error label
		m_OrgErrorColor = m_ErrorMessage.Color;



		if(VideoAdsManager.GetPointer().AreAdsAvailableOnThisPlatform())
		{
			m_ErrorMessage.transform.position = m_ErrorMessagePosWithVideoAds.position;
		}


		// Store callbacks are routed to this window until OnDestroy clears the listener.
		GameStoreManager.GetPointer().SetCurrentListner(this);
	}

    void OnDestroy()
    {
        GameStoreManager.GetPointer().SetCurrentListner(null);
        m_Singleton = null;
    }

	public void ShowWindowWithTab(ETabs tab , ShopWindow_listner listner)
	{
		if(!m_Started)
			Start ();

		m_Listner = listner;
		
		UpdateCrystalsAndManaAmountTexts();

		for(int i = 0 ; i < m_Tabs.Length ; i++)
		{
			m_Tabs[i].OnShopShow();
		}
		// Tabs receive OnShopShow before ChangeTab, so their controls can reset per-visit state
		// (such as the video ad mark flag) before the visible tab runs OnTabShow.
		ChangeTab(tab);
		m_Panel.BringIn();
        TimeManagerTD.GetPointer().PauseGame();
    }
	public void ChangeTab(ETabs tab)
	{
		for(int i = 0 ; i < m_Tabs.Length ; i++)
		{
			// If several tabs match, the last one becomes m_CurrentTab. If none match, every tab
			// is hidden and m_CurrentTab keeps its previous value.
			if(m_Tabs[i].m_TabType == tab)
			{				
				m_Tabs[i].ShowInstant();	
				m_CurrentTab = m_Tabs[i];
			}
			else
			{
				m_Tabs[i].HideInstant();	
			}
		}

		AnalyticsManager.m_Singleton.LogEvent("Shop window displayed",new AnalyticsManager_event("Tab",tab.ToString() ));

	}







    void UpdateCrystalsAndManaAmountTexts()
	{
		m_CrystalsAmountText.Text = GameSaveManager.GetPointer().GetIntToSave(GameSaveManager.ESavedIntsTypes.CrystalsAmount).ToString();
		m_ManaAmountText.Text = GameSaveManager.GetPointer().GetIntToSave(GameSaveManager.ESavedIntsTypes.ManaAmount).ToString();	
	}

	public void Hide()
	{
		m_Panel.Dismiss();
		// The listener is null when the window was opened without one.
		if(m_Listner != null)
		{
			m_Listner.OnShopWindowClosed();
		}
        TimeManagerTD.GetPointer().ResumeGame();

        for (int i = 0; i < m_Tabs.Length; i++)
        {
            m_Tabs[i].OnShopHide();
        }
	}

    public void OnPurcheaseMade()
	{
		for(int i = 0 ; i < m_Tabs.Length ; i++)	
			m_Tabs[i].OnPurcheaseMade();

		UpdateCrystalsAndManaAmountTexts();

		if(MomManaCounter.m_Singleton != null)
			MomManaCounter.m_Singleton.OnShopPurcheaseMade();

		if(MomCrystalsCounter.m_Singleton != null)
			MomCrystalsCounter.m_Singleton.OnShopPurcheaseMade();
	}


	public void ShowErrorMessage( string text , bool is_error)
	{
		HideErrorMessage();
		
		// Errors use the error label reset to its original color, because a success message may
		// have recoloured it. Other texts go to the info label.
		if(is_error)
		{
			m_ErrorMessage.renderer.enabled = true;
			m_ErrorMessage.Text = text;
			m_ErrorMessage.Color = m_OrgErrorColor;
		}
		else
		{
            m_InfoMessage.renderer.enabled = true;
            m_InfoMessage.Text = text;
		}
	}
	void ShowPurcheseSuccessMessage()
	{
		string message = LocalizationSystem.m_Singleton.GetLocalizedString("purchease_successful_id");
		
		m_ErrorMessage.renderer.enabled = true;
		m_ErrorMessage.Text = message;
		m_ErrorMessage.Color = m_SuccessPurcheaseColor;
	}
	public void HideErrorMessage()
	{
		m_ErrorMessage.renderer.enabled = false;
        m_InfoMessage.renderer.enabled = false;
	}


	//----- GameStoreListner methods
	public void PurchaseOrRestoreFailed(string error)
	{
        Debug.LogError("Purchease failed: " + error);

        string message = error;
        // On GOOGLE_PLAY and AMAZON builds, the raw store error is replaced by a localized abort
        // text. Other versions show the error string itself.
        if (GameVersionManager.GetPointer().m_CurrentGameVersion == GameVersionManager.EGameVersions.GOOGLE_PLAY)
        {
            message = LocalizationSystem.m_Singleton.GetLocalizedString("purchease_aborted_id");
        }
        else if (GameVersionManager.GetPointer().m_CurrentGameVersion == GameVersionManager.EGameVersions.AMAZON)
        {
            message = LocalizationSystem.m_Singleton.GetLocalizedString("purchease_aborted_id");
        }

        ShowErrorMessage(message, true);

        m_MessageWindow.Hide();
	}
    public void OnPurcheaseSuccessfulInternal(string product_id)
    {
        for (int i = 0; i < m_Tabs.Length; i++)
            m_Tabs[i].OnOnlinePurcheaseSuccessful(product_id);

        ShowPurcheseSuccessMessage();


        m_MessageWindow.Hide();
    }



    public void OnProductListAvailable()
    {
        // Re-showing the current tab lets its controls pass IsInitialized now that products are
        // available, which clears the connecting message.
        if (m_CurrentTab != null)
        {
            m_CurrentTab.ShowInstant();
        }
    }

    public void PurcheaseProduct(int product_id)
    {
        Debug.Log("Purchease product");
        

        HideErrorMessage();

        m_MessageWindow.Show();

        GameStoreManager.GetPointer().PurchaseProduct(product_id , 1);
    }
}
