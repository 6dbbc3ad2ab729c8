using System.Globalization;
using UnityEngine;
using Xunit;
using M = BricksGameModeManager.EGameMode;

// the mode files read into the definitions the game modes start from
public class ModeLoaderTests : GameTest
{
	static BricksGameModeDefinition Load(TextAsset asset)
	{
		return new BricksGameModeLoader().GetGameModeDefinitionFromTextAsset(asset);
	}

	static T LoadMode<T>(string file) where T : BricksGameModeDefinition
	{
		return (T)Load((TextAsset)Resources.Load("Modes/" + file));
	}

	[Fact]
	public void ModeFiles_LoadIntoTheDefinitionsTheyDescribe()
	{
		var one = LoadMode<BricksGameModeDefinition_SOLVE_ONE_PUZZLE>("mode_one_puzzle");
		Assert.Equal(M.SOLVE_ONE_PUZZLE, one.m_GameMode);
		Assert.Equal("level_3x3_special", one.m_PuzzleLevelFile.name);
		Assert.Equal("", one.m_TutorialPrefabPath);
		Assert.Equal("level_2x2", LoadMode<BricksGameModeDefinition_SOLVE_ONE_PUZZLE>("mode_one_puzzle_2x2").m_PuzzleLevelFile.name);

		var timed = LoadMode<BricksGameModeDefinition_SOLVE_X_PUZZLES_IN_X_SECONDS>("mode_multiple_puzzles");
		Assert.Equal(M.SOLVE_X_PUZZLES_IN_X_SECONDS, timed.m_GameMode);
		Assert.Equal(60, timed.m_StartTimeToSolve);
		Assert.Equal(2, timed.m_Puzzles.Length);
		Assert.Equal("level_2x3", timed.m_Puzzles[0].m_PuzzleLevelFile.name);
		Assert.Equal(10, timed.m_Puzzles[0].m_ExtraTimeForSolvingThisPuzzle);
		Assert.Equal("level_3x3", timed.m_Puzzles[1].m_PuzzleLevelFile.name);

		var generated = LoadMode<BricksGameModeDefinition_SOLVE_X_PUZZLES_IN_X_SECONDS_RANDOM>("mode_multiple_puzzles_generated");
		Assert.Equal(M.SOLVE_X_PUZZLES_IN_X_SECONDS_RANDOM, generated.m_GameMode);
		Assert.Equal("params_3x3", generated.m_Puzzles[1].m_PuzzleLevelFile.name);
		Assert.Equal(2, generated.m_Puzzles[1].m_NumPuzzleRepetitions);

		var random = LoadMode<BricksGameModeDefinition_MULTIPLE_RANDOM_PUZZLES>("mode_multiple_random_puzzles");
		Assert.Equal(M.MULTIPLE_RANDOM_PUZZLES, random.m_GameMode);
		Assert.Equal(90, random.m_StartTimeToSolve);
		Assert.Equal(3, random.m_Puzzles[1].m_NumPuzzleRepetitions);
		Assert.Equal(2, random.m_Puzzles[1].m_ManaRewardForPuzzle);

		var challenge = LoadMode<BricksGameModeDefinition_CHALLENGE>("mode_challenge");
		Assert.Equal(M.CHALLENGE, challenge.m_GameMode);
		Assert.Equal("params_2x2", challenge.m_Puzzles[0].m_PuzzleLevelFile.name);
		Assert.Equal(-1, challenge.m_Puzzles[1].m_NumPuzzleRepetitions);

		var repeats = LoadMode<BricksGameModeDefinition_PURCHEASABLE_REPEATS>("mode_purcheasable_restarts");
		Assert.Equal(M.PURCHEASEABLE_REPEATS, repeats.m_GameMode);
		Assert.Equal(3, repeats.m_StartRepeats);
		Assert.Equal("level_3x3_b", repeats.m_Puzzles[0].m_PuzzleLevelFile.name);
		Assert.Equal(1, repeats.m_Puzzles[0].m_ExtraRepeatsForSolvingThisPuzzle);

		var star = LoadMode<BricksGameModeDefinition_CATCH_STAR>("mode_minigame_catch_star");
		Assert.Equal(M.MINIGAME_CATCH_STAR, star.m_GameMode);
		Assert.Equal(2, star.m_NumLanes);
		Assert.Equal(3, star.m_FurriesOnBoardNum);
		Assert.Equal(3f, star.m_StarSpeed);

		var hero = LoadMode<BricksGameModeDefinition_HERO>("mode_minigame_hero");
		Assert.Equal(M.MINIGAME_HERO, hero.m_GameMode);
		Assert.Equal(4f, hero.m_StarsIntervalBlue);
		Assert.Equal(2f, hero.m_StarsIntervalDecOverTimeBlue);

		var mach3 = LoadMode<BricksGameModeDefinition_MACH3>("mode_minigame_mach3");
		Assert.Equal(M.MINIGAME_MACH3, mach3.m_GameMode);
		Assert.Equal(60, mach3.m_StartTime);
		Assert.Equal(1, mach3.board_size_idx);
	}

	// a device whose culture writes decimals with a comma reads the files' dot decimals all the same
	[Fact]
	public void DotDecimals_ReadAlikeUnderACommaCulture()
	{
		CultureInfo culture = CultureInfo.CurrentCulture;
		CultureInfo.CurrentCulture = new CultureInfo("de-DE");
		try
		{
			string text = ((TextAsset)Resources.Load("Modes/mode_minigame_catch_star")).text.Replace("star_speed = 3;", "star_speed = 2.5;");
			Assert.Equal(2.5f, ((BricksGameModeDefinition_CATCH_STAR)Load(new TextAsset(text))).m_StarSpeed);
		}
		finally
		{
			CultureInfo.CurrentCulture = culture;
		}
	}

	[Fact]
	public void UnknownModeOrMissingLevelFile_GivesNoDefinition()
	{
		Assert.Null(Load(new TextAsset("mode = two_puzzles;\nlevel_file = levels/level_2x2;")));
		Assert.Null(Load(new TextAsset("mode = one_puzzle;\nlevel_file = levels/no_such_level;")));
	}
}
