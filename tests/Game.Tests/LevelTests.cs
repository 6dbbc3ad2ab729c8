using System.Linq;
using UnityEngine;
using Xunit;
using O = CannonBase.EShootOrientation;
using T = BricksBrick.EBrickTypes;

// a one-puzzle level played through the level scene's touches and HUD buttons
public class LevelTests : GameTest
{
	// 2x2: a flipper on LEFT[1]; the universal cannon holds a wizard, a wizard-none and a rounder
	const string c_SpecialBoard = "BoardSize(2,2)\r\nBoardRow(G,R)\r\nBoardRow(R,G)\r\nCannnon()\r\nCannnon(F,0)\r\n" +
		"Cannnon()\r\nCannnon()\r\nCannnon()\r\nCannnon()\r\nCannnon()\r\nCannnon()\r\nCannnon(Z,2,1,0,E,1,0,1,O,0,0,0)\r\n";

	int m_Size = 3;

	static BricksBoardSlot Slot(int x, int z) { return TDLevelManager.m_Singleton.Board.GetSlot(x, z); }
	static CannonBase Cannon(O orient, int line) { return TDLevelManager.m_Singleton.CannonManager.GetCannon(orient, line); }
	static bool Shown(string name) { return Host.Shown().Any(go => go.name == name); }

	void StartLevel()
	{
		Host.Load("Level1001");
		Host.Wait(3f);
	}

	// cannons are made side by side (LEFT, RIGHT, TOP, BOTTOM lines, then the universal one), slots row by row
	void Shoot(O orient, int line, float wait = 1.5f)
	{
		Host.Tap("Cannon(Clone)", (int)orient * m_Size + line + 1);
		Host.Wait(wait);
	}

	void TapSlot(int x, int z)
	{
		Host.Tap("Slot(Clone)", z * m_Size + x + 1);
		Host.Wait(1.5f);
	}

	// the first shots of level 1001's solution: the ninja onto the blue slot, the flipper turns row 0
	void PlayToFlipper()
	{
		Shoot(O.TOP, 0);
		Shoot(O.TOP, 0);
		Shoot(O.RIGHT, 0);
		TapSlot(1, 1);
		Shoot(O.LEFT, 0);
	}

	[Fact]
	public void Level1001_SolvedByTaps_IsWonAndSaved()
	{
		StartLevel();
		PlayToFlipper();
		Shoot(O.LEFT, 0);
		Shoot(O.LEFT, 0);
		Shoot(O.BOTTOM, 2);
		Shoot(O.BOTTOM, 2);
		Shoot(O.BOTTOM, 1, 0.5f);

		Assert.Contains(Host.Shown(), go => go.name == "Success Text" && go.GetComponent<SpriteText>().Text == "Solved!");
		Host.Wait(2f);
		Assert.True(CampaignManager.GetPointer().GetLevelWithId(1001).IsWon());
		Assert.Empty(Engine.Exceptions);

		Restart();
		Assert.True(CampaignManager.GetPointer().GetLevelWithId(1001).IsWon());
	}

	[Fact]
	public void BrickThatFitsNoSlot_IsRefusedAndBlocksInputAMoment()
	{
		StartLevel();
		// BOTTOM[1]'s green would land on the red slot (1,0): it stays, the slot's mark pulses
		Host.Tap("Cannon(Clone)", 11);
		Assert.Single(Cannon(O.BOTTOM, 1).Bricks);
		Assert.True(Slot(1, 0).IsFree());
		Assert.True(Slot(1, 0).GetComponentInChildren<PingPongResizer>().IsEnabled());

		// a good shot right after is not taken; a moment later it is
		Host.Tap("Cannon(Clone)", 7);
		Host.Wait(1f);
		Assert.Equal(2, Cannon(O.TOP, 0).Bricks.Count);
		Shoot(O.TOP, 0);
		Assert.Single(Cannon(O.TOP, 0).Bricks);
		Assert.False(Slot(0, 2).IsFree());
	}

	[Fact]
	public void SpecialBricks_ChangeTheirSlotOrTheBoard()
	{
		Resources.Register("tests/special_board", new TextAsset(c_SpecialBoard));
		CampaignManager.GetPointer().GetLevelWithId(1001).m_GameModeFile = new TextAsset("mode = one_puzzle; level_file = tests/special_board;");
		m_Size = 2;
		StartLevel();

		// the wizard turns the red slot into one for any colour, the wizard-none turns the other red one into none
		TapSlot(1, 0);
		Assert.Equal(T.ANY, Slot(1, 0).RequiredBrick);
		Assert.True(Slot(1, 0).IsFree());
		TapSlot(0, 1);
		Assert.Equal(T.NONE, Slot(0, 1).RequiredBrick);
		Assert.True(Slot(0, 1).IsSolved());

		// the flipper turns row 1 round
		Shoot(O.LEFT, 1);
		Assert.Equal(T.GREEN, Slot(0, 1).RequiredBrick);
		Assert.Equal(T.NONE, Slot(1, 1).RequiredBrick);

		// the rounder, shot at the board, turns the outer ring
		BricksBoardSlot was_00 = Slot(0, 0), was_10 = Slot(1, 0);
		Host.Tap("Board 2x2(Clone)");
		Host.Wait(2.5f);
		Assert.Same(was_10, Slot(0, 0));
		Assert.Same(was_00, Slot(0, 1));

		// and undo turns it back, the rounder again in the universal cannon
		Host.Tap("Undo");
		Assert.Same(was_00, Slot(0, 0));
		Assert.Equal(T.ROUNDER, Cannon(O.UNIVERSAL, 0).Bricks[0].m_Type);
		Assert.Empty(Engine.Exceptions);
	}

