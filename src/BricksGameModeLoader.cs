/*
 * Turns a game mode text asset into a BricksGameModeDefinition by reading a flat run of name =
 * value; entries in a fixed order. GetGameModeDefinitionFromTextAsset resets the shared cursor
 * (m_FileText and m_FileIdx), reads the mode entry and an optional tutorial entry, then hands off
 * to the Parse method for that mode, which reads the remaining entries. Every reader goes through
 * GetNodeVal, which moves the cursor only when the next entry's name matches, so entries must
 * appear in exactly the order the parser asks for them. Any entry that fails makes the parser log
 * an error and return null.
 */
using UnityEngine;
using System.Collections.Generic;

public class BricksGameModeLoader
{
    /// <summary>
    /// Trimmed text of the asset being parsed, read by all the entry readers and replaced on each
    /// call to GetGameModeDefinitionFromTextAsset, so one loader instance must not parse two assets
    /// at once.
    /// </summary>
    private string m_FileText;
    /// <summary>
    /// Cursor at the start of the next unread entry; only GetNodeVal moves it, on a name match, and
    /// the list parsers stop once it reaches the text length.
    /// </summary>
    private int m_FileIdx;

    /// <summary>
    /// Keys are compared with names that GetNodeVal has already lower-cased, so every key here must
    /// stay lower-case or it can never match.
    /// </summary>
    private string c_ModePrefix = "mode";

    // all the possible gamemodes
    private string c_ModeOnePuzzlePrefix = "one_puzzle";
    private string c_ModeMultiplePuzzlesPrefix = "multiple_puzzles";
    private string c_ModeMultipleRandomPuzzlesPrefix = "multiple_random_puzzles";
    /// <summary>
    /// This value selects SOLVE_X_PUZZLES_IN_X_SECONDS_RANDOM in GetNodeValAsMode, not
    /// MULTIPLE_RANDOM_PUZZLES.
    /// </summary>
    private string c_ModeMultiplePuzzlesGeneratedPrefix = "multiple_puzzles_generated";
    private string c_ModeMininigameCatchStarPrefix = "minigame_catch_star";
    private string c_ModeMininigameHeroPrefix = "minigame_hero";
    private string c_ModeMininigameMach3Prefix = "minigame_mach3";
    private string c_ChallengePrefix = "challenge";
    private string c_PurcheasableRestartsPrefix = "purcheasable_restarts";

    /// <summary>
    /// Key for a Resources path, read by GetNodeValAsLevelTextAsset; in the list modes it must open
    /// every puzzle block.
    /// </summary>
    private string c_LevelPathPrefix = "level_file";
    private string c_StartTimePrefix = "start_time";
    private string c_ExtraTimePrefix = "extra_time";
    private string c_StartRepeatsPrefix = "start_repeats";
    private string c_RepeatsPrefix = "extra_repeats";
    private string c_ManaRewardPrefix = "mana_reward";
    private string c_NumRepetitionsPrefix = "num_repetitions";

    /// <summary>
    /// Optional key, probed straight after the mode entry.
    /// </summary>
    private string c_TutorialPathPrefix = "tutorial";

    // catch-star
    private string c_LaneNumPrefix = "lanes_num";
    private string c_FurriesTypesNumPrefix = "furries_types_num";
    private string c_FurriesOnBoardNumPrefix = "furries_on_board_num";
    /// <summary>
    /// Names are compared whole after trimming, so star_interv never matches star_interv_g or the
    /// dec_over_time keys, even though they share a prefix.
    /// </summary>
    private string c_StarsInterv = "star_interv";
    private string c_StarsIntervDecOverTime = "star_interv_dec_over_time";
    private string c_MinigameMoneyIdx = "minigame_money_idx";
    private string c_BoardSizeIdx = "board_size_idx";
    private string c_StarSpeed = "star_speed";
    private string c_StarsIntervGreen = "star_interv_g";
    private string c_StarsIntervDecOverTimeGreen = "star_interv_dec_over_time_g";
    private string c_StarsIntervRed = "star_interv_r";
    private string c_StarsIntervDecOverTimeRed = "star_interv_dec_over_time_r";
    private string c_StarsIntervBlue = "star_interv_b";
    private string c_StarsIntervDecOverTimeBlue = "star_interv_dec_over_time_b";
    
