using UnityEngine;

public class FloorGridManager : MonoBehaviour
{
	// set while the level scene unloads, so objects skip their cleanup
	public static bool m_LevelClosing = false;

	void Awake()
	{
		m_LevelClosing = false;
	}
}
