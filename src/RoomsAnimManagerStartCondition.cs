using UnityEngine;

// a room's animation sequence and what must hold for it to start when the player enters the room
// (a level won, a minigame unlocked; 0: no such condition)
public class RoomsAnimManagerStartCondition : MonoBehaviour
{
	public ASAnimationSequence m_Sequence;
	public int m_LevelWonId = 0;
	public int m_LevelUnlockedId = 0;

	//---------------------------------------------
	public bool ShouldBeStarted()
	{
		CampaignManager campaign = CampaignManager.GetPointer();
		if (m_LevelWonId > 0 && !campaign.GetLevelWithId(m_LevelWonId).IsWon())
			return false;
		if (m_LevelUnlockedId > 0 && !campaign.GetLevelWithId(m_LevelUnlockedId).IsUnlocked())
			return false;
		return true;
	}
}
