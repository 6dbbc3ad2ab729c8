using System.Linq;
using UnityEngine;
using Xunit;
using O = CannonBase.EShootOrientation;

// levels 1002 (puzzles against the clock) and 1003 (restarts in limited number), and the solution button on 1001
public class TimedTests : GameTest
{
	static CannonBase Cannon(O orient, int line) { return TDLevelManager.m_Singleton.CannonManager.GetCannon(orient, line); }
	static string Text(string name) { return Host.Find(name).GetComponent<SpriteText>().Text; }
	static bool Shown(string name) { return Host.Shown().Any(go => go.name == name); }
	static Vector3 Pointer() { return Host.Find("Solution Pointer").transform.position; }

	// cannons are made LEFT x height, RIGHT x height, TOP x width, BOTTOM x width, then the universal one
	static void Shoot(O orient, int line)
	{
		BricksBoard board = TDLevelManager.m_Singleton.Board;
		int h = board.Height, w = board.Width;
		int[] first = { 0, h, 2 * h, 2 * h + w, 2 * h + 2 * w };
		Host.Tap("Cannon(Clone)", first[(int)orient] + line + 1);
		Host.Wait(1.5f);
	}

	static void Play(params (O, int)[] shots)
	{
		foreach ((O orient, int line) in shots)
			Shoot(orient, line);
	}

	// level_3x3_b's solution, 1003's first board
	static void Solve3x3b()
	{
		Play((O.TOP, 1), (O.TOP, 1), (O.RIGHT, 1), (O.LEFT, 1), (O.TOP, 0), (O.BOTTOM, 0), (O.BOTTOM, 2), (O.LEFT, 0), (O.TOP, 2));
	}

