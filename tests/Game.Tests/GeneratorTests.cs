using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;
using T = BricksBrick.EBrickTypes;

// the level generator: the developer's Generator scene, its save buttons, and the three modes of generated puzzles
public class GeneratorTests : GameTest, IDisposable
{
	// each test works in a folder of its own: the Generator scene makes its save folders in the working folder
	readonly string m_Folder = Path.Combine(Path.GetTempPath(), "gen_" + Guid.NewGuid().ToString("N"));
	readonly string m_WorkingFolder = Directory.GetCurrentDirectory();

	public GeneratorTests()
	{
		Directory.CreateDirectory(m_Folder);
		Directory.SetCurrentDirectory(m_Folder);
	}

	public new void Dispose()
	{
		base.Dispose();
		Directory.SetCurrentDirectory(m_WorkingFolder);
		Directory.Delete(m_Folder, true);
	}

	static BricksBoard Board { get { return TDLevelManager.m_Singleton.Board; } }
	static CannonsManager Cannons { get { return TDLevelManager.m_Singleton.CannonManager; } }
	static TextAsset Asset(string path) { return (TextAsset)Resources.Load(path); }
	static bool Shown(string name, string text)
	{
		return Host.Shown().Any(go => go.name == name && go.GetComponent<SpriteText>().Text == text);
	}

	// the board's next puzzle, once its show is over
	static void NextBoard()
	{
		int n = TDLevelManager.m_Singleton.CurrBoardNumber;
		for (int i = 0; i < 100 && TDLevelManager.m_Singleton.CurrBoardNumber == n; i++)
			Host.Wait(0.1f);
	}

	// the board as the player sees it before a shot: slots row by row, then each cannon's bricks
	static string Config()
	{
		string s = "";
		for (int z = 0; z < Board.Height; z++)
			for (int x = 0; x < Board.Width; x++)
				s += Board.GetSlot(x, z).RequiredBrick + " ";
		foreach (CannonBase[] line in Cannons.GetCannons())
			foreach (CannonBase c in line)
				s += "|" + string.Join(" ", c.GetSimulationBricksList().Select(b => b.tpe + "," + b.shoots_remaining_after + "," + b.board_x + "," + b.board_z));
		return s;
	}

	static List<CannonBase.SimulationBrick> Universal()
	{
		return Cannons.GetCannon(CannonBase.EShootOrientation.UNIVERSAL, 0).GetSimulationBricksList();
	}

	// the solution the generator recorded: every cannon's bricks, highest count ("shots remaining after") first
	static List<Tuple<CannonBase, CannonBase.SimulationBrick>> RecordedSolution()
	{
		return Cannons.GetCannons().SelectMany(line => line).SelectMany(c => c.GetSimulationBricksList().Select(b => Tuple.Create(c, b)))
			.OrderByDescending(s => s.Item2.shoots_remaining_after).ToList();
	}

	// a touch on the cannon's screen point, or for a universal brick on the slot it was generated for; then the brick flies
	static void Shoot(Tuple<CannonBase, CannonBase.SimulationBrick> shot)
	{
		Component target = shot.Item1;
		if (shot.Item1.ShootOrientation == CannonBase.EShootOrientation.UNIVERSAL)
			target = Board.GetSlot(shot.Item2.board_x, shot.Item2.board_z);
		Input.Tap(Host.ScreenPoint(target.gameObject));
		Host.Wait(0.1f);
		for (int i = 0; i < 50 && Board.IsBusy() && !Board.Visualization.IsAnimating(); i++)
			Host.Wait(0.1f);
	}

	static void PlayRecordedSolution()
	{
		Host.Wait(0.1f);
		for (int i = 0; i < 100 && Board.Visualization.IsAnimating(); i++)
			Host.Wait(0.1f);
		foreach (var shot in RecordedSolution())
			Shoot(shot);
	}

	[Fact]
	public void Generator_MakesSolvableBoardsFromParams_NewBoardMakesAnother()
	{
		UnityEngine.Random.seed = 5;
		Host.Load("Generator");
		Assert.Equal(3, Board.Width);
		string first = Config();
		Host.Tap("New Board");
		Assert.NotEqual(first, Config());

		// params with specials: one ninja, at most one wizard, two universal bricks at most, no empty slot; the board
		// is solved by the shots it recorded (the developer takes a new board before the level's victory)
		new BricksParamsLoader().GenerateBoardFromTextAsset(Asset("Params/params_3x3_special"));
		int wizards = 0;
		for (int i = 0; i < 3; i++)
		{
			if (i > 0)
				Host.Tap("New Board");
			Assert.Single(Universal(), b => b.tpe == T.NINJA);
			Assert.True(Universal().Count(b => b.tpe == T.WIZZARD) <= 1 && Universal().Count <= 2);
			Assert.All(Universal(), b => Assert.True(b.tpe == T.NINJA || b.tpe == T.WIZZARD));
			Assert.DoesNotContain("NONE", Config());
			wizards += Universal().Count(b => b.tpe == T.WIZZARD);
			Assert.All(RecordedSolution().Where(s => s.Item1.ShootOrientation != CannonBase.EShootOrientation.UNIVERSAL),
				s => Assert.Contains(s.Item2.tpe, new[] { T.RED, T.GREEN, T.BLUE, T.ANY }));

			PlayRecordedSolution();
			Assert.Equal(0, Board.GetUnsolvedBricksNum());
			Assert.True(Shown("Success Text", "Solved!"));
		}
		Assert.True(wizards > 0);
		Assert.Empty(Engine.Exceptions);
	}

