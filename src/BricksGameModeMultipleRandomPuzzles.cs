/*
 * Runs a sequence of puzzle entries, each shown a set number of times or, with a repetition count
 * of -1, repeated without end, with boards generated from parameter files through
 * BricksParamsLoader. GenerateNextPuzzle runs once after item presentation and again after each
 * finished-puzzle animation. It grants the previous puzzle's extra time and mana, advances the
 * repetition and entry indices, and calls Victory once every entry is used up.
 */
using UnityEngine;

public class BricksGameModeMultipleRandomPuzzles : BricksGameModeBase
{
	private int 	m_CurrPuzzleIdx;
	/// <summary>
	/// Index 0 with repetition -1 marks that nothing has been shown, so the first
	/// GenerateNextPuzzle grants no reward and lands on repetition 0 of entry 0.
	/// </summary>
	private int 	m_CurrPuzzleRepetitionIdx = -1;
	
	private	BricksGameModeDefinition_MULTIPLE_RANDOM_PUZZLES	m_ModeDefExact;
	
	public override void StartGame(BricksGameModeDefinition def)
	{
		base.StartGame(def);
		
		m_ModeDefExact = (BricksGameModeDefinition_MULTIPLE_RANDOM_PUZZLES)def;
		
		BricksTimer.m_Singleton.EnableTimer(m_ModeDefExact.m_StartTimeToSolve);
		
		// Only the first entry's mana reward decides whether the mana counter is shown.
		if(m_ModeDefExact.m_Puzzles[0].m_ManaRewardForPuzzle > 0)
		{
			BricksManaCounter.m_Singleton.EnableCounter();
		}
		
		// GetNumPuzzles gives -1 when any entry repeats without end, so no counter appears then,
		// nor for a total of one.
		if(GetNumPuzzles() > 1)
		{
			BricksPuzzleCounter.m_Singleton.EnableCounter(GetNumPuzzles());
		}
		
		BricksModePresenter.m_Singleton.PresentItems();
	}
	
	public override void OnPresentingLevelItemsFinished()
	{
		GenerateNextPuzzle();
	}
	
	protected override void StartFinishedPuzzleAnim()
	{
		base.StartFinishedPuzzleAnim();
			
		// The index still refers to the puzzle just solved, because GenerateNextPuzzle advances it
		// only after the animation.
		float extra_time_to_add	= m_ModeDefExact.m_Puzzles[m_CurrPuzzleIdx].m_ExtraTimeForSolvingThisPuzzle;
			
		int mana_to_add			= m_ModeDefExact.m_Puzzles[m_CurrPuzzleIdx].m_ManaRewardForPuzzle;
			
		DisplayWellDoneMessage(mana_to_add, extra_time_to_add);
	}
	
	public override void OnFinishedPuzzleAnimEnded()
	{
		base.OnFinishedPuzzleAnimEnded();
			
		GenerateNextPuzzle();
	}
	
	private void GenerateNextPuzzle()
	{
		// True on every call but the first, where index 0 with repetition -1 means no puzzle has
		// been solved yet.
		if(	m_CurrPuzzleIdx > 0 ||
			(m_CurrPuzzleIdx == 0 && m_CurrPuzzleRepetitionIdx > -1) )
		{
			//////////////////////////////////////////////////////
			// first inc remaining time for previous puzzle
			float extra_time_to_add	= m_ModeDefExact.m_Puzzles[m_CurrPuzzleIdx].m_ExtraTimeForSolvingThisPuzzle;
			
			if(extra_time_to_add > 0)
			{
				BricksTimer.m_Singleton.IncreaseTime(extra_time_to_add, false);
			}
			
			//////////////////////////////////////////////////////
			// increase mana gained
			int mana_to_add	= m_ModeDefExact.m_Puzzles[m_CurrPuzzleIdx].m_ManaRewardForPuzzle;
			
			BricksManaCounter.m_Singleton.AddMana(mana_to_add);
		}
		
		//////////////////////////////////////////////////////
		// now try to inc current puzzle
		if(m_ModeDefExact.m_Puzzles[m_CurrPuzzleIdx].m_NumPuzzleRepetitions != -1)
		{
			m_CurrPuzzleRepetitionIdx++;
			
			// Example: an entry with 3 repetitions is shown at repetitions 0, 1 and 2; the next
			// call reaches 3, moves to the next entry and resets to 0.
			if(m_CurrPuzzleRepetitionIdx >= m_ModeDefExact.m_Puzzles[m_CurrPuzzleIdx].m_NumPuzzleRepetitions)
			{
				m_CurrPuzzleIdx++;
				
				m_CurrPuzzleRepetitionIdx = 0;
			
				if(m_CurrPuzzleIdx >= m_ModeDefExact.m_Puzzles.Length)
				{
					TDLevelManager.m_Singleton.Victory();

					return;
				}
			}
		}
		else
		{
			// An entry with -1 repetitions never advances the index, so it repeats and later
			// entries are not reached.
			m_CurrPuzzleRepetitionIdx = 0;
		}
		
		m_CurrLevelFile = m_ModeDefExact.m_Puzzles[m_CurrPuzzleIdx].m_PuzzleLevelFile;

		BricksParamsLoader BoardGenParamsLoader = new BricksParamsLoader();
		BoardGenParamsLoader.GenerateBoardFromTextAsset(m_CurrLevelFile);
	
		BricksPuzzleCounter.m_Singleton.IncreaseCurrPuzzleDispl();
		
		StartNewPuzzleAnim();
	}
	
	private int	GetNumPuzzles()
	{
		int num_puzzles = 0;
		
		// Sums the repetitions: entries of 2 and 3 give 5, and any -1 entry makes the result -1.
		for(int i=0; i<m_ModeDefExact.m_Puzzles.Length; i++)
		{
			if(m_ModeDefExact.m_Puzzles[i].m_NumPuzzleRepetitions == -1)
			{
				return -1;
			}

			num_puzzles += m_ModeDefExact.m_Puzzles[i].m_NumPuzzleRepetitions;
		}
		
		return num_puzzles;
	}
	
	private void DisplayWellDoneMessage(int mana_to_add, float time_to_add)
	{
		// Truncates toward zero, so 2.9 seconds shows as 2 and less than one second counts as no
		// extra time.
		int int_time = (int)(time_to_add);
		
		//////////////////////////////////////////////////////
		// a new message appears on the success popup
		if(mana_to_add > 0)
		{
			BricksSuccessPopup.m_Singleton.ShowManaGainedMessage(mana_to_add, int_time);
		} 
		else
		{
			if(int_time == 0)
			{
				BricksSuccessPopup.m_Singleton.ShowSolvedMessage();
			}
			else
			{
				BricksSuccessPopup.m_Singleton.ShowSolvedWithExtraTime(int_time);
			}
		}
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
