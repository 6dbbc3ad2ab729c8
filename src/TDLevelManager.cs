using UnityEngine;

// the level scene's root: the board, the cannons, the game mode's start and the end of the level
public class TDLevelManager : MonoBehaviour
{
	public static TDLevelManager m_Singleton = null;

	public int m_LevelId;
	public bool m_GeneratorLevel = false;
	public bool m_GeneratorLevelDeveloper = false;
	public BricksLevelGenerator_params m_GeneratorParams = new BricksLevelGenerator_params();
	public Transform m_BoardCenterPosition;
	public BricksBoard m_BoardPrefab;
	public CannonsManager m_CannonsManagerPrefab;

	private BricksBoard m_Board;
	private CannonsManager m_CannonManager;
	private BricksTutorialBase m_SolutionShower;
	private int m_CurrBoardNumber = 0;
	private bool m_GameStarted = false;

	public BricksBoard Board
	{
		get { return m_Board; }
	}

	public CannonsManager CannonManager
	{
		get { return m_CannonManager; }
	}

	public BricksTutorialBase SolutionShower
	{
		get { return m_SolutionShower; }
	}

	public CampaignLvl Level
	{
		get { return CampaignManager.GetPointer().GetLevelWithId(m_LevelId); }
	}

	public int CurrBoardNumber
	{
		get { return m_CurrBoardNumber; }
	}

	void Awake()
	{
		m_Singleton = this;
	}

	void OnDestroy()
	{
		// the level's objects go with the scene: they skip their own cleanup
		FloorGridManager.m_LevelClosing = true;
		// a level left from its pause leaves the time running
		if (m_Paused)
			TimeManagerTD.GetPointer().ResumeGame();
		if (m_Singleton == this)
			m_Singleton = null;
	}

	// the game starts after the HUD objects' Start has hidden and prepared them
	void Update()
	{
		if (m_GameStarted)
			return;
		m_GameStarted = true;
		BricksGameModeManager.m_Singleton.StartGame();
	}

	public void InitializeNewBoard(int width, int height)
	{
		if (m_Board != null)
			Destroy(m_Board.gameObject);
		if (m_CannonManager != null)
			Destroy(m_CannonManager.gameObject);

		m_Board = (BricksBoard)Instantiate(m_BoardPrefab);
		m_Board.Initialize(width, height);

		m_CannonManager = (CannonsManager)Instantiate(m_CannonsManagerPrefab);
		m_CannonManager.Initialize();

		++m_CurrBoardNumber;
	}

	// the solution button's: from now on the level shows the next shot of the board's solution
	public SolutionShower m_SolutionShowerPrefab;

	public void TurnOnSolutionShower()
	{
		if (m_SolutionShower == null)
			m_SolutionShower = (SolutionShower)Instantiate(m_SolutionShowerPrefab);
	}

	public void Victory()
	{
		BricksTimer.m_Singleton.OnPreVictory();

		// the developer's generator has no level in the table: nothing to award
		if (m_GeneratorLevel)
			return;

		GrantAwardsAndSetLevelAsWon();

		GameSaveManager save = GameSaveManager.GetPointer();
		save.SetIntToSaveNoResave(GameSaveManager.ESavedIntsTypes.VictoriesInARow, save.GetIntToSave(GameSaveManager.ESavedIntsTypes.VictoriesInARow) + 1);
		save.SetIntToSaveNoResave(GameSaveManager.ESavedIntsTypes.DefeatsInARow, 0);
		save.Resave();

		HUDSettingsPanelLogic.m_Singleton.SetSkinAndShow(HUDSettingsPanelLogic.EShowReason.Victory);

		string param_name = "", param_value = "";
		BricksGameModeManager.m_Singleton.GameMode.GetVictoryAnalyticsString(ref param_name, ref param_value);
		LogAnaliticsForCurrLevel("Victory", param_name, param_value);
	}

	public void Defeat()
	{
		BricksTimer.m_Singleton.OnDefeat();
		// the level holds still behind the panel: nothing changes the award it shows
		PauseGame();

		if (m_CannonManager != null)
		{
			CannonBase[][] cannons = m_CannonManager.GetCannons();
			for (int i = 0; i < cannons.Length; i++)
				for (int j = 0; j < cannons[i].Length; j++)
					cannons[i][j].SetShootingEnabled(false);
		}

		GameSaveManager save = GameSaveManager.GetPointer();
		save.SetIntToSaveNoResave(GameSaveManager.ESavedIntsTypes.DefeatsInARow, save.GetIntToSave(GameSaveManager.ESavedIntsTypes.DefeatsInARow) + 1);
		save.SetIntToSaveNoResave(GameSaveManager.ESavedIntsTypes.VictoriesInARow, 0);
		save.Resave();

		HUDSettingsPanelLogic.m_Singleton.SetSkinAndShow(HUDSettingsPanelLogic.EShowReason.Defeat);

		string param_name = "", param_value = "";
		BricksGameModeManager.m_Singleton.GameMode.GetDefeatAnalyticsString(ref param_name, ref param_value);
		LogAnaliticsForCurrLevel("Defeat", param_name, param_value);
	}