	[Fact]
	public void Level1002_BoardsSolvedInTime_IsWon()
	{
		Host.Load("Level1002");
		Host.Wait(5f);
		Assert.Equal("1/2", Text("Puzzles"));

		Play((O.TOP, 0), (O.TOP, 0), (O.BOTTOM, 1), (O.RIGHT, 0), (O.LEFT, 2));
		float before = BricksTimer.m_Singleton.TimeLeft;
		Shoot(O.LEFT, 1);
		// the time gets "+10", which flies to the timer, and the next board comes
		Host.Wait(0.5f);
		Assert.InRange(BricksTimer.m_Singleton.TimeLeft, before + 8f, before + 10f);
		Assert.True(Shown("Extra Time"));
		Assert.Equal("+10", Text("Extra Time"));
		Assert.Equal("2/2", Text("Puzzles"));
		Assert.Equal(3, TDLevelManager.m_Singleton.Board.Width);

		Host.Wait(5f);
		Assert.False(Shown("Success Text"));
		Play((O.LEFT, 2), (O.BOTTOM, 1), (O.BOTTOM, 1), (O.RIGHT, 0), (O.LEFT, 0), (O.RIGHT, 1), (O.BOTTOM, 2), (O.BOTTOM, 2));
		Host.Wait(3f);
		Assert.True(CampaignManager.GetPointer().GetLevelWithId(1002).IsWon());
		Assert.True(BricksTimer.m_Singleton.TimeLeft > 30f);
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void Level1002_TimeRunsOut_IsLost_TimeScaledByWinsInARow()
	{
		// out of the first room, after four wins in a row, time runs 1.09 times as fast
		GameSaveManager save = GameSaveManager.GetPointer();
		save.SetIntToSave(GameSaveManager.ESavedIntsTypes.ActiveRoomIdx, 1);
		save.SetIntToSave(GameSaveManager.ESavedIntsTypes.VictoriesInARow, 4);
		Host.Load("Level1002");
		Host.Wait(5f);
		float before = BricksTimer.m_Singleton.TimeLeft;
		Host.Wait(10f);
		Assert.Equal(before - 10.9f, BricksTimer.m_Singleton.TimeLeft, 0);

		// under five seconds it ticks and pulses
		Host.Wait((BricksTimer.m_Singleton.TimeLeft - 3.5f) / 1.09f);
		Assert.True(BricksTimer.m_Singleton.m_Resizer.IsEnabled());
		Assert.Equal("0:03", Text("Time"));

		Host.Wait(4f);
		Assert.Equal(1, save.GetIntToSave(GameSaveManager.ESavedIntsTypes.DefeatsInARow));
		Assert.Equal(0, save.GetIntToSave(GameSaveManager.ESavedIntsTypes.VictoriesInARow));
		Assert.False(CampaignManager.GetPointer().GetLevelWithId(1002).IsWon());
		// the cannons shoot no more
		Shoot(O.TOP, 0);
		Assert.Equal(2, Cannon(O.TOP, 0).Bricks.Count);
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void Level1003_RestartsCountedSpentAndAdded()
	{
		Host.Load("Level1003");
		Host.Wait(5f);
		// the clock is stopped, the tablet shows the restarts
		Assert.True(Shown("Stopped Clock"));
		Assert.False(Shown("Time"));
		Assert.Equal("3", Text("Restarts Left"));

		// each restart spends one; with none left and too few crystals the button asks for the price, nothing restarts
		for (int i = 2; i >= 0; i--)
		{
			Shoot(O.TOP, 1);
			Host.Tap("Restart");
			Host.Wait(0.5f);
			Assert.Equal(2, Cannon(O.TOP, 1).Bricks.Count);
			Assert.Equal(i.ToString(), Text("Restarts Left"));
		}
		GameSaveManager save = GameSaveManager.GetPointer();
		save.SetIntToSave(GameSaveManager.ESavedIntsTypes.CrystalsAmount, 4);
		Shoot(O.TOP, 1);
		Host.Tap("Restart");
		Assert.Equal("Not enough crystals. Get more in the shop?", Text("Price PopUp Text"));
		Host.Tap("Price PopUp No");
		Host.Wait(0.5f);
		Assert.Single(Cannon(O.TOP, 1).Bricks);
		Assert.Equal("0", Text("Restarts Left"));
		Assert.Equal(4, save.GetIntToSave(GameSaveManager.ESavedIntsTypes.CrystalsAmount));

		// with enough it buys three for 5 crystals and restarts on one of them
		save.SetIntToSave(GameSaveManager.ESavedIntsTypes.CrystalsAmount, 6);
		Host.Tap("Restart");
		Host.Wait(0.5f);
		Assert.Equal(2, Cannon(O.TOP, 1).Bricks.Count);
		Assert.Equal("2", Text("Restarts Left"));
		Assert.Equal(1, save.GetIntToSave(GameSaveManager.ESavedIntsTypes.CrystalsAmount));

		// a solved board adds its restart, "+1" flies to the tablet
		Solve3x3b();
		Host.Wait(0.3f);
		Assert.Equal("3", Text("Restarts Left"));
		Assert.Equal(7, HUDRestartButton.m_Singleton.TotalRestartsOnLevel);
		Assert.True(Shown("Extra Restarts"));
		Assert.Equal("+1", Text("Extra Restarts"));
		Assert.Equal(4, TDLevelManager.m_Singleton.Board.Height);

		Host.Wait(5f);
		Play((O.RIGHT, 3), (O.RIGHT, 3), (O.BOTTOM, 0), (O.BOTTOM, 0), (O.LEFT, 2), (O.LEFT, 2), (O.TOP, 2), (O.TOP, 2), (O.TOP, 1), (O.LEFT, 0), (O.LEFT, 0));
		Host.Wait(3f);
		Assert.True(CampaignManager.GetPointer().GetLevelWithId(1003).IsWon());
		Assert.Empty(Engine.Exceptions);
		Restart();
		Assert.Equal(1, GameSaveManager.GetPointer().GetIntToSave(GameSaveManager.ESavedIntsTypes.CrystalsAmount));
	}

	[Fact]
	public void SolutionButton_PointsAtTheNextShot_AgainFromTheFirstAfterRestart()
	{
		Host.Load("Level1001");
		Host.Wait(5f);
		Assert.Null(TDLevelManager.m_Singleton.SolutionShower);
		Host.Tap("Solution");
		Assert.True(Shown("Solution Pointer"));
		Assert.Equal(Cannon(O.TOP, 0).transform.position, Pointer());

		// it follows the shots: TOP[0] twice, RIGHT[0], then the ninja's slot (1,1), then LEFT[0]'s flipper
		Play((O.TOP, 0), (O.TOP, 0));
		Assert.Equal(Cannon(O.RIGHT, 0).transform.position, Pointer());
		Shoot(O.RIGHT, 0);
		Assert.Equal(TDLevelManager.m_Singleton.Board.GetSlotPosition(1, 1), Pointer());
		Host.Tap("Solution Pointer");
		Host.Wait(1.5f);
		Assert.Equal(Cannon(O.LEFT, 0).transform.position, Pointer());

		// a shot off the solution: no pointer, the restart button is pointed at; a restart starts it from the first shot
		Shoot(O.BOTTOM, 2);
		Assert.False(Shown("Solution Pointer"));
		Assert.True(Shown("Restart Pointer"));
		Host.Tap("Restart");
		Host.Wait(0.5f);
		Assert.True(Shown("Solution Pointer"));
		Assert.Equal(Cannon(O.TOP, 0).transform.position, Pointer());

		// the pointed shots solve the board
		for (int i = 0; i < 10; i++)
		{
			Host.Tap("Solution Pointer");
			Host.Wait(1.5f);
		}
		Assert.Equal("Solved!", Text("Success Text"));
		Assert.Empty(Engine.Exceptions);
	}
}
