// Stand-in for the app store plug-in: no store can be reached here, so every purchase is answered as not paid
// and no product list is ever reported, unless a test's own call says otherwise.
using UnityEngine;

public interface GameStoreListner
{
	void PurchaseOrRestoreFailed(string error);
	void OnProductListAvailable();
}

public class GameStoreManager : MonoBehaviour
{
	static GameStoreManager m_Singleton;
	GameStoreListner m_Listner;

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

	public void PurchaseProduct(int product_id, int quantity)
	{
		if (m_Listner != null)
			m_Listner.PurchaseOrRestoreFailed("The store is not available");
	}
}
