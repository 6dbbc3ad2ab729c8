/*
 * Runs a fixed list of puzzles where restarts, not time, are the player's budget. The restart
 * button starts with the definition's repeat count, and each solved puzzle can add more.
 * GenerateNextPuzzle runs after presentation and after each finished-puzzle animation, grants the
 * previous puzzle's restarts, then advances and calls Victory past the last entry. The victory
 * bonus scales with the share of restarts left.
 */
using UnityEngine;

public class BricksGameModePurcheasableRepeats : BricksGameModeBase
{
	/// <summary>
	/// -1 means nothing has been shown yet, so the first GenerateNextPuzzle grants no restarts and
	/// moves to index 0.
	/// </summary>
	private int 	m_CurrPuzzleIdx = -1;
	
	private BricksGameModeDefinition_PURCHEASABLE_REPEATS m_ModeDefExact;
	
	public override void StartGame(BricksGameModeDefinition def)
	{
		base.StartGame(def);
		
		m_ModeDefExact = (BricksGameModeDefinition_PURCHEASABLE_REPEATS)def;
		
		if(GetNumPuzzles() > 1)
		{
			BricksPuzzleCounter.m_Singleton.EnableCounter(GetNumPuzzles());
		}
		
		HUDRestartButton.m_Singleton.EnablePurcheasableRestartsMode(m_ModeDefExact.m_StartRepeats);
		
		///////////////////////////////////////
		// receiving time in this mode is disabled, thats why we initialize to max
		BricksTimer.m_Singleton.EnableTimer(1000.0f);
		BricksTimer.m_Singleton.ActiveteStopClockEffect();
		
		BricksModePresenter.m_Singleton.PresentItems();
	}
	
	public override void OnPresentingLevelItemsFinished()
	{
		GenerateNextPuzzle();
	}
	
	protected override void StartFinishedPuzzleAnim()
	{
		base.StartFinishedPuzzleAnim();
		
		// Still the index of the puzzle just solved, since GenerateNextPuzzle advances it only
		// after the animation.
		int extra_reps_to_add = m_ModeDefExact.m_Puzzles[m_CurrPuzzleIdx].m_ExtraRepeatsForSolvingThisPuzzle;
		
		DisplayWellDoneMessage(extra_reps_to_add);
	}
	
	public override void OnFinishedPuzzleAnimEnded()
	{
		base.OnFinishedPuzzleAnimEnded();
		
		GenerateNextPuzzle();
	}
	
	private void GenerateNextPuzzle()
	{
		// Skipped on the first call, when the index is still -1.
		if(m_CurrPuzzleIdx >= 0)
		{
			////////////////////////////////////////////////////
			// first increase extra passes
			
			int extra_reps_to_add	= m_ModeDefExact.m_Puzzles[m_CurrPuzzleIdx].m_ExtraRepeatsForSolvingThisPuzzle;
			
			if(extra_reps_to_add > 0)
			{
				HUDRestartButton.m_Singleton.AddRestarts(extra_reps_to_add);
			}
		}
		
		//////////////////////////////////////////////////////
		// now try to inc current puzzle		
		m_CurrPuzzleIdx++;
		
		if(m_CurrPuzzleIdx >= m_ModeDefExact.m_Puzzles.Length)
		{
			TDLevelManager.m_Singleton.Victory();
			return;
		}
			
		m_CurrLevelFile = m_ModeDefExact.m_Puzzles[m_CurrPuzzleIdx].m_PuzzleLevelFile;
		
		BricksBoardLoader board_loader = new BricksBoardLoader();
		board_loader.GenerateBoardFromTextAsset(m_CurrLevelFile);
		
		BricksPuzzleCounter.m_Singleton.IncreaseCurrPuzzleDispl();
		
		StartNewPuzzleAnim();
	}
	
	private int	GetNumPuzzles()
	{
		return (m_ModeDefExact.m_Puzzles.Length);
	}
	
	private void DisplayWellDoneMessage(int num_restarts_to_add)
	{
		//////////////////////////////////////////////////////
		// a new message appears on the success popup
		if(num_restarts_to_add == 0)
		{
			BricksSuccessPopup.m_Singleton.ShowSolvedMessage();
		}
		else
		{
			BricksSuccessPopup.m_Singleton.ShowSolvedWithExtraRestarts(num_restarts_to_add);
		}
	}
	
	public override void GetVictoryAnalyticsString(ref string val1, ref string val2)
	{
		val1 = "rpts left";
		val2 = HUDRestartButton.m_Singleton.NumRestartsLeft.ToString();
	}

	public override void GetDefeatAnalyticsString(ref string val1, ref string val2)
	{
		val1 = "puzzle idx";
		val2 = m_CurrPuzzleIdx.ToString();
	}
	
	public override int GetPerformanceBonusForVictory(int max_mana_reward)
	{
 		// Share of restarts left out of all restarts on the level; the float casts keep integer
 		// division from rounding it to 0.
 		float perc_left 	= ((float)HUDRestartButton.m_Singleton.NumRestartsLeft)/((float)HUDRestartButton.m_Singleton.TotalRestartsOnLevel);
		
		// Rounds up: 3 of 11 restarts left with a maximum of 50 gives 13.6, so 14 is returned.
		int mana_reward		= Mathf.CeilToInt(max_mana_reward*perc_left);
		
		return (mana_reward);
	}
}
