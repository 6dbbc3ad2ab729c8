/// <summary>
/// Runs the hero minigame from its mode definition. StartGame enables the timer and mana counter,
/// hides the restart button and starts item presentation. When presentation ends, the star manager
/// starts with the start time, the red, green and blue star intervals with their decrease over
/// time, and the board size and money indices. The end of the finished-puzzle animation leads to
/// victory and the end of time to defeat. Resurrecting the level tells the star manager that time
/// was bought, and both analytics strings report the mana gained.
/// </summary>
public class BricksGameModeMinigameHero : BricksGameModeBase
{
	private BricksGameModeDefinition_HERO	m_ModeDefExact;
	
	public override void StartGeneratedGame()
	{
	}
	
	public override void OnGenerateNewBoardClicked()
	{
	}

	public override void StartGame(BricksGameModeDefinition def)
	{
		base.StartGame(def);

		// Kept because OnPresentingLevelItemsFinished reads the intervals after presentation ends.
		m_ModeDefExact = (BricksGameModeDefinition_HERO)def;
		
		BricksTimer.m_Singleton.EnableTimer(m_ModeDefExact.m_StartTime);
		
		BricksManaCounter.m_Singleton.EnableCounter();

		BricksModePresenter.m_Singleton.PresentItems();
		
		HUDButtonsManager.m_Singleton.HideRestartButton();
	}

	public override void OnPresentingLevelItemsFinished()
	{
		HeroMinigameStarsManager.m_Singleton.StartGame(m_ModeDefExact.m_StartTime, 
			                                           m_ModeDefExact.m_StarsIntervalRed, m_ModeDefExact.m_StarsIntervalDecOverTimeRed,
			                                           m_ModeDefExact.m_StarsIntervalGreen, m_ModeDefExact.m_StarsIntervalDecOverTimeGreen,
			                                           m_ModeDefExact.m_StarsIntervalBlue, m_ModeDefExact.m_StarsIntervalDecOverTimeBlue,
			                                           m_ModeDefExact.board_size_idx, m_ModeDefExact.money_idx	);
	}
		
	protected override void StartFinishedPuzzleAnim()
	{
	}
	
	public override void OnFinishedPuzzleAnimEnded()
	{
		base.OnFinishedPuzzleAnimEnded();
			
		TDLevelManager.m_Singleton.Victory();
	}
	
	public override void OnTimeEnded()
	{
		TDLevelManager.m_Singleton.Defeat();
	}

	public override void OnLevelRessurect()
	{
		HeroMinigameStarsManager.m_Singleton.OnTimeBought();
	}

	 public override void GetVictoryAnalyticsString(ref string val1, ref string val2)
	 {
		val1 = "mana gained";
		val2 = BricksManaCounter.m_Singleton.GetManaAmount().ToString();
	 }

	public override void GetDefeatAnalyticsString(ref string val1, ref string val2)
	 {
		val1 = "mana gained";
		val2 = BricksManaCounter.m_Singleton.GetManaAmount().ToString();
	 }
}
