using UnityEngine;

// shows the next shot of the board's recorded solution with its pointer: the cannon whose front brick comes next in the
// board's countdown of shots (each brick's shoots_remaining_after), for a universal brick the slot it goes to; it follows
// the player's shots, and once a shot leaves the solution it points at the restart button
public class SolutionShower : BricksTutorialBase
{
	public Transform m_Pointer;

	private CannonBase m_NextCannon;
	private CannonBase.SimulationBrick m_NextBrick;
	private CannonBase.SimulationBrick m_FiredBrick;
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

	// the shot keeps to the solution when its brick's count is the number of bricks left after it
	public override void OnCannonFired(CannonBase.EShootOrientation orient, int line)
	{
		CannonBase cannon = TDLevelManager.m_Singleton.CannonManager.GetCannon(orient, line);
		m_FiredBrick = cannon.GetSimulationBricksList()[cannon.GetSimulationBricksNum() - cannon.Bricks.Count - 1];
		if (m_FiredBrick.shoots_remaining_after != GetBricksLeft())
			m_OffSolution = true;
		HidePointer();
	}

	public override void OnBrickReachedBoard(int slot_x, int slot_z, BricksBrick brick)
	{
		// a universal brick must reach its slot (a board-changing one reports none)
		if (brick.m_IsShotFromUniversalCannon && slot_x >= 0 && (slot_x != m_FiredBrick.board_x || slot_z != m_FiredBrick.board_z))
			m_OffSolution = true;
		ShowNextShot();
	}

	private void ShowNextShot()
	{
		HidePointer();

		int bricks_left = GetBricksLeft();
		if (bricks_left == 0)
			return;
		CannonBase[][] cannons = TDLevelManager.m_Singleton.CannonManager.GetCannons();
		for (int i = 0; i < cannons.Length; i++)
		{
			for (int j = 0; j < cannons[i].Length; j++)
			{
				CannonBase cannon = cannons[i][j];
				if (cannon.IsEmpty())
					continue;
				CannonBase.SimulationBrick front = cannon.GetSimulationBricksList()[cannon.GetSimulationBricksNum() - cannon.Bricks.Count];
				if (m_NextCannon == null || front.shoots_remaining_after > m_NextBrick.shoots_remaining_after)
				{
					m_NextCannon = cannon;
					m_NextBrick = front;
				}
			}
		}

		// while the player keeps to the solution, the bricks left count down from bricks_left-1
		if (m_NextBrick.shoots_remaining_after != bricks_left - 1)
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

	private int GetBricksLeft()
	{
		int bricks_left = 0;
		CannonBase[][] cannons = TDLevelManager.m_Singleton.CannonManager.GetCannons();
		for (int i = 0; i < cannons.Length; i++)
			for (int j = 0; j < cannons[i].Length; j++)
				bricks_left += cannons[i][j].Bricks.Count;
		return bricks_left;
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