    public BricksGameModeLoader()
    {
    }

    /// <summary>
    /// The asset must be non-null, since its text is read at once. Example: 'mode =
    /// one_puzzle;\nlevel_file = Levels/L1;' gives SOLVE_ONE_PUZZLE with the cursor at 18. The
    /// tutorial probe then sees the name level_file, returns false and leaves the cursor where it
    /// is, and ParseOnePuzzle loads levels/l1.
    /// </summary>
    public BricksGameModeDefinition GetGameModeDefinitionFromTextAsset(TextAsset asset)
    {
        // Trimming the end lets the list parsers' loops stop exactly after the final ';'. Trailing
        // whitespace would otherwise be taken as one more entry and fail.
        m_FileText = asset.text.Trim();
        m_FileIdx = 0;

        BricksGameModeManager.EGameMode mode = BricksGameModeManager.EGameMode.SOLVE_ONE_PUZZLE;
        // The mode entry must be the first entry in the file; an unrecognised mode value also
        // fails here.
        if (!GetNodeValAsMode(c_ModePrefix, ref mode))
        {
            Debug.LogError("Could not load game modes name");
            return null;
        }

        string tutorial_path = string.Empty;
        // A false result leaves tutorial_path empty and the cursor unmoved, so a file without a
        // tutorial entry still parses.
        GetNodeVal(c_TutorialPathPrefix, ref tutorial_path);

        BricksGameModeDefinition new_definition = null;
        if (mode == BricksGameModeManager.EGameMode.SOLVE_ONE_PUZZLE)
        {
            new_definition = ParseOnePuzzle();
        }
        else if (mode == BricksGameModeManager.EGameMode.SOLVE_X_PUZZLES_IN_X_SECONDS)
        {
            new_definition = ParseXPuzzles();
        }
        else if (mode == BricksGameModeManager.EGameMode.MULTIPLE_RANDOM_PUZZLES)
        {
            new_definition = ParseRandomPuzzles();
        }
        else if (mode == BricksGameModeManager.EGameMode.MINIGAME_CATCH_STAR)
        {
            new_definition = ParseCatchStar();
        }
        else if (mode == BricksGameModeManager.EGameMode.MINIGAME_HERO)
        {
            new_definition = ParseHero();
        }
        else if (mode == BricksGameModeManager.EGameMode.MINIGAME_MACH3)
        {
            new_definition = ParseMach3();
        }
        else if (mode == BricksGameModeManager.EGameMode.CHALLENGE)
        {
            new_definition = ParseChallenge();
        }
        else if (mode == BricksGameModeManager.EGameMode.SOLVE_X_PUZZLES_IN_X_SECONDS_RANDOM)
        {
            new_definition = ParseXPuzzlesRandom();
        }
        else if (mode == BricksGameModeManager.EGameMode.PURCHEASEABLE_REPEATS)
        {
            new_definition = ParsePurcheasableRepeats();
        }
        else
        {
            // Reached for an EGameMode value that has no branch above.
            Debug.LogError("No parser for given game mode implemented");
            return null;
        }

        // Each parser logs its own error before returning null; in that case the tutorial path is
        // dropped and null goes back to the caller.
        if (new_definition != null)
            new_definition.m_TutorialPrefabPath = tutorial_path;

        return new_definition;
    }

