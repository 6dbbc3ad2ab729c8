/*
 * Plain data records describing each game mode: the base holds the mode kind and a tutorial prefab
 * path, and each subclass adds its own start values and per-puzzle list. They carry no behaviour
 * of their own. Mode classes cast the definition they receive to the matching subclass, as the
 * challenge mode does with the CHALLENGE type.
 */
using UnityEngine;

public class BricksGameModeDefinition {
	/// <summary>
	/// On restart, BricksGameModeBase reads this to choose between reloading the current level file
	/// and regenerating the board.
	/// </summary>
	public BricksGameModeManager.EGameMode m_GameMode;
	public string m_TutorialPrefabPath;
}


public class BricksGameModeDefinition_SOLVE_ONE_PUZZLE : BricksGameModeDefinition{
	public TextAsset m_PuzzleLevelFile;
}


public class BricksGameModeDefinition_SOLVE_X_PUZZLES_IN_X_SECONDS : BricksGameModeDefinition{
	public int m_StartTimeToSolve = 60;

	public class Puzzle {
		public int m_ExtraTimeForSolvingThisPuzzle;	
		public TextAsset m_PuzzleLevelFile;
	}
	public Puzzle[] m_Puzzles;
}



public class BricksGameModeDefinition_PURCHEASABLE_REPEATS : BricksGameModeDefinition{

	public class Puzzle {
		public int m_ExtraRepeatsForSolvingThisPuzzle;
		public TextAsset m_PuzzleLevelFile;
	}
	public int m_StartRepeats;
	
	public Puzzle[] m_Puzzles; 

}




public class BricksGameModeDefinition_MULTIPLE_RANDOM_PUZZLES : BricksGameModeDefinition{
	
	public int m_StartTimeToSolve = 60;
	
	public class Puzzle {
		public int m_ExtraTimeForSolvingThisPuzzle;
		public TextAsset m_PuzzleLevelFile;
		public int m_NumPuzzleRepetitions;
		public int m_ManaRewardForPuzzle;
	}
	public Puzzle[] m_Puzzles; 
	
}


public class BricksGameModeDefinition_SOLVE_X_PUZZLES_IN_X_SECONDS_RANDOM : BricksGameModeDefinition{
	
	public int m_StartTimeToSolve = 60;
	
	public class Puzzle {
		public int m_ExtraTimeForSolvingThisPuzzle;
		public TextAsset m_PuzzleLevelFile;
		public int m_NumPuzzleRepetitions;
	}
	public Puzzle[] m_Puzzles; 
	
	
}


public class BricksGameModeDefinition_CHALLENGE : BricksGameModeDefinition {
	
	/// <summary>
	/// Passed to BricksTimer.EnableTimer when a challenge starts.
	/// </summary>
	public int m_StartTimeToSolve = 60;
	
	public class Puzzle {
		/// <summary>
		/// Added to the timer after this puzzle is solved, only when above 0, and shown truncated
		/// in the success popup.
		/// </summary>
		public int m_ExtraTimeForSolvingThisPuzzle;
		public TextAsset m_PuzzleLevelFile;
		/// <summary>
		/// How many times this entry is played before the next; -1 replays it without ever
		/// advancing.
		/// </summary>
		public int m_NumPuzzleRepetitions;
	}
	public Puzzle[] m_Puzzles; 
	
}









//==============================================
//** HERO GAMEMODES
//==============================================

public class BricksGameModeDefinition_CATCH_STAR : BricksGameModeDefinition
{
	public int m_StartTime = 60;

	public int m_NumLanes = 1;
	public int m_FurriesOnBoardNum = 1;
	public int m_FurriesTypesNum = 1;
	public float m_StarsInterval = 1.0f;
	public float m_StarsIntervalDecOverTime = 0.5f;
	public int money_idx = 1;
	public float m_StarSpeed = 1.0f;
}





public class BricksGameModeDefinition_HERO : BricksGameModeDefinition
{
	public int m_StartTime = 60;
	
	public float m_StarsIntervalGreen = 1.0f;
	public float m_StarsIntervalDecOverTimeGreen = 0.5f;
	
	public float m_StarsIntervalRed = 1.0f;
	public float m_StarsIntervalDecOverTimeRed = 0.5f;
	
	public float m_StarsIntervalBlue = 1.0f;
	public float m_StarsIntervalDecOverTimeBlue = 0.5f;

	public int board_size_idx = 1;

	public int money_idx = 1;
}



public class BricksGameModeDefinition_MACH3 : BricksGameModeDefinition
{
	public int m_StartTime = 60;
	public int board_size_idx = 1;
	public int money_idx = 1;
}
