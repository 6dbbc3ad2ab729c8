using UnityEngine;
using System.Collections.Generic;

// the room's scripted animations: entering the room starts each sequence of m_AnimsToStart whose condition holds
// and that is not marked as played; the played ones are bits (by index) of the room's saved int
public class RoomsAnimManager : MonoBehaviour
{
	public static RoomsAnimManager m_Singleton = null;

	public RoomsAnimManagerStartCondition[] m_AnimsToStart = new RoomsAnimManagerStartCondition[0];
	public GameSaveManager.ESavedIntsTypes m_PlayedAnimsSaveInt = GameSaveManager.ESavedIntsTypes.RoomAnims1;

	private List<ASAnimationSequence> m_StartedSequences = new List<ASAnimationSequence>();

	public int NumAnimsStartedThisVisit { get { return m_StartedSequences.Count; } }

	//---------------------------------------------
	void Awake()
	{
		m_Singleton = this;
	}
	//---------------------------------------------
	void OnDestroy()
	{
		if (m_Singleton == this)
			m_Singleton = null;
	}
	//---------------------------------------------
	void Start()
	{
		int played = GameSaveManager.GetPointer().GetIntToSave(m_PlayedAnimsSaveInt);
		for (int i = 0; i < m_AnimsToStart.Length; i++)
		{
			if ((played & (1 << i)) != 0 || !m_AnimsToStart[i].ShouldBeStarted())
				continue;

			m_AnimsToStart[i].m_Sequence.StartAnimations(null);
			m_StartedSequences.Add(m_AnimsToStart[i].m_Sequence);
		}
	}
	//---------------------------------------------
	public void MarkSequenceAsPlayed(ASAnimationSequence seq)
	{
		for (int i = 0; i < m_AnimsToStart.Length; i++)
			if (m_AnimsToStart[i].m_Sequence == seq)
			{
				GameSaveManager save = GameSaveManager.GetPointer();
				save.SetIntToSave(m_PlayedAnimsSaveInt, save.GetIntToSave(m_PlayedAnimsSaveInt) | (1 << i));
				return;
			}
	}
	//---------------------------------------------
	public void MarkSequenceAsUnplayed(int idx)
	{
		GameSaveManager save = GameSaveManager.GetPointer();
		save.SetIntToSave(m_PlayedAnimsSaveInt, save.GetIntToSave(m_PlayedAnimsSaveInt) & ~(1 << idx));
	}
	//---------------------------------------------
	public bool AreAnimsFinished()
	{
		for (int i = 0; i < m_StartedSequences.Count; i++)
			if (m_StartedSequences[i].IsPlayingAnims())
				return false;
		return true;
	}
}
