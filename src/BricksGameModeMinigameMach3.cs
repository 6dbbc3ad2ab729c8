/// <summary>
/// Runs the match-three minigame from its mode definition. StartGame enables the timer and mana
/// counter, hides the restart button and starts item presentation. Once presentation ends, the star
/// manager starts with the start time and the board size and money indices. The end of the
/// finished-puzzle animation brings victory and the end of time brings defeat, while a resurrected
/// level is passed on to the star manager.
/// </summary>
public class BricksGameModeMinigameMach3 : BricksGameModeBase
{
	private BricksGameModeDefinition_MACH3	m_ModeDefExact;
	
	public override void StartGeneratedGame()
	{
	}
	
	public override void OnGenerateNewBoardClicked()
	{
	}

	public override void StartGame(BricksGameModeDefinition def)
	{
		base.StartGame(def);

		// Kept because OnPresentingLevelItemsFinished reads it after presentation.
		m_ModeDefExact = (BricksGameModeDefinition_MACH3)def;
		
		BricksTimer.m_Singleton.EnableTimer(m_ModeDefExact.m_StartTime);
		
		BricksManaCounter.m_Singleton.EnableCounter();

		BricksModePresenter.m_Singleton.PresentItems();
		
		HUDButtonsManager.m_Singleton.HideRestartButton();
	}

	public override void OnPresentingLevelItemsFinished()
	{
		Mach3MinigameStarsManager.m_Singleton.StartGame(m_ModeDefExact.m_StartTime, m_ModeDefExact.board_size_idx, m_ModeDefExact.money_idx);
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
		Mach3MinigameStarsManager.m_Singleton.OnTimeBought();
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