    /// <summary>
    /// Expects start_time, minigame_money_idx and board_size_idx in that order; any text after them
    /// is not read or checked.
    /// </summary>
    private BricksGameModeDefinition ParseMach3()
    {
        BricksGameModeDefinition_MACH3 game_mode = new BricksGameModeDefinition_MACH3();
        game_mode.m_GameMode = BricksGameModeManager.EGameMode.MINIGAME_MACH3;

        // start time
        if (!GetNodeValAsInt(c_StartTimePrefix, ref game_mode.m_StartTime))
        {
            Debug.LogError("Could not parse/load level file ");
            return null;
        }
        if (!GetNodeValAsInt(c_MinigameMoneyIdx, ref game_mode.money_idx))
        {
            Debug.LogError("Could not parse/load level file ");
            return null;
        }
        if (!GetNodeValAsInt(c_BoardSizeIdx, ref game_mode.board_size_idx))
        {
            Debug.LogError("Could not parse/load level file ");
            return null;
        }
        

        return game_mode;
    }

    /// <summary>
    /// Reads, in order: start_time; star_interv_r and its dec_over_time_r; the same pair for g and
    /// then b; minigame_money_idx; board_size_idx. All three interval pairs are floats and the rest
    /// are ints.
    /// </summary>
    private BricksGameModeDefinition ParseHero()
    {
        BricksGameModeDefinition_HERO game_mode = new BricksGameModeDefinition_HERO();
        game_mode.m_GameMode = BricksGameModeManager.EGameMode.MINIGAME_HERO;

        // start time
        if (!GetNodeValAsInt(c_StartTimePrefix, ref game_mode.m_StartTime))
        {
            Debug.LogError("Could not parse/load level file ");
            return null;
        }

        if (!GetNodeValAsFloat(c_StarsIntervRed, ref game_mode.m_StarsIntervalRed))
        {
            Debug.LogError("Could not parse/load level file ");
            return null;
        }

        if (!GetNodeValAsFloat(c_StarsIntervDecOverTimeRed, ref game_mode.m_StarsIntervalDecOverTimeRed))
        {
            Debug.LogError("Could not parse/load level file ");
            return null;
        }

        if (!GetNodeValAsFloat(c_StarsIntervGreen, ref game_mode.m_StarsIntervalGreen))
        {
            Debug.LogError("Could not parse/load level file ");
            return null;
        }

        if (!GetNodeValAsFloat(c_StarsIntervDecOverTimeGreen, ref game_mode.m_StarsIntervalDecOverTimeGreen))
        {
            Debug.LogError("Could not parse/load level file ");
            return null;
        }

        if (!GetNodeValAsFloat(c_StarsIntervBlue, ref game_mode.m_StarsIntervalBlue))
        {
            Debug.LogError("Could not parse/load level file ");
            return null;
        }

        if (!GetNodeValAsFloat(c_StarsIntervDecOverTimeBlue, ref game_mode.m_StarsIntervalDecOverTimeBlue))
        {
            Debug.LogError("Could not parse/load level file ");
            return null;
        }

        if (!GetNodeValAsInt(c_MinigameMoneyIdx, ref game_mode.money_idx))
        {
            Debug.LogError("Could not parse/load level file ");
            return null;
        }
        if (!GetNodeValAsInt(c_BoardSizeIdx, ref game_mode.board_size_idx))
        {
            Debug.LogError("Could not parse/load level file ");
            return null;
        }

        return game_mode;
    }

