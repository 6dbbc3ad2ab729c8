/*
 * Default game-mode reactions that subclasses override: restart clicks, puzzle success or failure,
 * timer expiry and the end of board animations. It handles them by driving the HUD button, timer,
 * board, undo and tutorial singletons. Starting either board animation freezes the timer and
 * disables the restart and solution buttons. OnNewPuzzleAnimFinished re-enables both buttons and
 * unfreezes the timer, while OnFinishedPuzzleAnimEnded only unfreezes it.
 */
using UnityEngine;

public class BricksGameModeBase {
	
	/// <summary>
	/// The level asset last loaded; subclasses set it, and restart reloads it in fixed-level modes.
	/// </summary>
	protected TextAsset m_CurrLevelFile;
	protected BricksGameModeDefinition m_ModeDefinition;
	
	public virtual void StartGeneratedGame() {
		
	}
	
	public virtual void StartGame(BricksGameModeDefinition def) {
		
		m_ModeDefinition = def;

		HUDButtonsManager.m_Singleton.SetRestartButtonEnabled(false);
		
	}

	public virtual void OnRecreateCurrBoardClicked() {
		
		// Non-generator levels outside the three listed modes reload m_CurrLevelFile; all others
		// ask LevelGeneratorForward to rebuild the board.
		if(
			TDLevelManager.m_Singleton.m_GeneratorLevel==false && 
			m_ModeDefinition.m_GameMode!=BricksGameModeManager.EGameMode.MULTIPLE_RANDOM_PUZZLES &&
			m_ModeDefinition.m_GameMode!=BricksGameModeManager.EGameMode.CHALLENGE &&
			m_ModeDefinition.m_GameMode!=BricksGameModeManager.EGameMode.SOLVE_X_PUZZLES_IN_X_SECONDS_RANDOM		
		) {
			BricksBoardLoader l = new BricksBoardLoader();
			l.GenerateBoardFromTextAsset(m_CurrLevelFile);
		}
		else {			
			BricksGameModeManager.m_Singleton.LevelGeneratorForward.RecreateBoard();			
		}
		
		// The rebuilt board is shown at once without the new-puzzle animation, then the solution,
		// undo and tutorial helpers are reset if present.
		TDLevelManager.m_Singleton.Board.SkipNewPuzzleAnimAndShow();
		
		if(TDLevelManager.m_Singleton.SolutionShower!=null) {
			TDLevelManager.m_Singleton.SolutionShower.OnPuzzleRestarted();
		}
		
		if(BricksUndoManager.m_Singleton!=null) {
			BricksUndoManager.m_Singleton.OnPuzzleRestarted();
		}
		
		if(BricksGameModeManager.m_Singleton.Tutorial) {
			 BricksGameModeManager.m_Singleton.Tutorial.OnPuzzleRestarted();
		}
	}
	
	protected virtual void StartFinishedPuzzleAnim() {
		
		HUDButtonsManager.m_Singleton.SetRestartButtonEnabled(false);
		HUDTimeSolutionPanel.m_Singleton.SetSolutionButtonEnabled(false);
		
		BricksTimer.m_Singleton.Freeze();
		
		TDLevelManager.m_Singleton.Board.StartFinishedPuzzleAnim();

		if(BricksUndoManager.m_Singleton!=null)
			BricksUndoManager.m_Singleton.OnPuzzleFinished();
	}
	
	public virtual void OnFinishedPuzzleAnimEnded() {
		BricksTimer.m_Singleton.Unfreeze();
	}
	
	protected void StartNewPuzzleAnim() {
		
		HUDButtonsManager.m_Singleton.SetRestartButtonEnabled(false);
		HUDTimeSolutionPanel.m_Singleton.SetSolutionButtonEnabled(false);
		
		BricksTimer.m_Singleton.Freeze();
		
		TDLevelManager.m_Singleton.Board.StartNewPuzzleAnim();
	}
	
	public virtual void OnPresentingLevelItemsFinished() {
		
	}
	
	public virtual void OnNewPuzzleAnimFinished() {
		
		HUDButtonsManager.m_Singleton.SetRestartButtonEnabled(true);
		HUDTimeSolutionPanel.m_Singleton.SetSolutionButtonEnabled(true);
		
		BricksTimer.m_Singleton.Unfreeze();
	}
	
	public virtual void OnGenerateNewBoardClicked() {
		
	}
	
	public virtual void OnPuzzleSuccess() {
		StartFinishedPuzzleAnim();
	}
	
	public virtual void OnPuzzleFailed() {
		// Failure does not end the level; it only points the player at the restart button.
		HUDButtonsManager.m_Singleton.ShowRestartPointer();
	}
	
	public virtual void OnTimeEnded() {
		TDLevelManager.m_Singleton.Defeat();
	}
	
	public virtual void OnLevelRessurect() {
		
	}
	
	
	
	
	
	public virtual void GetVictoryAnalyticsString(ref string val1, ref string val2) {
	
	}
	public virtual void GetDefeatAnalyticsString(ref string val1, ref string val2) {
	
	}
	
	/// <summary>
	/// Returns -1 unless a mode overrides it.
	/// </summary>
	public virtual int GetPerformanceBonusForVictory(int normal_mana_reward) {
		return -1;
	}
	
	
}
