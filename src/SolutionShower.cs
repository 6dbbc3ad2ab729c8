using UnityEngine;

// shows the next shot of the board's recorded solution with its pointer: the cannon whose front brick comes next in the
// board's countdown of shots (each brick's shoots_remaining_after), for a universal brick the slot it goes to; it follows
// the player's shots, and once a shot leaves the solution it points at the restart button
public class SolutionShower : BricksTutorialBase
{
	public Transform m_Pointer;

	private CannonBase m_NextCannon;
	private CannonBase.SimulationBrick m_NextBrick;
	private bool m_OffSolution = false;

	// turned on by the solution button while the board waits for a shot
	void Start()
	{
		ShowNextShot();
	}

	void Update()
	{
		if (m_NextCannon != null)
			m_Pointer.position = GetNextShotPosition();
	}

	public override void OnPresentingLevelItemsFinished()
	{
		HidePointer();
	}

	public override void OnNewPuzzleAnimFinished()
	{
		m_OffSolution = false;
		ShowNextShot();
	}

	public override void OnPuzzleRestarted()
	{
		m_OffSolution = false;
		ShowNextShot();
	}

	public override void OnCannonFired(CannonBase.EShootOrientation orient, int line)
	{
		if (m_NextCannon == null || m_NextCannon.ShootOrientation != orient || m_NextCannon.ShootLine != line)
			m_OffSolution = true;
		HidePointer();
	}

	public override void OnBrickReachedBoard(int slot_x, int slot_z, BricksBrick brick)
	{
		// a universal brick must reach its slot (a board-changing one reports none)
		if (brick.m_IsShotFromUniversalCannon && slot_x >= 0 && (slot_x != m_NextBrick.board_x || slot_z != m_NextBrick.board_z))
			m_OffSolution = true;
		ShowNextShot();
	}

	private void ShowNextShot()
	{
		HidePointer();

		CannonBase[][] cannons = TDLevelManager.m_Singleton.CannonManager.GetCannons();
		int bricks_left = 0;
		int next_count = -1;
		for (int i = 0; i < cannons.Length; i++)
		{
			for (int j = 0; j < cannons[i].Length; j++)
			{
				CannonBase cannon = cannons[i][j];
				int cannon_left = cannon.Bricks.Count;
				if (cannon_left == 0)
					continue;
				bricks_left += cannon_left;
				CannonBase.SimulationBrick front = cannon.GetSimulationBricksList()[cannon.GetSimulationBricksNum() - cannon_left];
				if (front.shoots_remaining_after > next_count)
				{
					next_count = front.shoots_remaining_after;
					m_NextCannon = cannon;
					m_NextBrick = front;
				}
			}
		}
		if (bricks_left == 0)
			return;

		// while the player keeps to the solution, the bricks left count down from bricks_left-1
		if (next_count != bricks_left - 1)
			m_OffSolution = true;
		if (m_OffSolution)
		{
			HidePointer();
			HUDButtonsManager.m_Singleton.ShowRestartPointer();
			return;
		}

		m_Pointer.position = GetNextShotPosition();
		HUDButtonsManager.SetRendered(m_Pointer, true);
	}

	private Vector3 GetNextShotPosition()
	{
		if (m_NextCannon.ShootOrientation == CannonBase.EShootOrientation.UNIVERSAL)
			return TDLevelManager.m_Singleton.Board.GetSlotPosition(m_NextBrick.board_x, m_NextBrick.board_z);
		return m_NextCannon.transform.position;
	}

	private void HidePointer()
	{
		m_NextCannon = null;
		HUDButtonsManager.SetRendered(m_Pointer, false);
	}
}
