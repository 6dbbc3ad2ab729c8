/*
 * Picks at random one won level among a set of huts, marks it as not won and saves. It points the
 * shared destroy, show, shake and hide actions at that hut's objects before running the animation.
 * The run is skipped, with the listener told it ended, on a visit where animations have already
 * started or when none of the huts' levels is won.
 */
using UnityEngine;
using System.Collections.Generic;

public class ASAnimationRestartLevel : ASAnimation 
{
	/// <summary>
	/// These four arrays are parallel: the same index selects a hut and its particles, its rune
	/// show animation and its rune transform.
	/// </summary>
	public MoMHut[] m_PossibleHutToBeRestarted;
	public ParticleSystem[] m_CorrespondingDestroyParticles;
	public RoomsAnimManagerStartCondition[] m_CorrespondingShowRuneAnims;
	public Transform[] m_CorrespondingShowRunes;

	public ASActionStartParticles m_StartDestroyParticlesAction;
	public ASActionShowMomButtonWithAnim m_ShowAction;
	public ASActionShakeObject m_ShakeAction;
	public ASActionShow m_HideRuneAction;

	//---------------------------------------------
	override public void OnAnimSequenceStart()
	{
		base.OnAnimSequenceStart();
	}
	//---------------------------------------------
	override public void StartAnimation(ASAnimation_listner listner)
	{
		// Ending at once through the listener lets a calling sequence move on to its next
		// animation.
		if (RoomsAnimManager.m_Singleton.NumAnimsStartedThisVisit > 0)
		{
			if (listner != null)
				listner.OnAnimEnded();
			return;
		}

		List<MoMHut> won_ones = GetWonHutsFromSet();
		if (won_ones.Count == 0)
		{
			if (listner != null)
				listner.OnAnimEnded();
			return;
		}

		// The int overload of Random.Range excludes its upper bound, so any of the won huts can be
		// chosen.
		MoMHut hut_to_restart = won_ones[Random.Range(0, won_ones.Count)];
		// The chosen hut comes from m_PossibleHutToBeRestarted, so the search below always finds
		// its index.
		int idx = 0;
		for (int i = 0; i < m_PossibleHutToBeRestarted.Length; i++)
			if (m_PossibleHutToBeRestarted[i] == hut_to_restart)
			{
				idx = i;
				break;
			}

		m_StartDestroyParticlesAction.m_ParticleSystem = m_CorrespondingDestroyParticles[idx];
		m_ShowAction.m_ButtonToShow = m_PossibleHutToBeRestarted[idx];
		m_ShakeAction.m_ObjectToShake = m_CorrespondingShowRunes[idx]; 
		m_HideRuneAction.m_ObjectToManipulate = m_CorrespondingShowRunes[idx]; 

		// The matching rune show animation is marked unplayed so it can run again.
		for (int i = 0; i < RoomsAnimManager.m_Singleton.m_AnimsToStart.Length; i++)
			if (RoomsAnimManager.m_Singleton.m_AnimsToStart[i] == m_CorrespondingShowRuneAnims[idx])
			{
				RoomsAnimManager.m_Singleton.MarkSequenceAsUnplayed(i);
				break;
			}

		// The level is marked not won and saved before the animation runs.
		CampaignManager.GetPointer().SetIsWonForLevel(m_PossibleHutToBeRestarted[idx].m_LevelId, false);
		GameSaveManager.GetPointer().Resave();

		base.StartAnimation(listner);
	}
	//---------------------------------------------
	List<MoMHut> GetWonHutsFromSet()
	{
		List<MoMHut> lst = new List<MoMHut>(2);

		for (int i = 0; i < m_PossibleHutToBeRestarted.Length; i++)
		{
			LevelInfo li = CampaignManager.GetPointer().GetLevelWithId(m_PossibleHutToBeRestarted[i].m_LevelId);
			// Each hut's level is looked up by its m_LevelId; only won ones are candidates.
			if (li.IsWon())
				lst.Add( m_PossibleHutToBeRestarted[i] );
		}

		return lst;
	}
}
