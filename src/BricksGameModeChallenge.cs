/*
 * Runs a fixed list of puzzles against a countdown and adds each solved puzzle's extra time to it.
 * StartGame sets the timer and counter and presents the mode's items. When presenting ends, and
 * again after each solved puzzle's animation, GenerateNextPuzzle adds the bonus, picks the next
 * entry by repetition count and loads it. Past the last entry it declares victory.
 */
using UnityEngine;

public class BricksGameModeChallenge : BricksGameModeBase {

	BricksGameModeDefinition_CHALLENGE m_ModeDefExact;
	/// <summary>
	/// Index into m_Puzzles and the repetitions of it already started; -1 means no puzzle has
	/// loaded yet.
	/// </summary>
	int m_CurrPuzzleIdx;
	int m_CurrPuzzleRepetitionIdx=-1;

	bool m_FirstPuzzleGenerated = false;

	public override void StartGame(BricksGameModeDefinition def) {
		base.StartGame(def);

		m_ModeDefExact = (BricksGameModeDefinition_CHALLENGE)def;

		BricksTimer.m_Singleton.EnableTimer(m_ModeDefExact.m_StartTimeToSolve);
		BricksPuzzleCounter.m_Singleton.EnableCounter(-1);

		BricksModePresenter.m_Singleton.PresentItems();
	}

	public override void OnPresentingLevelItemsFinished() {
		GenerateNextPuzzle();
	}

	protected override void StartFinishedPuzzleAnim() {
		
		base.StartFinishedPuzzleAnim();
		
		float time_to_add = m_ModeDefExact.m_Puzzles[m_CurrPuzzleIdx].m_ExtraTimeForSolvingThisPuzzle;
		DisplayWellDoneMessage(time_to_add);
	}

	public override void OnFinishedPuzzleAnimEnded() {
		
		base.OnFinishedPuzzleAnimEnded();
		
		GenerateNextPuzzle();
	}
	
	void GenerateNextPuzzle() {
		
		// The bonus belongs to the puzzle just solved, so it is added before the indexes advance
		// and skipped on the first call (index 0, repetition -1).
		if(m_CurrPuzzleIdx>0 || (m_CurrPuzzleIdx==0 && m_CurrPuzzleRepetitionIdx>-1)) {
		
			float time_to_add = m_ModeDefExact.m_Puzzles[m_CurrPuzzleIdx].m_ExtraTimeForSolvingThisPuzzle;
			if(time_to_add>0)
				BricksTimer.m_Singleton.IncreaseTime(time_to_add,false);
			
		}	
		
		int num_repetitions = m_ModeDefExact.m_Puzzles[m_CurrPuzzleIdx].m_NumPuzzleRepetitions;
		// Trace with [A x2, B x1]: the calls load A, A, B, and the fourth call passes the end and
		// calls Victory. A count of -1 keeps replaying the same entry.
		if(num_repetitions!=-1) {
			m_CurrPuzzleRepetitionIdx++;
			if(m_CurrPuzzleRepetitionIdx>=num_repetitions) {
				m_CurrPuzzleIdx++;
				m_CurrPuzzleRepetitionIdx = 0;
				if(m_CurrPuzzleIdx>=m_ModeDefExact.m_Puzzles.Length) {
					//victory
					TDLevelManager.m_Singleton.Victory();
					return;
				}
			}
		}
		else
			m_CurrPuzzleRepetitionIdx = 0;
		
		m_CurrLevelFile = m_ModeDefExact.m_Puzzles[m_CurrPuzzleIdx].m_PuzzleLevelFile;
		
		BricksParamsLoader l = new BricksParamsLoader();
		l.GenerateBoardFromTextAsset(m_CurrLevelFile);

		// The first puzzle leaves the counter display as it is; each later one advances it.
		if(m_FirstPuzzleGenerated==false)
			m_FirstPuzzleGenerated = true;
		else	
			BricksPuzzleCounter.m_Singleton.IncreaseCurrPuzzleDispl();
		
		StartNewPuzzleAnim();
	}
	
	
	
	void DisplayWellDoneMessage(float time_to_add) {
		
		// The bonus is truncated to whole seconds for the popup, and the counter is zero-based,
		// hence the +1.
		int time_to_add_i = (int)time_to_add;
		int curr_puzzle_num = BricksPuzzleCounter.m_Singleton.GetCurrentPuzzle()+1;
		
		BricksSuccessPopup.m_Singleton.ShowSolvedPuzzlesNumMessage(curr_puzzle_num,time_to_add_i);
	}
	
	public override void GetVictoryAnalyticsString(ref string val1, ref string val2) {
		val1 = "puzzles solved";
		val2 = BricksPuzzleCounter.m_Singleton.GetCurrentPuzzle().ToString();
	}
	public override void GetDefeatAnalyticsString(ref string val1, ref string val2) {
		val1 = "puzzles solved";
		val2 = BricksPuzzleCounter.m_Singleton.GetCurrentPuzzle().ToString();
	}
}
