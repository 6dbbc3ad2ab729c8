using UnityEngine;

public class CampaignLvl : LevelInfo
{
	public enum EUnlockType
	{
		UnlockForCrystals,
		UnlockForMana,
	}

	[System.Serializable]
	public class ChallengeReward
	{
		public int num_puzzles;
		public int reward;
		public bool is_reward_in_crystals;
	}

	public int m_RoomIdx;
	public int m_RequiredLevelId;
	public TextAsset m_GameModeFile;
	public int m_LevelManaCost;
	public int m_EnergyAward;
	public bool m_IsEnergyAwardCrystals;
	public int m_UnlockCost;
	public EUnlockType m_UnlockType = EUnlockType.UnlockForCrystals;
	public bool m_IsUnlocked = true;
	public bool m_IsChallenge;
	public ChallengeReward[] m_ChallengeRewards = new ChallengeReward[0];

	// its room is reached and the level before it is won
	public bool CanBePlayed()
	{
		CampaignManager campaign = CampaignManager.GetPointer();
		if (m_RoomIdx > campaign.GetActiveRoomIdx())
			return false;
		return m_RequiredLevelId == 0 || campaign.GetLevelWithId(m_RequiredLevelId).IsWon();
	}

	public bool CanBeUnlocked()
	{
		return CanBePlayed();
	}

	public bool IsUnlocked()
	{
		return m_IsUnlocked;
	}

	public void SetIsUnlocked(bool unlocked)
	{
		m_IsUnlocked = unlocked;
	}
}