    /// <summary>
    /// Reads, in order: start_time, lanes_num, furries_types_num, furries_on_board_num (ints),
    /// star_interv and star_interv_dec_over_time (floats), minigame_money_idx (int) and star_speed
    /// (float).
    /// </summary>
    private BricksGameModeDefinition ParseCatchStar()
    {
        BricksGameModeDefinition_CATCH_STAR game_mode = new BricksGameModeDefinition_CATCH_STAR();
        game_mode.m_GameMode = BricksGameModeManager.EGameMode.MINIGAME_CATCH_STAR;

        // start time
        if (!GetNodeValAsInt(c_StartTimePrefix, ref game_mode.m_StartTime))
        {
            Debug.LogError("Could not parse/load level file ");
            return null;
        }

        // lanes num
        if (!GetNodeValAsInt(c_LaneNumPrefix, ref game_mode.m_NumLanes))
        {
            Debug.LogError("Could not parse/load level file ");
            return null;
        }

        if (!GetNodeValAsInt(c_FurriesTypesNumPrefix, ref game_mode.m_FurriesTypesNum))
        {
            Debug.LogError("Could not parse/load level file ");
            return null;
        }

        if (!GetNodeValAsInt(c_FurriesOnBoardNumPrefix, ref game_mode.m_FurriesOnBoardNum))
        {
            Debug.LogError("Could not parse/load level file ");
            return null;
        }

        if (!GetNodeValAsFloat(c_StarsInterv, ref game_mode.m_StarsInterval))
        {
            Debug.LogError("Could not parse/load level file ");
            return null;
        }

        if (!GetNodeValAsFloat(c_StarsIntervDecOverTime, ref game_mode.m_StarsIntervalDecOverTime))
        {
            Debug.LogError("Could not parse/load level file ");
            return null;
        }

        if (!GetNodeValAsInt(c_MinigameMoneyIdx, ref game_mode.money_idx))
        {
            Debug.LogError("Could not parse/load level file ");
            return null;
        }

        if (!GetNodeValAsFloat(c_StarSpeed, ref game_mode.m_StarSpeed))
        {
            Debug.LogError("Could not parse/load level file ");
            return null;
        }

        return game_mode;
    }

    /// <summary>
    /// Needs only a level_file entry, and succeeds only if that resource loads as a TextAsset.
    /// </summary>
    private BricksGameModeDefinition ParseOnePuzzle()
    {
        BricksGameModeDefinition_SOLVE_ONE_PUZZLE game_mode = new BricksGameModeDefinition_SOLVE_ONE_PUZZLE();
        game_mode.m_GameMode = BricksGameModeManager.EGameMode.SOLVE_ONE_PUZZLE;

        // need only one puzzle file

        if (!GetNodeValAsLevelTextAsset(ref game_mode.m_PuzzleLevelFile))
        {
            Debug.LogError("Could not parse/load level file ");
            return null;
        }

        return game_mode;
    }

    /// <summary>
    /// After start_time, repeats blocks of level_file, extra_time and num_repetitions until the
    /// cursor reaches the end. A file ending right after start_time gives an empty m_Puzzles array,
    /// and one incomplete or unloadable block discards the whole mode.
    /// </summary>
    private BricksGameModeDefinition ParseChallenge()
    {
        BricksGameModeDefinition_CHALLENGE game_mode = new BricksGameModeDefinition_CHALLENGE();
        game_mode.m_GameMode = BricksGameModeManager.EGameMode.CHALLENGE;
        // 5 is only the starting capacity; the list grows as blocks are added.
        List<BricksGameModeDefinition_CHALLENGE.Puzzle> new_puzzles = new List<BricksGameModeDefinition_CHALLENGE.Puzzle>(5);

        if (!GetNodeValAsInt(c_StartTimePrefix, ref game_mode.m_StartTimeToSolve))
        {
            Debug.LogError("Could not parse/load level file ");
            return null;
        }

        // Ends when the last block's closing ';' is the final character of the trimmed text;
        // anything after it is read as a new block and fails.
        while (m_FileIdx < m_FileText.Length)
        {
            BricksGameModeDefinition_CHALLENGE.Puzzle puzzle_to_add = new BricksGameModeDefinition_CHALLENGE.Puzzle();

            // level file
            if (!GetNodeValAsLevelTextAsset(ref puzzle_to_add.m_PuzzleLevelFile))
            {
                Debug.LogError("Could not parse/load level file ");
                return null;
            }

            // extra time
            if (!GetNodeValAsInt(c_ExtraTimePrefix, ref puzzle_to_add.m_ExtraTimeForSolvingThisPuzzle))
            {
                Debug.LogError("Could not parse/load level file ");
                return null;
            }

            if (!GetNodeValAsInt(c_NumRepetitionsPrefix, ref puzzle_to_add.m_NumPuzzleRepetitions))
            {
                Debug.LogError("Could not parse/load level file ");
                return null;
            }

            new_puzzles.Add(puzzle_to_add);
        }

        // copy all the puzzles
        game_mode.m_Puzzles = new BricksGameModeDefinition_CHALLENGE.Puzzle[new_puzzles.Count];

        // Copies the collected blocks into the definition's fixed-size array in file order.
        for (int i = 0; i < game_mode.m_Puzzles.Length; ++i)
        {
            game_mode.m_Puzzles[i] = new_puzzles[i];
        }

        return game_mode;
    }