	// the end of the level (HUDSettingsPanelLogic's): awards, pause, extra time, analytics
	private bool m_Paused = false;

	// the level table's award, or what the level earned: the mana counter's mana, the challenge's reward row
	public int GetEnergyAward(bool with_bonus)
	{
		int award = Level.m_EnergyAward;
		switch (BricksGameModeManager.m_Singleton.GameModeName)
		{
			case BricksGameModeManager.EGameMode.CHALLENGE:
				CampaignLvl.ChallengeReward reward = GetChallengeReward();
				award = reward != null ? reward.reward : 0;
				break;
			case BricksGameModeManager.EGameMode.MULTIPLE_RANDOM_PUZZLES:
			case BricksGameModeManager.EGameMode.MINIGAME_CATCH_STAR:
			case BricksGameModeManager.EGameMode.MINIGAME_HERO:
			case BricksGameModeManager.EGameMode.MINIGAME_MACH3:
				award = BricksManaCounter.m_Singleton.GetManaAmount();
				break;
		}
		if (with_bonus)
			award += Mathf.Max(GetBonusManaAward(), 0);
		return award;
	}

	// the game mode's bonus for how well the level went; below zero when the mode gives none
	public int GetBonusManaAward()
	{
		return BricksGameModeManager.m_Singleton.GameMode.GetPerformanceBonusForVictory(Level.m_EnergyAward);
	}

	public bool IsEnergyAwardCrystals()
	{
		if (BricksGameModeManager.m_Singleton.GameModeName == BricksGameModeManager.EGameMode.CHALLENGE)
		{
			CampaignLvl.ChallengeReward reward = GetChallengeReward();
			return reward != null && reward.is_reward_in_crystals;
		}
		return Level.m_IsEnergyAwardCrystals;
	}

	// the best row of the challenge's reward table that the solved puzzles reach
	private CampaignLvl.ChallengeReward GetChallengeReward()
	{
		int solved = BricksPuzzleCounter.m_Singleton.GetCurrentPuzzle();
		CampaignLvl.ChallengeReward best = null;
		foreach (CampaignLvl.ChallengeReward reward in Level.m_ChallengeRewards)
			if (solved >= reward.num_puzzles && (best == null || reward.num_puzzles > best.num_puzzles))
				best = reward;
		return best;
	}

	public void GrantAwardsForLevel()
	{
		GameSaveManager.ESavedIntsTypes resource = IsEnergyAwardCrystals() ? GameSaveManager.ESavedIntsTypes.CrystalsAmount : GameSaveManager.ESavedIntsTypes.ManaAmount;
		GameSaveManager save = GameSaveManager.GetPointer();
		save.SetIntToSave(resource, save.GetIntToSave(resource) + GetEnergyAward(true));
	}

	public void GrantAwardsAndSetLevelAsWon()
	{
		GrantAwardsForLevel();
		CampaignManager.GetPointer().SetIsWonForLevel(m_LevelId, true);
		GameSaveManager.GetPointer().Resave();
	}

	// bought time after a defeat: the level goes on
	public void Resurrect()
	{
		BricksTimer.m_Singleton.OnRessurect();
		ResumeGame();
		if (m_CannonManager != null)
		{
			CannonBase[][] cannons = m_CannonManager.GetCannons();
			for (int i = 0; i < cannons.Length; i++)
				for (int j = 0; j < cannons[i].Length; j++)
					cannons[i][j].SetShootingEnabled(true);
		}
		HUDSettingsPanelLogic.m_Singleton.OnHide();
		BricksGameModeManager.m_Singleton.GameMode.OnLevelRessurect();
	}

	public void StartMusic()
	{
		GameMusicManager.GetPointer().StartRoomMusic();
	}

	public void PauseGame()
	{
		if (m_Paused)
			return;
		m_Paused = true;
		TimeManagerTD.GetPointer().PauseGame();
		GameSoundManager.GetPointer().SetTimeScale(0f);
	}

	public void ResumeGame()
	{
		if (!m_Paused)
			return;
		m_Paused = false;
		TimeManagerTD.GetPointer().ResumeGame();
		GameSoundManager.GetPointer().SetTimeScale(1f);
	}

	public void LogAnaliticsForCurrLevel(string event_name, string param_name, string param_value)
	{
		AnalyticsManager_event level = new AnalyticsManager_event("Level id", m_LevelId.ToString());
		if (param_name == "")
			AnalyticsManager.m_Singleton.LogEvent(event_name, level);
		else
			AnalyticsManager.m_Singleton.LogEvent(event_name, level, new AnalyticsManager_event(param_name, param_value));
	}

	// how far the player got before leaving the level
	public void LogAnaliticsForRestartQuit(string action)
	{
		string param_name = "", param_value = "";
		BricksGameModeManager.m_Singleton.GameMode.GetDefeatAnalyticsString(ref param_name, ref param_value);
		LogAnaliticsForCurrLevel("Level " + action, param_name, param_value);
	}
}
