/*
 * Base for one purchasable entry in a shop tab. Every hook is an empty virtual, and IsInitialized
 * defaults to true, so a tab shows controls that need no store data straight away.
 */
using UnityEngine;

public class ShopWindowBuyControl : MonoBehaviour {

    protected ShopWindowTab m_Tab;


	// Use this for initialization
	public virtual void Awake () 
	{
	}
	public virtual void Start () 
	{
        
	}

	public void SetTab(ShopWindowTab tab)
    {
        m_Tab = tab;
    }

    public virtual void OnShopShow()
    {

    }
    public virtual void OnShopHide()
    {

    }

	public virtual void OnTabShow()
	{

    }

	public virtual void OnPurcheaseMade()
	{

	}

    public virtual void OnOnlinePurcheaseSuccessful(string product_id)
    { }

	public virtual bool IsInitialized()
	{
		return true;	
	}

	
}