    /// <summary>
    /// Same layout as the challenge mode: start_time, then repeated blocks of level_file,
    /// extra_time and num_repetitions.
    /// </summary>
    private BricksGameModeDefinition ParseXPuzzlesRandom()
    {
        BricksGameModeDefinition_SOLVE_X_PUZZLES_IN_X_SECONDS_RANDOM game_mode =
            new BricksGameModeDefinition_SOLVE_X_PUZZLES_IN_X_SECONDS_RANDOM();

        game_mode.m_GameMode = BricksGameModeManager.EGameMode.SOLVE_X_PUZZLES_IN_X_SECONDS_RANDOM;

        List<BricksGameModeDefinition_SOLVE_X_PUZZLES_IN_X_SECONDS_RANDOM.Puzzle> new_puzzles =
            new List<BricksGameModeDefinition_SOLVE_X_PUZZLES_IN_X_SECONDS_RANDOM.Puzzle>(5);

        // start time
        if (!GetNodeValAsInt(c_StartTimePrefix, ref game_mode.m_StartTimeToSolve))
        {
            Debug.LogError("Could not parse/load level file ");
            return null;
        }

        while (m_FileIdx < m_FileText.Length)
        {
            BricksGameModeDefinition_SOLVE_X_PUZZLES_IN_X_SECONDS_RANDOM.Puzzle puzzle_to_add =
                new BricksGameModeDefinition_SOLVE_X_PUZZLES_IN_X_SECONDS_RANDOM.Puzzle();

            // level file
            if (!GetNodeValAsLevelTextAsset(ref puzzle_to_add.m_PuzzleLevelFile))
            {
                Debug.LogError("Could not parse/load level file ");
                return null;
            }

            // extra time
            if (!GetNodeValAsInt(c_ExtraTimePrefix, ref puzzle_to_add.m_ExtraTimeForSolvingThisPuzzle))
            {
                Debug.LogError("Could not parse/load level file ");
                return null;
            }

            if (!GetNodeValAsInt(c_NumRepetitionsPrefix, ref puzzle_to_add.m_NumPuzzleRepetitions))
            {
                Debug.LogError("Could not parse/load level file ");
                return null;
            }

            new_puzzles.Add(puzzle_to_add);
        }

        // copy all the puzzles
        game_mode.m_Puzzles = new BricksGameModeDefinition_SOLVE_X_PUZZLES_IN_X_SECONDS_RANDOM.Puzzle[new_puzzles.Count];

        for (int i = 0; i < game_mode.m_Puzzles.Length; ++i)
        {
            game_mode.m_Puzzles[i] = new_puzzles[i];
        }

        return game_mode;
    }

