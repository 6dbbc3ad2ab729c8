using UnityEngine;

// on the camera that renders the HUD
public class HUDCameraLogic : MonoBehaviour
{
	private static HUDCameraLogic m_Singleton = null;

	void Awake()
	{
		m_Singleton = this;
	}

	void OnDestroy()
	{
		if (m_Singleton == this)
			m_Singleton = null;
	}

	public static Camera GetHUDCamera()
	{
		if (m_Singleton == null)
			return null;
		return (Camera)m_Singleton.GetComponent(typeof(Camera));
	}
}