	// the shot queue: from each wizard on, at least as many normal shots are left as there are wizards
	[Fact]
	public void ShotQueue_LeavesNormalShotsAfterEachWizard()
	{
		Host.Load("Generator");
		BricksLevelGenerator_params gen = new BricksLevelGenerator_params { m_MaxSpecialFurriesNum = 3, m_NumWizardsMin = 3, m_NumWizardsMax = 3 };
		gen.Initialize();
		UnityEngine.Random.seed = 5;
		for (int i = 0; i < 20; i++)
		{
			gen.SuffleSpecialFurriesAmounts(4);
			var queue = gen.ShootQueue;
			for (int p = 0; p < queue.Count; p++)
				if (queue[p].tpe == BricksLevelGenerator_params.EShotType.Wizzard)
					Assert.True(queue.Skip(p).Count(s => s.tpe == BricksLevelGenerator_params.EShotType.Normal) >=
						queue.Skip(p).Count(s => s.tpe == BricksLevelGenerator_params.EShotType.Wizzard));
		}
	}

	[Fact]
	public void SaveButtons_WriteBoardAndParamsThatLoadBack()
	{
		Host.Load("Generator");
		new BricksParamsLoader().GenerateBoardFromTextAsset(Asset("Params/params_3x3_special"));
		string board = Config();

		// a shot, then the save: the untouched board is written
		Shoot(RecordedSolution()[0]);
		Host.Tap("Save Board");
		Host.Tap("Save Params");
		string[] boards = Directory.GetFiles("GeneratedLevels");
		string[] params_files = Directory.GetFiles("GeneratedParams");
		Assert.Single(boards);
		Assert.Single(params_files);
		Assert.Matches(@"level_3x3_day_\d+_\d+_at_\d+_\d+_\d+\.txt$", boards[0]);
		Assert.Matches(@"params_size_3x3_day_\d+_\d+_at_\d+_\d+_\d+\.txt$", params_files[0]);

		Host.Tap("New Board");
		new BricksBoardLoader().GenerateBoardFromTextAsset(new TextAsset(File.ReadAllText(boards[0])));
		Assert.Equal(board, Config());

		BricksLevelGenerator_params saved = TDLevelManager.m_Singleton.m_GeneratorParams;
		TDLevelManager.m_Singleton.m_GeneratorParams = new BricksLevelGenerator_params();
		new BricksParamsLoader().GenerateBoardFromTextAsset(new TextAsset(File.ReadAllText(params_files[0])));
		Assert.Equal(1, saved.m_NumNinjasMin);
		foreach (var f in typeof(BricksLevelGenerator_params).GetFields())
			Assert.Equal(f.GetValue(saved), f.GetValue(TDLevelManager.m_Singleton.m_GeneratorParams));
		Assert.Empty(Engine.Exceptions);
	}

	// params no board can hold (a 4x4 of empty slots): the developer stays in the generator, a player's level goes
	// back to the room
	[Fact]
	public void GenerationFails_PlayerGoesBackToTheRoom()
	{
		const string no_board = "Params(1)\r\nBoardSize(4x4)\r\nAnyBrickProb(1)\r\nGreenBrickProb(1)\r\nBlueBrickProb(1)\r\nRedBrickProb(1)\r\n" +
			"MaxSpecialFurries(0)\r\nMaxSpecialWebFurries(0)\r\nNoneBricksMin(16)\r\nNoneBricksMax(16)\r\nCrazyMin(0)\r\nCrazyMax(0)\r\n" +
			"FlippersMin(0)\r\nFlippersMax(0)\r\nRoundersMin(0)\r\nRoundersMax(0)\r\nWizzardsMin(0)\r\nWizzardsMax(0)\r\n" +
			"WizzardsNoneMin(0)\r\nWizzardsNoneMax(0)\r\nNinjasMin(0)\r\nNinjasMax(0)\r\n";
		UnityEngine.Random.seed = 5;
		Host.Load("Generator");
		new BricksParamsLoader().GenerateBoardFromTextAsset(new TextAsset(no_board));
		Host.Wait(0.1f);
		Assert.Equal("Generator", Application.loadedLevelName);

		Host.Load("Level1004");
		new BricksParamsLoader().GenerateBoardFromTextAsset(new TextAsset(no_board));
		Host.Wait(0.1f);
		Assert.Equal("Room1", Application.loadedLevelName);
	}