    /// <summary>
    /// Blocks here have four entries, with mana_reward read after num_repetitions; a block missing
    /// it fails the whole mode.
    /// </summary>
    private BricksGameModeDefinition ParseRandomPuzzles()
    {
        BricksGameModeDefinition_MULTIPLE_RANDOM_PUZZLES game_mode = new BricksGameModeDefinition_MULTIPLE_RANDOM_PUZZLES();
        game_mode.m_GameMode = BricksGameModeManager.EGameMode.MULTIPLE_RANDOM_PUZZLES;
        List<BricksGameModeDefinition_MULTIPLE_RANDOM_PUZZLES.Puzzle> new_puzzles = new List<BricksGameModeDefinition_MULTIPLE_RANDOM_PUZZLES.Puzzle>(5);

        if (!GetNodeValAsInt(c_StartTimePrefix, ref game_mode.m_StartTimeToSolve))
        {
            Debug.LogError("Could not parse/load level file ");
            return null;
        }

        while (m_FileIdx < m_FileText.Length)
        {
            BricksGameModeDefinition_MULTIPLE_RANDOM_PUZZLES.Puzzle puzzle_to_add = new BricksGameModeDefinition_MULTIPLE_RANDOM_PUZZLES.Puzzle();

            // level file
            if (!GetNodeValAsLevelTextAsset(ref puzzle_to_add.m_PuzzleLevelFile))
            {
                Debug.LogError("Could not parse/load level file ");
                return null;
            }

            // extra time
            if (!GetNodeValAsInt(c_ExtraTimePrefix, ref puzzle_to_add.m_ExtraTimeForSolvingThisPuzzle))
            {
                Debug.LogError("Could not parse/load level file ");
                return null;
            }

            if (!GetNodeValAsInt(c_NumRepetitionsPrefix, ref puzzle_to_add.m_NumPuzzleRepetitions))
            {
                Debug.LogError("Could not parse/load level file ");
                return null;
            }

            if (!GetNodeValAsInt(c_ManaRewardPrefix, ref puzzle_to_add.m_ManaRewardForPuzzle))
            {
                Debug.LogError("Could not parse/load level file ");
                return null;
            }

            new_puzzles.Add(puzzle_to_add);
        }

        // copy all the puzzles
        game_mode.m_Puzzles = new BricksGameModeDefinition_MULTIPLE_RANDOM_PUZZLES.Puzzle[new_puzzles.Count];

        for (int i = 0; i < game_mode.m_Puzzles.Length; ++i)
        {
            game_mode.m_Puzzles[i] = new_puzzles[i];
        }

        return game_mode;
    }

    /// <summary>
    /// Starts with start_repeats rather than start_time; each block is a level_file followed by
    /// extra_repeats.
    /// </summary>
    private BricksGameModeDefinition ParsePurcheasableRepeats()
    {
        BricksGameModeDefinition_PURCHEASABLE_REPEATS game_mode = new BricksGameModeDefinition_PURCHEASABLE_REPEATS();
        game_mode.m_GameMode = BricksGameModeManager.EGameMode.PURCHEASEABLE_REPEATS;
        List<BricksGameModeDefinition_PURCHEASABLE_REPEATS.Puzzle> new_puzzles = new List<BricksGameModeDefinition_PURCHEASABLE_REPEATS.Puzzle>(5);

        if (!GetNodeValAsInt(c_StartRepeatsPrefix, ref game_mode.m_StartRepeats))
        {
            Debug.LogError("Could not parse/load level file ");
            return null;
        }

        while (m_FileIdx < m_FileText.Length)
        {
            BricksGameModeDefinition_PURCHEASABLE_REPEATS.Puzzle puzzle_to_add = new BricksGameModeDefinition_PURCHEASABLE_REPEATS.Puzzle();

            // level file
            if (!GetNodeValAsLevelTextAsset(ref puzzle_to_add.m_PuzzleLevelFile))
            {
                Debug.LogError("Could not parse/load level file ");
                return null;
            }

            // extra repeats
            if (!GetNodeValAsInt(c_RepeatsPrefix, ref puzzle_to_add.m_ExtraRepeatsForSolvingThisPuzzle))
            {
                Debug.LogError("Could not parse/load level file ");
                return null;
            }

            new_puzzles.Add(puzzle_to_add);
        }

        // copy all the puzzles
        game_mode.m_Puzzles = new BricksGameModeDefinition_PURCHEASABLE_REPEATS.Puzzle[new_puzzles.Count];

        for (int i = 0; i < game_mode.m_Puzzles.Length; ++i)
        {
            game_mode.m_Puzzles[i] = new_puzzles[i];
        }

        return game_mode;
    }

