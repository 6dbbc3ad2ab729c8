using System.Collections.Generic;
using UnityEngine;

// the level table and the player's progress in it
public class CampaignManager : MonoBehaviour
{
	public const int c_LibraryRoomIdx = -1;

	private static CampaignManager m_Singleton = null;

	private static readonly string[] c_RoomScenes = { "Room1", "Room2" };

	private List<CampaignLvl> m_Levels = new List<CampaignLvl>();

	public static CampaignManager GetPointer()
	{
		if (m_Singleton == null)
		{
			GameObject go = new GameObject("CampaignManager");
			DontDestroyOnLoad(go);
			m_Singleton = (CampaignManager)go.AddComponent(typeof(CampaignManager));
			m_Singleton.CreateLevels();
			m_Singleton.LoadFromPlayerPrefs();
		}
		return m_Singleton;
	}

	void OnDestroy()
	{
		if (m_Singleton == this)
			m_Singleton = null;
	}

	private CampaignLvl AddLevel(int id, int room, string mode_file, int required_level, int mana_cost, int award, int rune)
	{
		CampaignLvl lvl = new CampaignLvl();
		lvl.m_LevelId = id;
		lvl.m_RoomIdx = room;
		lvl.m_GameModeFile = Resources.Load(mode_file) as TextAsset;
		lvl.m_RequiredLevelId = required_level;
		lvl.m_LevelManaCost = mana_cost;
		lvl.m_EnergyAward = award;
		lvl.m_RuneToWinIdx = rune;
		m_Levels.Add(lvl);
		return lvl;
	}

	private void CreateLevels()
	{
		AddLevel(900, 0, "Modes/mode_one_puzzle_2x2", 0, 0, 5, 0);
		AddLevel(901, 0, "Modes/mode_one_puzzle_2x2", 0, 0, 5, 0);
		AddLevel(1001, 0, "Modes/mode_one_puzzle", 0, 0, 10, 1);
		AddLevel(1002, 0, "Modes/mode_multiple_puzzles", 1001, 5, 15, 2);
		AddLevel(1003, 0, "Modes/mode_purcheasable_restarts", 1002, 5, 15, 3);
		AddLevel(1004, 0, "Modes/mode_multiple_puzzles_generated", 1003, 10, 20, 0);
		AddLevel(1005, 0, "Modes/mode_multiple_random_puzzles", 1001, 0, 0, 0);
		AddLevel(2001, 1, "Modes/mode_one_puzzle_2x2", 0, 10, 20, 0);
		AddLevel(2002, 1, "Modes/mode_one_puzzle", 2001, 10, 2, 0).m_IsEnergyAwardCrystals = true;

		CampaignLvl challenge = AddLevel(1006, c_LibraryRoomIdx, "Modes/mode_challenge", 0, 0, 0, 0);
		challenge.m_IsChallenge = true;
		challenge.m_ChallengeRewards = new CampaignLvl.ChallengeReward[] {
			new CampaignLvl.ChallengeReward { num_puzzles = 3, reward = 20 },
			new CampaignLvl.ChallengeReward { num_puzzles = 6, reward = 50 },
			new CampaignLvl.ChallengeReward { num_puzzles = 10, reward = 3, is_reward_in_crystals = true },
		};
		CampaignLvl catch_star = AddLevel(98001, c_LibraryRoomIdx, "Modes/mode_minigame_catch_star", 0, 0, 0, 0);
		catch_star.m_UnlockCost = 10;
		catch_star.m_IsUnlocked = false;
		CampaignLvl hero = AddLevel(98002, c_LibraryRoomIdx, "Modes/mode_minigame_hero", 0, 0, 0, 0);
		hero.m_UnlockCost = 100;
		hero.m_UnlockType = CampaignLvl.EUnlockType.UnlockForMana;
		hero.m_IsUnlocked = false;
		CampaignLvl mach3 = AddLevel(98003, c_LibraryRoomIdx, "Modes/mode_minigame_mach3", 0, 0, 0, 0);
		mach3.m_UnlockCost = 15;
		mach3.m_IsUnlocked = false;
	}

	public CampaignLvl GetLevelWithId(int id)
	{
		foreach (CampaignLvl lvl in m_Levels)
			if (lvl.m_LevelId == id)
				return lvl;
		Debug.LogError("No level with id " + id);
		return null;
	}

	public List<CampaignLvl> GetLevelsInRoom(int room_idx)
	{
		return m_Levels.FindAll(l => l.m_RoomIdx == room_idx);
	}

	public int GetActiveRoomIdx()
	{
		return GameSaveManager.GetPointer().GetIntToSave(GameSaveManager.ESavedIntsTypes.ActiveRoomIdx);
	}

	private string GetRoomSceneName(int room_idx)
	{
		return c_RoomScenes[Mathf.Clamp(room_idx, 0, c_RoomScenes.Length - 1)];
	}

	public void GoToActiveRoomLevel(bool show_room_name)
	{
		InformationExchanger.GetPointer().LoadNextSceneWithLoading(GetRoomSceneName(GetActiveRoomIdx()), show_room_name);
	}

	public void StartLevel(int level_id)
	{
		InformationExchanger.GetPointer().LoadNextSceneWithLoading("Level" + level_id);
	}

	public void SetIsWonForLevel(int level_id, bool won)
	{
		GetLevelWithId(level_id).m_IsWon = won;
	}

	public void SetRoomCleared(int room_idx)
	{
		if (room_idx + 1 > GetActiveRoomIdx())
			GameSaveManager.GetPointer().SetIntToSave(GameSaveManager.ESavedIntsTypes.ActiveRoomIdx, room_idx + 1);
	}

	public void LoadFromPlayerPrefs()
	{
		GameSaveManager save = GameSaveManager.GetPointer();
		foreach (CampaignLvl lvl in m_Levels)
		{
			lvl.m_IsWon = save.GetInt("lvl_won_" + lvl.m_LevelId, 0) == 1;
			lvl.m_IsUnlocked = save.GetInt("lvl_unlocked_" + lvl.m_LevelId, lvl.m_UnlockCost > 0 ? 0 : 1) == 1;
		}
	}

	public void SaveToPlayerPrefs()
	{
		GameSaveManager save = GameSaveManager.GetPointer();
		foreach (CampaignLvl lvl in m_Levels)
		{
			save.SetInt("lvl_won_" + lvl.m_LevelId, lvl.m_IsWon ? 1 : 0);
			save.SetInt("lvl_unlocked_" + lvl.m_LevelId, lvl.m_IsUnlocked ? 1 : 0);
		}
	}

	public void SaveDefaultToPlayerPrefs()
	{
		GameSaveManager save = GameSaveManager.GetPointer();
		foreach (CampaignLvl lvl in m_Levels)
		{
			save.SetInt("lvl_won_" + lvl.m_LevelId, 0);
			save.SetInt("lvl_unlocked_" + lvl.m_LevelId, lvl.m_UnlockCost > 0 ? 0 : 1);
		}
	}
}
