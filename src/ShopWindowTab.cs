/*
 * One shop tab, made of a toggle button, a panel and the buy controls inside it. ShowInstant and
 * HideInstant switch the toggle's state and height. ShowInstant brings in the panel only when
 * every control reports IsInitialized; otherwise it leaves the connecting text up. The shop's
 * show, hide and purchase hooks are relayed to each control.
 */
using UnityEngine;

public class ShopWindowTab : MonoBehaviour {



    public ShopWindow.ETabs m_TabType;

    public UIStateToggleBtn m_ToggleButton;

    public ShopWindowBuyControl[] m_BuyControls;

    public UIPanel m_Panel;

    const float c_InactiveToggleY = -0.2f;
	private float m_ActiveToggeY;

	private bool m_Started = false;

	/// <summary>
	/// The toggle's starting local y is kept as the active height, because HideInstant overwrites
	/// it with c_InactiveToggleY.
	/// </summary>
	void Awake()
	{
		m_ActiveToggeY = m_ToggleButton.transform.localPosition.y;
	}


	void Start()
	{
		if(m_Started)
			return;
		m_Started = true;

		// Gives each control its back-reference. ShowInstant and HideInstant call Start themselves
		// when they run first.
		for(int i = 0 ; i < m_BuyControls.Length ; i++)
		{
            m_BuyControls[i].SetTab(this);
		}
	}

    public void OnOnlinePurcheaseSuccessful(string product_id)
    {
        for (int i = 0; i < m_BuyControls.Length; i++)
            m_BuyControls[i].OnOnlinePurcheaseSuccessful(product_id);

    }

    public void OnPurcheaseMade()
	{
		for(int i = 0 ; i < m_BuyControls.Length ; i++)
			m_BuyControls[i].OnPurcheaseMade();
	}

	public void ShowInstant()
	{
		//early shows
		if(!m_Started)
			Start ();









		m_ToggleButton.SetToggleState("ON");
		
		Vector3 pos = m_ToggleButton.transform.localPosition;
		pos.y = m_ActiveToggeY;
		m_ToggleButton.transform.localPosition = pos;
		
		for(int i = 0 ; i < m_BuyControls.Length ; i++)
		{
			// A single uninitialized control ends the method, so no control gets OnTabShow and the
			// panel is not brought in. OnProductListAvailable calls ShowInstant again later.
			if(!m_BuyControls[i].IsInitialized())
			{
				//not initialized..

				string t = LocalizationSystem.m_Singleton.GetLocalizedString("Connecting_id");
				
				ShopWindow.m_Singleton.ShowErrorMessage(t , false);
				return;
			}
		}
		
		
		//all initialized -> show
		for(int i = 0 ; i < m_BuyControls.Length ; i++)
		{
			m_BuyControls[i].OnTabShow();
		}
		ShopWindow.m_Singleton.HideErrorMessage();
		m_Panel.BringIn();
		
		
		
	}
	public void HideInstant()
	{
		//early shows
		if(!m_Started)
			Start ();

		m_ToggleButton.SetToggleState("OFF");
		
		Vector3 pos = m_ToggleButton.transform.localPosition;
		pos.y = c_InactiveToggleY;
		m_ToggleButton.transform.localPosition = pos;
		
		m_Panel.Dismiss();
	}
	
	public void OnTabButtonClicked()
	{
		ShopWindow.m_Singleton.ChangeTab(m_TabType);
	}

    public void OnShopShow()
    {
        for (int i = 0; i < m_BuyControls.Length; i++)
        {
            m_BuyControls[i].OnShopShow();
        }
    }
    public void OnShopHide()
    {
        for (int i = 0; i < m_BuyControls.Length; i++)
        {
            m_BuyControls[i].OnShopHide();
        }
    }

}
