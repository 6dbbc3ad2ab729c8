using UnityEngine;

public class RoomManager : MonoBehaviour
{
	public static RoomManager m_Singleton = null;

	public bool m_IsLibrary = false;

	void Awake()
	{
		m_Singleton = this;
	}

	void OnDestroy()
	{
		if (m_Singleton == this)
			m_Singleton = null;
	}
}
