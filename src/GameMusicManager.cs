using UnityEngine;

public class GameMusicManager : MonoBehaviour
{
	private static GameMusicManager m_Singleton = null;

	public AudioClip m_RoomMusic;
	private AudioSource m_Source;

	public static GameMusicManager GetPointer()
	{
		if (m_Singleton == null)
		{
			GameObject go = new GameObject("GameMusicManager");
			DontDestroyOnLoad(go);
			m_Singleton = (GameMusicManager)go.AddComponent(typeof(GameMusicManager));
			m_Singleton.m_Source = (AudioSource)go.AddComponent(typeof(AudioSource));
			m_Singleton.m_Source.loop = true;
		}
		return m_Singleton;
	}

	void OnDestroy()
	{
		if (m_Singleton == this)
			m_Singleton = null;
	}

	public void ReleaseMusicClip()
	{
		m_Source.Stop();
		m_Source.clip = null;
	}

	public void StartRoomMusic()
	{
		if (GameSaveManager.GetPointer().GetIntNoProfToSave(GameSaveManager.ESavedIntsTypesNoProf.Music_Off) == 1)
			return;
		if (m_RoomMusic == null)
			m_RoomMusic = AudioClip.Create("RoomMusic", 60f);
		m_Source.clip = m_RoomMusic;
		m_Source.Play();
	}
}
