/*
 * Ends a room. The action queues a cut scene for the next loading screen and marks the current
 * room as cleared. It then either returns to the main menu with the end-game popup or moves on to
 * the active room.
 */
using UnityEngine;

public class ASActionGoToNextRoom : ASActionBase 
{
	public int m_CurrRoomIdx;
	public bool m_ShowFinishGameInfo;
	public string m_CutScenePrefabPath = "CutScenes/PreRoom2CutScene";

	// methods
	
	//---------------------------------------------
	protected override void StartAction(float time_since_anim_start)
	{
		base.StartAction(time_since_anim_start);

		// These flags are set before any scene change, so the loading flow that follows can read
		// them.
		InformationExchanger.GetPointer().m_ShowStoryOnNextLoading = true;
		InformationExchanger.GetPointer().m_StoryAnimationPrefabPath = m_CutScenePrefabPath;

		// The room is marked cleared first, so GoToActiveRoomLevel sees the updated campaign
		// state.
		CampaignManager.GetPointer().SetRoomCleared(m_CurrRoomIdx);
		
		if (m_ShowFinishGameInfo)
		{
			InformationExchanger.GetPointer().m_ShowEndGamePopup = true;
			InformationExchanger.GetPointer().LoadNextSceneWithLoading("MainMenu");
		}
		else
			CampaignManager.GetPointer().GoToActiveRoomLevel(false);
		
		FinishAction(time_since_anim_start);
	}
}
