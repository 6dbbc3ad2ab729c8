// Stand-in for the app store plug-in: no store can be reached here, so every purchase is answered as not paid
// and no product list is ever reported, unless a test's own call says otherwise (SetProductList, SetPurchasesPaid).
using UnityEngine;

public interface GameStoreListner
{
	void PurchaseOrRestoreFailed(string error);
	void OnProductListAvailable();
	void OnPurcheaseSuccessfulInternal(string product_id);
}

public class GameStoreManager : MonoBehaviour
{
	static GameStoreManager m_Singleton;
	GameStoreListner m_Listner;
	string[] m_Products;
	bool m_PurchasesPaid;

	public static GameStoreManager GetPointer()
	{
		if (m_Singleton == null)
		{
			GameObject go = new GameObject("GameStoreManager");
			m_Singleton = go.AddComponent<GameStoreManager>();
			DontDestroyOnLoad(go);
		}
		return m_Singleton;
	}

	void OnDestroy()
	{
		if (m_Singleton == this)
			m_Singleton = null;
	}

	public void SetCurrentListner(GameStoreListner listner)
	{
		m_Listner = listner;
	}

	// the index of a product in the store's list, -1 while the list is not given
	public int GetProductIdx(string product_id)
	{
		return m_Products == null ? -1 : System.Array.IndexOf(m_Products, product_id);
	}

	public void PurchaseProduct(int product_id, int quantity)
	{
		if (m_Listner == null)
			return;
		if (m_PurchasesPaid && m_Products != null && product_id >= 0 && product_id < m_Products.Length)
			m_Listner.OnPurcheaseSuccessfulInternal(m_Products[product_id]);
		else
			m_Listner.PurchaseOrRestoreFailed("The store is not available");
	}

	// for a test only: the store gives its product list
	public void SetProductList(string[] product_ids)
	{
		m_Products = product_ids;
		if (m_Listner != null)
			m_Listner.OnProductListAvailable();
	}

	// for a test only: purchases are answered as paid
	public void SetPurchasesPaid(bool paid)
	{
		m_PurchasesPaid = paid;
	}
}
