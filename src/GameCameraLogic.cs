using UnityEngine;

// the gameplay camera, for the board's touches
public class GameCameraLogic : MonoBehaviour
{
	public static GameCameraLogic m_Singleton = null;

	private Camera m_Camera;

	void Awake()
	{
		m_Singleton = this;
		m_Camera = (Camera)GetComponent(typeof(Camera));
	}

	void OnDestroy()
	{
		if (m_Singleton == this)
			m_Singleton = null;
	}

	public Camera GetCamera()
	{
		return m_Camera;
	}
}