    /// <summary>
    /// Blocks here have only two entries, level_file then extra_time, with no num_repetitions.
    /// </summary>
    private BricksGameModeDefinition ParseXPuzzles()
    {
        BricksGameModeDefinition_SOLVE_X_PUZZLES_IN_X_SECONDS game_mode = new BricksGameModeDefinition_SOLVE_X_PUZZLES_IN_X_SECONDS();
        game_mode.m_GameMode = BricksGameModeManager.EGameMode.SOLVE_X_PUZZLES_IN_X_SECONDS;

        List<BricksGameModeDefinition_SOLVE_X_PUZZLES_IN_X_SECONDS.Puzzle> new_puzzles = new List<BricksGameModeDefinition_SOLVE_X_PUZZLES_IN_X_SECONDS.Puzzle>(5);

        // start time
        if (!GetNodeValAsInt(c_StartTimePrefix, ref game_mode.m_StartTimeToSolve))
        {
            Debug.LogError("Could not parse/load level file ");
            return null;
        }

        while (m_FileIdx < m_FileText.Length)
        {
            BricksGameModeDefinition_SOLVE_X_PUZZLES_IN_X_SECONDS.Puzzle puzzle_to_add =
                new BricksGameModeDefinition_SOLVE_X_PUZZLES_IN_X_SECONDS.Puzzle();

            // level file
            if (!GetNodeValAsLevelTextAsset(ref puzzle_to_add.m_PuzzleLevelFile))
            {
                Debug.LogError("Could not parse/load level file ");
                return null;
            }

            // extra time
            if (!GetNodeValAsInt(c_ExtraTimePrefix, ref puzzle_to_add.m_ExtraTimeForSolvingThisPuzzle))
            {
                Debug.LogError("Could not parse/load level file ");
                return null;
            }

            new_puzzles.Add(puzzle_to_add);
        }

        // copy all the puzzles
        game_mode.m_Puzzles = new BricksGameModeDefinition_SOLVE_X_PUZZLES_IN_X_SECONDS.Puzzle[new_puzzles.Count];

        for (int i = 0; i < game_mode.m_Puzzles.Length; ++i)
        {
            game_mode.m_Puzzles[i] = new_puzzles[i];
        }

        return game_mode;
    }

    /// <summary>
    /// The path it receives has already been lower-cased by GetNodeVal. It returns false when the
    /// entry does not match, or when no TextAsset can be loaded from that path; in that case asset
    /// is set to null.
    /// </summary>
    private bool GetNodeValAsLevelTextAsset(ref TextAsset asset)
    {
        string lvl_file_path = string.Empty;

        if (!GetNodeVal(c_LevelPathPrefix, ref lvl_file_path))
        {
            return false;
        }

        // load the asset
        asset = Resources.Load(lvl_file_path) as TextAsset;
        
        // The as cast gives null both for a missing resource and for one of another type, so both
        // count as failure.
        return asset != null;
    }

