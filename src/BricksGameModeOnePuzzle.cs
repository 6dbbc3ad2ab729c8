/// <summary>
/// Runs a single puzzle. On a generated level, both the start and the new-board button call the
/// manager's level generator with the level manager's generator parameters. Otherwise StartGame
/// stores the definition's level file, and once presentation ends the board is loaded with
/// BricksBoardLoader and the new-puzzle animation starts. The end of the finished-puzzle animation
/// calls Victory.
/// </summary>
public class BricksGameModeOnePuzzle : BricksGameModeBase
{
	public override void StartGeneratedGame()
	{
		BricksGameModeManager.m_Singleton.LevelGeneratorForward.GenerateLevel(TDLevelManager.m_Singleton.m_GeneratorParams);
	}

	public override void OnGenerateNewBoardClicked()
	{
		BricksGameModeManager.m_Singleton.LevelGeneratorForward.GenerateLevel(TDLevelManager.m_Singleton.m_GeneratorParams);
	}

	public override void StartGame(BricksGameModeDefinition def)
	{
		base.StartGame(def);

		BricksGameModeDefinition_SOLVE_ONE_PUZZLE modeDefExact = (BricksGameModeDefinition_SOLVE_ONE_PUZZLE)def;
		
		// Stored now but loaded only in OnPresentingLevelItemsFinished, after the presenter is
		// done.
		m_CurrLevelFile = modeDefExact.m_PuzzleLevelFile;
		
		BricksModePresenter.m_Singleton.PresentItems();
	}

	public override void OnPresentingLevelItemsFinished()
	{
		BricksBoardLoader boardLoader = new BricksBoardLoader();
		boardLoader.GenerateBoardFromTextAsset(m_CurrLevelFile);
		
		StartNewPuzzleAnim();
	}

	protected override void StartFinishedPuzzleAnim()
	{
		base.StartFinishedPuzzleAnim();
		
		BricksSuccessPopup.m_Singleton.ShowSolvedMessage();
	}
	
	public override void OnFinishedPuzzleAnimEnded()
	{
		base.OnFinishedPuzzleAnimEnded();
		
		TDLevelManager.m_Singleton.Victory();
	}
}
