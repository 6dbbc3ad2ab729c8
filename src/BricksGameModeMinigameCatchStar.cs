/// <summary>
/// Runs the catch-star minigame from its mode definition. StartGame enables the timer with the
/// start time, shows the mana counter, sets up the lanes, hides the restart button and starts item
/// presentation. When presentation finishes, the furry manager and star generator start with the
/// definition's counts and intervals. The end of the finished-puzzle animation leads to victory,
/// running out of time leads to defeat, and both analytics strings report the mana gained.
/// </summary>
public class BricksGameModeMinigameCatchStar : BricksGameModeBase
{
	private BricksGameModeDefinition_CATCH_STAR	m_ModeDefExact;
	
	public override void StartGeneratedGame()
	{
	}
	
	public override void OnGenerateNewBoardClicked()
	{
	}

	public override void StartGame(BricksGameModeDefinition def)
	{
		base.StartGame(def);

		// Kept in a field because OnPresentingLevelItemsFinished reads it after presentation ends.
		m_ModeDefExact = (BricksGameModeDefinition_CATCH_STAR)def;
		
		BricksTimer.m_Singleton.EnableTimer(m_ModeDefExact.m_StartTime);
		
		BricksManaCounter.m_Singleton.EnableCounter();
		
		CatchStarLaneManager.m_Singleton.Initialize(m_ModeDefExact.m_NumLanes);

		BricksModePresenter.m_Singleton.PresentItems();
		
		HUDButtonsManager.m_Singleton.HideRestartButton();
	}

	public override void OnPresentingLevelItemsFinished()
	{
		CatchStarFurryManager.m_Singleton.StartGame(m_ModeDefExact.m_FurriesOnBoardNum, m_ModeDefExact.m_FurriesTypesNum);

		CatchStarStarsGenerator.m_Singleton.StartGame(m_ModeDefExact.m_StarsInterval, m_ModeDefExact.m_StarsIntervalDecOverTime, m_ModeDefExact.money_idx,
		                                              m_ModeDefExact.m_StartTime, m_ModeDefExact.m_StarSpeed);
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