    /// <summary>
    /// Matches the lower-cased value exactly against the mode keys. An unrecognised value returns
    /// false and leaves mode unchanged, but the cursor has already moved past the entry.
    /// </summary>
    private bool GetNodeValAsMode(string expected_name, ref BricksGameModeManager.EGameMode mode)
    {
        string mode_str = string.Empty;

        if (!GetNodeVal(expected_name, ref mode_str))
        {
            return false;
        }

        if (mode_str.Equals(c_ModeOnePuzzlePrefix))
        {
            mode = BricksGameModeManager.EGameMode.SOLVE_ONE_PUZZLE;
            return true;
        }
        else if (mode_str.Equals(c_ModeMultiplePuzzlesPrefix))
        {
            mode = BricksGameModeManager.EGameMode.SOLVE_X_PUZZLES_IN_X_SECONDS;
            return true;
        }
        else if (mode_str.Equals(c_ModeMultipleRandomPuzzlesPrefix))
        {
            mode = BricksGameModeManager.EGameMode.MULTIPLE_RANDOM_PUZZLES;
            return true;
        }
        else if (mode_str.Equals(c_ModeMultiplePuzzlesGeneratedPrefix))
        {
            mode = BricksGameModeManager.EGameMode.SOLVE_X_PUZZLES_IN_X_SECONDS_RANDOM;
            return true;
        }
        else if (mode_str.Equals(c_ModeMininigameCatchStarPrefix))
        {
            mode = BricksGameModeManager.EGameMode.MINIGAME_CATCH_STAR;
            return true;
        }
        else if (mode_str.Equals(c_ModeMininigameHeroPrefix))
        {
            mode = BricksGameModeManager.EGameMode.MINIGAME_HERO;
            return true;
        }
        else if (mode_str.Equals(c_ModeMininigameMach3Prefix))
        {
            mode = BricksGameModeManager.EGameMode.MINIGAME_MACH3;
            return true;
        }
        else if (mode_str.Equals(c_ChallengePrefix))
        {
            mode = BricksGameModeManager.EGameMode.CHALLENGE;
            return true;
        }
        else if (mode_str.Equals(c_PurcheasableRestartsPrefix))
        {
            mode = BricksGameModeManager.EGameMode.PURCHEASEABLE_REPEATS;
            return true;
        }

        return false;
    }

    /// <summary>
    /// Uses int.TryParse with the current culture. If the name matches but the value is not a
    /// number, val becomes 0 and false is returned, with the cursor already past the entry.
    /// </summary>
    private bool GetNodeValAsInt(string expected_name, ref int val)
    {
        string str_val = string.Empty;

        if (!GetNodeVal(expected_name, ref str_val))
        {
            return false;
        }

        return int.TryParse(str_val, out val);
    }

    private bool GetNodeValAsFloat(string expected_name, ref float val)
    {
        string str_val = string.Empty;

        if (!GetNodeVal(expected_name, ref str_val))
        {
            return false;
        }

        // Invariant culture makes '0.5' parse as one half on any device locale; '0,5' does not
        // parse, because this number style allows no comma.
        return float.TryParse(str_val, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out val);
    }

    /// <summary>
    /// The name is the text from the cursor up to the next '=', and the value is the text between
    /// that '=' and the next ';'. Both are trimmed and lower-cased. On a mismatch nothing moves,
    /// which is what lets optional entries such as tutorial be probed.
    /// </summary>
    private bool GetNodeVal(string expected_name, ref string val)
    {
        if (m_FileIdx >= m_FileText.Length)
        {
            return false;
        }

        int eq_sign_idx = m_FileText.IndexOf('=', m_FileIdx);

        if (eq_sign_idx < 0)
        {
            return false;
        }

        // Searches from the cursor, not from the '=', so each entry's '=' must come before its
        // ';'.
        int end_idx = m_FileText.IndexOf(';', m_FileIdx);

        if (end_idx < 0)
        {
            return false;
        }

        // Example: for ' extra_time = 30;' with the cursor at 0, '=' is at 12 and ';' at 16, so
        // name is ' extra_time ' and value is ' 30'. On a match the cursor moves to 17.
        string parsed_name = m_FileText.Substring(m_FileIdx, eq_sign_idx - m_FileIdx);
        string parsed_val = m_FileText.Substring(eq_sign_idx + 1, end_idx - (eq_sign_idx + 1));

        // get rid of redundant characters
        parsed_name = parsed_name.Trim();
        parsed_val = parsed_val.Trim();

        // convert to lower case
        parsed_name = parsed_name.ToLower();
        // Lower-casing the value also lower-cases the level file paths later passed to
        // Resources.Load.
        parsed_val = parsed_val.ToLower();

        if (parsed_name.Equals(expected_name))
        {
            val = parsed_val;

            // skip the separator; line break chars are trimmed with the next name
            m_FileIdx = end_idx + 1;

            return true;
        }

        return false;
    }
}
