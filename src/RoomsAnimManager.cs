using UnityEngine;

// PLACEHOLDER with only what MomLevelInfoWindowLogic names (the room animations' issue owns this class):
// the room's played animation sequences are bits of a saved int
public class RoomsAnimManager : MonoBehaviour
{
	public static RoomsAnimManager m_Singleton = null;

	public GameSaveManager.ESavedIntsTypes m_PlayedAnimsSaveInt = GameSaveManager.ESavedIntsTypes.RoomAnims1;

	void Awake()
	{
		m_Singleton = this;
	}

	void OnDestroy()
	{
		if (m_Singleton == this)
			m_Singleton = null;
	}

	public void MarkSequenceAsUnplayed(int idx)
	{
		GameSaveManager save = GameSaveManager.GetPointer();
		save.SetIntToSave(m_PlayedAnimsSaveInt, save.GetIntToSave(m_PlayedAnimsSaveInt) & ~(1 << idx));
	}
}
