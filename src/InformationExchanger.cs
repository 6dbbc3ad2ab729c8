using UnityEngine;

// carries data between scenes and loads them
public class InformationExchanger : MonoBehaviour
{
	private static InformationExchanger m_Singleton = null;

	public bool m_GameBeenInMenu = false;
	public bool m_ShopNextSceneMom = false;
	public bool m_ShowEndGamePopup = false;
	public bool m_ShowRoomNameOnNextOccasion = false;
	public bool m_ShowStoryOnNextLoading = false;
	public string m_StoryAnimationPrefabPath = "";

	public static InformationExchanger GetPointer()
	{
		if (m_Singleton == null)
		{
			GameObject go = new GameObject("InformationExchanger");
			DontDestroyOnLoad(go);
			m_Singleton = (InformationExchanger)go.AddComponent(typeof(InformationExchanger));
		}
		return m_Singleton;
	}

	void OnDestroy()
	{
		if (m_Singleton == this)
			m_Singleton = null;
	}

	public void LoadNextSceneWithLoading(string scene)
	{
		LoadNextSceneWithLoading(scene, false);
	}

	public void LoadNextSceneWithLoading(string scene, bool show_room_name)
	{
		if (show_room_name)
			m_ShowRoomNameOnNextOccasion = true;
		Application.LoadLevel(scene);
	}

	public void Log(string msg)
	{
		Debug.Log(msg);
	}
}