	// level 1004: a 2x2 once, then a 3x3 twice, each solve adds 5 s; the last one wins the level
	[Fact]
	public void Level1004_GeneratedSeries_WonAfterItsPuzzles()
	{
		Host.Load("Level1004");
		Host.Wait(3f);
		for (int i = 1; i <= 3; i++)
		{
			Assert.True(Shown("Puzzles", i + "/3"));
			Assert.Equal(i == 1 ? 2 : 3, Board.Width);
			PlayRecordedSolution();
			if (i == 3)
				break;
			Assert.True(Shown("Success Subtext", i + "/3"));
			float time = BricksTimer.m_Singleton.TimeLeft;
			NextBoard();
			Assert.Equal(time + 5f, BricksTimer.m_Singleton.TimeLeft, 3);
		}
		Host.Wait(2f);
		Assert.True(CampaignManager.GetPointer().GetLevelWithId(1004).IsWon());
		Assert.Empty(Engine.Exceptions);
	}

	// level 1005: each solved puzzle adds its mana; the time running out ends the level: no shot is taken any more
	[Fact]
	public void Level1005_SolvedPuzzlesAddMana_TimeOutEndsLevel()
	{
		Host.Load("Level1005");
		Host.Wait(3f);
		Assert.True(Shown("Mana", "0"));
		PlayRecordedSolution();
		Assert.True(Shown("Mana Amount", "+1"));
		NextBoard();
		Assert.True(Shown("Mana", "1") && Shown("Puzzles", "2/5"));
		PlayRecordedSolution();
		NextBoard();
		Assert.Equal(2, BricksManaCounter.m_Singleton.GetManaAmount());

		Host.Wait(BricksTimer.m_Singleton.TimeLeft + 5f);
		var shot = RecordedSolution()[0];
		Shoot(shot);
		Assert.Equal(shot.Item1.GetSimulationBricksNum(), shot.Item1.Bricks.Count);
		Assert.Equal(1, GameSaveManager.GetPointer().GetIntToSave(GameSaveManager.ESavedIntsTypes.DefeatsInARow));
		Assert.False(CampaignManager.GetPointer().GetLevelWithId(1005).IsWon());
		Assert.Empty(Engine.Exceptions);
	}

	// a first puzzle that repeats without end gives its mana and extra time at each solve too
	[Fact]
	public void Level1005_EndlessFirstPuzzle_RewardsEachSolve()
	{
		CampaignManager.GetPointer().GetLevelWithId(1005).m_GameModeFile = new TextAsset("mode = multiple_random_puzzles;\nstart_time = 90;\n" +
			"level_file = params/params_2x2;\nextra_time = 5;\nnum_repetitions = -1;\nmana_reward = 1;");
		Host.Load("Level1005");
		Host.Wait(3f);
		PlayRecordedSolution();
		Assert.True(Shown("Mana Amount", "+1"));
		float time = BricksTimer.m_Singleton.TimeLeft;
		NextBoard();
		Assert.Equal(1, BricksManaCounter.m_Singleton.GetManaAmount());
		Assert.Equal(time + 5f, BricksTimer.m_Singleton.TimeLeft, 3);
	}

	// level 1006: endless puzzles, the counter counts the solved ones until the time runs out
	[Fact]
	public void Level1006_Challenge_CountsSolvedPuzzlesUntilTimeOut()
	{
		Host.Load("Level1006");
		Host.Wait(3f);
		for (int i = 1; i <= 3; i++)
		{
			Assert.True(Shown("Puzzles", (i - 1).ToString()));
			PlayRecordedSolution();
			Assert.True(Shown("Mana Amount", i.ToString()));
			NextBoard();
		}
		Assert.Equal(3, Board.Width);

		Host.Wait(BricksTimer.m_Singleton.TimeLeft + 5f);
		string label = "", solved = "";
		BricksGameModeManager.m_Singleton.GameMode.GetDefeatAnalyticsString(ref label, ref solved);
		Assert.Equal("puzzles solved", label);
		Assert.Equal("3", solved);
		Assert.Equal(1, GameSaveManager.GetPointer().GetIntToSave(GameSaveManager.ESavedIntsTypes.DefeatsInARow));
		Assert.Empty(Engine.Exceptions);
	}
}
