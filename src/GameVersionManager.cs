using UnityEngine;

public class GameVersionManager : MonoBehaviour
{
	public enum EGameVersions
	{
		GOOGLE_PLAY,
		AMAZON,
		IOS,
		PREMIUM_ANDROID,
		WT_ANDROID,
		WT_PC,
	}

	public enum EDebugOptions
	{
		ALLAVIO_IAPS,
		DIFFICULTY_SCALING_OFF,
		FREE_SHOP,
	}

	private static GameVersionManager m_Singleton = null;

	public EGameVersions m_CurrentGameVersion = EGameVersions.GOOGLE_PLAY;

	public static GameVersionManager GetPointer()
	{
		if (m_Singleton == null)
		{
			GameObject go = new GameObject("GameVersionManager");
			DontDestroyOnLoad(go);
			m_Singleton = (GameVersionManager)go.AddComponent(typeof(GameVersionManager));
		}
		return m_Singleton;
	}

	void OnDestroy()
	{
		if (m_Singleton == this)
			m_Singleton = null;
	}

	public EGameVersions GetGameVersion()
	{
		return m_CurrentGameVersion;
	}

	// a release build: no debug option is on
	public bool IsDebugOptionEnabled(EDebugOptions opt)
	{
		return false;
	}
}