	// a board file saved with single-newline line ends loads as it does with CRLF
	[Fact]
	public void BoardFileWithUnixLineEnds_Loads()
	{
		Resources.Register("tests/special_board_lf", new TextAsset(c_SpecialBoard.Replace("\r\n", "\n")));
		CampaignManager.GetPointer().GetLevelWithId(1001).m_GameModeFile = new TextAsset("mode = one_puzzle; level_file = tests/special_board_lf;");
		StartLevel();
		Assert.Equal(2, TDLevelManager.m_Singleton.Board.Width);
		Assert.Equal(T.RED, Slot(1, 0).RequiredBrick);
		Assert.Equal(T.FLIPPER, Cannon(O.LEFT, 1).Bricks[0].m_Type);
		Assert.Equal(3, Cannon(O.UNIVERSAL, 0).Bricks.Count);
	}

	// a crazy brick with no flip effect still leaves the scene once it has flown across the board
	[Fact]
	public void CrazyBrickWithoutFlipEffect_IsDestroyedAfterItsFlight()
	{
		string board = ((TextAsset)Resources.Load("Levels/level_3x3_special")).text;
		Resources.Register("tests/crazy_board", new TextAsset(board.Replace("Cannnon(F,5,R,4,G,3)\r\nCannnon()", "Cannnon(R,4,G,3)\r\nCannnon(C,5)")));
		CampaignManager.GetPointer().GetLevelWithId(1001).m_GameModeFile = new TextAsset("mode = one_puzzle; level_file = tests/crazy_board;");
		StartLevel();
		BricksBrickCrazy crazy = (BricksBrickCrazy)Cannon(O.LEFT, 1).Bricks[0];
		crazy.m_FlipEffectParticles = null;
		Shoot(O.LEFT, 1, 3f);
		Assert.True(crazy == null);
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void BlockedBoard_ShowsRestartPointer_RestartRebuildsTheBoard()
	{
		StartLevel();
		Assert.False(Shown("Restart Pointer"));
		PlayToFlipper();
		// BOTTOM[2]'s green takes (2,0), the only place for LEFT[0]'s last green
		Shoot(O.BOTTOM, 2);
		Assert.True(Shown("Restart Pointer"));

		Host.Tap("Restart");
		Host.Wait(0.5f);
		Assert.False(Shown("Restart Pointer"));
		T[,] rows = { { T.GREEN, T.RED, T.RED }, { T.RED, T.BLUE, T.GREEN }, { T.GREEN, T.GREEN, T.RED } };
		for (int z = 0; z < 3; z++)
			for (int x = 0; x < 3; x++)
			{
				Assert.True(Slot(x, z).IsFree());
				Assert.Equal(rows[z, x], Slot(x, z).RequiredBrick);
			}
		Assert.Equal(3, Cannon(O.LEFT, 0).Bricks.Count);
		Assert.Equal(2, Cannon(O.BOTTOM, 2).Bricks.Count);
		Assert.Single(Cannon(O.UNIVERSAL, 0).Bricks);
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void Undo_TakesBackTheLastShots_BoardChangeToo()
	{
		StartLevel();
		Shoot(O.TOP, 0);
		TapSlot(1, 1);
		BricksBoardSlot was_00 = Slot(0, 0);
		Shoot(O.LEFT, 0);
		Assert.NotSame(was_00, Slot(0, 0));

		// the flipper: row 0 back in place, the flipper back at LEFT[0]'s front
		Host.Tap("Undo");
		Assert.Same(was_00, Slot(0, 0));
		Assert.Equal(3, Cannon(O.LEFT, 0).Bricks.Count);
		Assert.Equal(T.FLIPPER, Cannon(O.LEFT, 0).Bricks[0].m_Type);

		// the ninja and the green: their slots free again, the bricks back in their cannons
		Host.Tap("Undo");
		Assert.True(Slot(1, 1).IsFree());
		Assert.Equal(T.BLUE, Slot(1, 1).RequiredBrick);
		Assert.Equal(T.NINJA, Cannon(O.UNIVERSAL, 0).Bricks[0].m_Type);
		Host.Tap("Undo");
		Assert.True(Slot(0, 2).IsFree());
		Assert.Equal(2, Cannon(O.TOP, 0).Bricks.Count);
		Assert.Equal(T.GREEN, Cannon(O.TOP, 0).Bricks[0].m_Type);

		// and the level goes on from there
		Shoot(O.TOP, 0);
		Assert.False(Slot(0, 2).IsFree());
		Assert.Empty(Engine.Exceptions);
	}
}
