/*
 * Builds and runs a grid puzzle board made of slots that bricks are fired into.
 * BricksBoard.Initialize picks a board visual by size, creates one slot per cell centred on the
 * board, and snapshots that first arrangement so later reshuffles can be traced or undone. A brick
 * landing calls OnBrickReachedSlot, which stores the brick in its slot, checks whether every slot
 * is solved and, if not, hands control to the cannon manager. IsBusy combines a flying-brick flag,
 * a counter of moving slots and the animation state of two visual helpers. Each BricksBoardSlot
 * owns a required type, an optional placed brick and a BricksBoardSlotVis, which pins itself to
 * the board visual and plays create and collect effects.
 */
using UnityEngine;

public class BricksBoard : MonoBehaviour
{
	public BoardSpecialSlotsVis SpecialSlotsManager
	{
		get
		{
			return m_SpecialSlotsVis;
		}
	}
	public BricksBoardVis Visualization
	{
		get
		{
			return m_CreatedBoardVis;
		}
	}
	public int Width
	{
		get
		{
			// Reads the first dimension of m_Slots, so it throws until Initialize has allocated
			// the array.
			return m_Slots.GetLength(0);
		}
	}
	public int Height
	{
		get
		{
			return m_Slots.GetLength(1);
		}
	}

	void Start () {
	}

	/// <summary>
	/// CreateVisualization runs first; for an unsupported size it returns early and leaves
	/// Visualization and SpecialSlotsManager null, which IsBusy and the animation methods later
	/// dereference.
	/// </summary>
	public void Initialize(int width, int height)
	{
		CreateVisualization(width, height);

		transform.position = TDLevelManager.m_Singleton.m_BoardCenterPosition.position;

		m_Slots = new BricksBoardSlot[width, height];
        m_InitialSlotsConfig = new BricksBoardSlot[width, height];
		
		float boardSizeX = m_Slots.GetLength(0) * m_SlotSizeX;
		float boardSizeZ = m_Slots.GetLength(1) * m_SlotSizeZ;

		// Centres the grid on the board origin: for width 3, boardSizeX is 4.2 and xOffset is -2.1
		// + 0.7 = -1.4, so slot centres sit at -1.4, 0 and 1.4.
		float xOffset = -boardSizeX * 0.5f + m_SlotSizeX * 0.5f;
		float zOffset = -boardSizeZ * 0.5f + m_SlotSizeZ * 0.5f;

		float zPos = zOffset;
		for (int zIdx = 0; zIdx < m_Slots.GetLength(1); ++zIdx)
		{
			float xPos = xOffset;
			for (int xIdx = 0; xIdx < m_Slots.GetLength(0); ++xIdx)
			{
				// The z loop is outer and x inner; each slot is parented to the board so its
				// localPosition is measured from the board centre.
				m_Slots[xIdx, zIdx] = (BricksBoardSlot) Object.Instantiate(m_SlotPrefab);

				m_Slots[xIdx, zIdx].transform.parent = transform;
				m_Slots[xIdx, zIdx].transform.localPosition = new Vector3(xPos, c_SlotExtraYPos, zPos);
				xPos += m_SlotSizeX;
			}
			zPos += m_SlotSizeZ;
		}

        // The snapshot holds the same slot objects, not clones, so later swaps in m_Slots can be
        // matched back to original cells by reference.
        m_InitialSlotsConfig = GetCurrSlotsConfigCopy();
	}

	void OnDestroy()
	{
		if(FloorGridManager.m_LevelClosing)
			return;

		for (int zIdx = 0; zIdx < m_Slots.GetLength(1); ++zIdx)
		{
			for (int xIdx = 0; xIdx < m_Slots.GetLength(0); ++xIdx)
			{
				Object.Destroy(m_Slots[xIdx, zIdx].gameObject);
			}
		}
	}

	public void SkipNewPuzzleAnimAndShow()
	{
		m_SpecialSlotsVis.SkipNewPuzzleAnimAndShow();
	}

	/// <summary>
	/// Slots build their visuals from the required type they hold at this moment, so the types must
	/// be assigned before this call.
	/// </summary>
	public void InitializeAllSlots()
	{
		for (int zIdx = 0; zIdx < m_Slots.GetLength(1); ++zIdx)
		{
			for (int xIdx = 0; xIdx < m_Slots.GetLength(0); ++xIdx)
			{
				m_Slots[xIdx,zIdx].Initialize();
			}
		}
	}

	/// <summary>
	/// Linear search; the first entry with a matching type wins, and a missing type logs an error
	/// and returns null.
	/// </summary>
	public BricksBrick GetBrickPrefab(BricksBrick.EBrickTypes tpe)
	{
		for (int i = 0; i < m_BrickPrefabs.Length; i++)
		{
			if (m_BrickPrefabs[i].tpe == tpe)
			{
				return m_BrickPrefabs[i].prefab;
			}
		}

		Debug.LogError("No prefab found for given brick type");
		return null;
	}

	/// <summary>
	/// Repeats the centring from Initialize but adds the board's world position; on a 3x3 board,
	/// cell (0, 2) is at position + (-1.4, 0.5, 1.4).
	/// </summary>
	public Vector3 GetSlotPosition(int x, int z)
	{
		float boardSizeX = m_Slots.GetLength(0) * m_SlotSizeX;
		float boardSizeZ = m_Slots.GetLength(1) * m_SlotSizeZ;

		float xOffset = -boardSizeX * 0.5f + m_SlotSizeX * 0.5f;
		float zOffset = -boardSizeZ * 0.5f + m_SlotSizeZ * 0.5f;

		return transform.position + new Vector3(xOffset + m_SlotSizeX * x, c_SlotExtraYPos, zOffset + m_SlotSizeZ * z);
	}

	public BricksBoardSlot GetSlot(int x, int z)
	{
		return m_Slots[x,z];
	}

	public bool IsBusy()
	{
		// True while a brick is in flight, the board visual animates, any slot is moving, or the
		// special slots animate.
		return m_IsBrickFlying || Visualization.IsAnimating() || m_NumMovingSlots > 0 || SpecialSlotsManager.IsAnimating();
	}

	public void OnBrickMovementStart()
	{
		m_IsBrickFlying = true;
	}

	public void OnSlotMovementStart()
	{
		++m_NumMovingSlots;
	}

	/// <summary>
	/// Clamped at zero so that an unmatched end call cannot leave a negative count that would
	/// absorb a later start and report idle during a move.
	/// </summary>
	public void OnSlotMovementEnded()
	{
		--m_NumMovingSlots;
		if (m_NumMovingSlots < 0)
		{
			m_NumMovingSlots = 0;
		}
	}

	/// <summary>
	/// Bricks for which IsBoardChangingBrick is true are neither stored in the slot nor shown on
	/// the board visual, but they still go through the solve check and clear the flying flag.
	/// </summary>
	public void OnBrickReachedSlot(int slot_x, int slot_z, BricksBrick brick)
	{
		if (!brick.IsBoardChangingBrick())
		{
			m_Slots[slot_x, slot_z].SetBrick(brick);
			m_CreatedBoardVis.OnBrickRechedSlot(brick.transform.position);
		}

		// The cannon manager is notified and checks for failure only while the board is still
		// unsolved.
		if (!ReportPuzzleSolvedIfNeeded())
		{
			TDLevelManager.m_Singleton.CannonManager.OnBrickReachedSlot();
			TDLevelManager.m_Singleton.CannonManager.ReportPuzzleFailedIfNeeded();
			TDLevelManager.m_Singleton.CannonManager.UpdateShootableCanonsHelperVis(false);
		}
		m_IsBrickFlying = false;

		// Tutorial and SolutionShower are Unity objects here, so the test skips them when they are
		// null or destroyed.
		if (BricksGameModeManager.m_Singleton.Tutorial)
		{
			BricksGameModeManager.m_Singleton.Tutorial.OnBrickReachedBoard(slot_x, slot_z, brick);
		}
		if (TDLevelManager.m_Singleton.SolutionShower)
		{
			TDLevelManager.m_Singleton.SolutionShower.OnBrickReachedBoard(slot_x, slot_z, brick);
		}
	}

	/// <summary>
	/// Stops at the first unsolved slot; nothing prevents a repeat, so every call on a fully solved
	/// board calls OnPuzzleSuccess again.
	/// </summary>
	public bool ReportPuzzleSolvedIfNeeded()
	{
		for (int zIdx = 0; zIdx < m_Slots.GetLength(1); ++zIdx)
		{
			for (int xIdx = 0; xIdx < m_Slots.GetLength(0); ++xIdx)
			{
				if (m_Slots[xIdx, zIdx].IsSolved() == false)
				{
					return false;
				}
			}
		}

		BricksGameModeManager.m_Singleton.OnPuzzleSuccess();

		return true;
	}

	public int GetUnsolvedBricksNum()
	{
		int count = 0;

		for (int zIdx = 0; zIdx < m_Slots.GetLength(1); ++zIdx)
		{
			for (int xIdx = 0; xIdx < m_Slots.GetLength(0); ++xIdx)
			{
				if (m_Slots[xIdx, zIdx].IsSolved() == false)
				{
					count++;
				}
			}
		}

		return count;
	}

	/// <summary>
	/// Cells off the edge count as not empty: HasNoneOnLeft(0, z) is always false.
	/// </summary>
	public bool HasNoneOnLeft(int x, int z)
	{
		if (x == 0)
		{
			return false;
		}
		return IsNone(m_Slots[x - 1,z].RequiredBrick);
	}

	public bool HasNoneOnRight(int x, int z)
	{
		if (x == (Width - 1))
		{
			return false;
		}

		return IsNone(m_Slots[x + 1,z].RequiredBrick);
	}

	public bool IsNone(int x, int z)
	{
		return IsNone(m_Slots[x, z].RequiredBrick);
	}

	/// <summary>
	/// Treats both NONE and WIZZARD_NONE as empty, whereas BricksBoardSlot.IsSolved accepts only
	/// NONE.
	/// </summary>
	public bool IsNone(BricksBrick.EBrickTypes tpe)
	{
		if (tpe == BricksBrick.EBrickTypes.NONE)
		{
			return true;
		}

		if (tpe == BricksBrick.EBrickTypes.WIZZARD_NONE)
		{
			return true;
		}

		return false;
	}

	/// <summary>
	/// "Top" means the z + 1 neighbour; the last row has no top neighbour and returns false.
	/// </summary>
	public bool HasNoneOnTop(int x, int z)
	{
		if (z == (Height - 1))
		{
			return false;
		}
		return IsNone(m_Slots[x, z + 1].RequiredBrick);
	}

	public bool HasNoneOnBottom(int x, int z)
	{
		if (z == 0)
		{
			return false;
		}
		return IsNone(m_Slots[x, z - 1].RequiredBrick);
	}

	public bool IsFieldFree(int x, int z)
	{
		return m_Slots[x, z].IsFree();
	}

    public int GetBoardWidth()
    {
        return m_Slots.GetLength(0);
    }

    public int GetBoardHeight()
    {
        return m_Slots.GetLength(1);
    }

	/// <summary>
	/// Sets the type without building a visual, so the board can be filled in before
	/// InitializeAllSlots creates visuals.
	/// </summary>
	public void SetAllSlotsToUndefBrickType()
	{
		for (int zIdx = 0; zIdx < m_Slots.GetLength(1); ++zIdx)
		{
			for (int xIdx = 0; xIdx < m_Slots.GetLength(0); ++xIdx)
			{
				m_Slots[xIdx, zIdx].SetRequiredBrickTypeNoInit(BricksBrick.EBrickTypes.UNDEFINED);
			}
		}
	}

	/// <summary>
	/// Any cell left UNDEFINED after setup becomes NONE through the property, which does not
	/// rebuild its visual.
	/// </summary>
	public void SetAllUndefinedSlotsToNone()
	{
		for (int zIdx = 0; zIdx < m_Slots.GetLength(1); ++zIdx)
		{
			for (int xIdx = 0; xIdx < m_Slots.GetLength(0); ++xIdx)
			{
				if (m_Slots[xIdx, zIdx].RequiredBrick == BricksBrick.EBrickTypes.UNDEFINED)
				{
					m_Slots[xIdx, zIdx].RequiredBrick = BricksBrick.EBrickTypes.NONE;
				}
			}
		}
	}

	public enum BoardTypes
	{
		Standard_2x2,
		Standard_3x3,
		Standard_4x4,

		Standard_2x3,
		Standard_3x4,
		Standard_4x3,

		Count
	}

	/// <summary>
	/// Returns early on an unsupported size or a missing prefab entry, leaving both visual
	/// references unset.
	/// </summary>
	private void CreateVisualization(int width, int height)
	{
		BoardTypes tpe = BoardSizeToType(width, height);
		if (tpe == BoardTypes.Count)
		{
			return;
		}

		string path = string.Empty;
		bool found = false;
		for (int i = 0; i < m_BoardPrefabs.Length; ++i)
		{
			if (m_BoardPrefabs[i].tpe == tpe)
			{
				path = m_BoardPrefabs[i].vis_prefab_path;
				found = true;
				break;
			}
		}

		if (!found)
		{
			Debug.LogError("Board of this type has not been defined in Board Prrefab");
			return;
		}

		// Loads the board visual from Resources by the stored path; the BricksBoardVis component
		// may sit on a child of the loaded object.
		GameObject createdObj = (GameObject) Object.Instantiate(Resources.Load(path));
		m_CreatedBoardVis = (BricksBoardVis) createdObj.GetComponentInChildren(typeof(BricksBoardVis));
		
		createdObj.transform.parent = transform;
		createdObj.transform.localPosition = Vector3.zero;

		m_SpecialSlotsVis = (BoardSpecialSlotsVis)Object.Instantiate(m_SpecialSlotsVisPrefab);
		m_SpecialSlotsVis.transform.parent = transform;
	}

	/// <summary>
	/// Only six sizes have visuals; for example 2x4 logs an error and returns the Count sentinel,
	/// which CreateVisualization treats as "no visual".
	/// </summary>
	private BoardTypes BoardSizeToType(int width, int height)
	{
		if ((width == 2) && (height == 2))
		{
			return BoardTypes.Standard_2x2;
		}
		if ((width == 3) && (height == 3))
		{
			return BoardTypes.Standard_3x3;
		}
		if ((width == 4) && (height == 4))
		{
			return BoardTypes.Standard_4x4;
		}
		if ((width == 2) && (height == 3))
		{
			return BoardTypes.Standard_2x3;
		}
		if ((width == 3) && (height == 4))
		{
			return BoardTypes.Standard_3x4;
		}
		if ((width == 4) && (height == 3))
		{
			return BoardTypes.Standard_4x3;
		}

		Debug.LogError("This board type has no visualization");
		return BoardTypes.Count;
	}

	public void StartFinishedPuzzleAnim()
	{
		for (int zIdx = 0; zIdx < m_Slots.GetLength(1); ++zIdx)
		{
			for (int xIdx = 0; xIdx < m_Slots.GetLength(0); ++xIdx)
			{
				m_Slots[xIdx, zIdx].StartPuzzleFinishedAnim();
			}
		}

		Visualization.StartFinishedPuzzleAnim();
		SpecialSlotsManager.StartFinishedPuzzleAnim();
	}

	/// <summary>
	/// Slots move their visuals onto the board visual first, so the board's animation carries them
	/// along.
	/// </summary>
	public void StartNewPuzzleAnim()
	{
		for (int zIdx = 0; zIdx < m_Slots.GetLength(1); ++zIdx)
		{
			for (int xIdx = 0; xIdx < m_Slots.GetLength(0); ++xIdx)
			{
				m_Slots[xIdx, zIdx].StartNewPuzzleAnim();
			}
		}

		Visualization.StartNewPuzzleAnim();
		SpecialSlotsManager.StartNewPuzzleAnim();
	}

	/// <summary>
	/// Reverses StartNewPuzzleAnim by returning each slot visual to its own slot.
	/// </summary>
	public void OnNewPuzzleAnimResizeEneded()
	{
		for (int zIdx = 0; zIdx < m_Slots.GetLength(1); ++zIdx)
		{
			for (int xIdx = 0; xIdx < m_Slots.GetLength(0); ++xIdx)
			{
				m_Slots[xIdx, zIdx].OnNewPuzzleAnimResizeEneded();
			}
		}
		
		TDLevelManager.m_Singleton.CannonManager.UpdateShootableCanonsHelperVis(false);
	}

	/// <summary>
	/// Matches by reference; a slot not on the board yields (-1, -1).
	/// </summary>
	public Point2 GetSlotBoardPosition(BricksBoardSlot slot)
	{
		for (int zIdx = 0; zIdx < m_Slots.GetLength(1); ++zIdx)
		{
			for (int xIdx = 0; xIdx < m_Slots.GetLength(0); ++xIdx)
			{
				if (m_Slots[xIdx, zIdx] == slot)
				{
					Point2 pt;
					pt.x = xIdx;
					pt.z = zIdx;
					return pt;
				}
			}
		}

		Point2 retPt;
		retPt.x = -1;
		retPt.z = -1;
		return retPt;
	}

	/// <summary>
	/// Replaces the array itself with no copy, so later changes made through either reference
	/// affect the board directly.
	/// </summary>
	public void SetCurrSlotsConfigCopyQuick(BricksBoardSlot[,] new_config)
	{
		m_Slots = new_config;
	}

	public BricksBoardSlot[,] GetSlotsConfigQuick()
	{
		return m_Slots;
	}

    /// <summary>
    /// Only cells whose slot reference differs are reassigned; each moved slot takes the position
    /// of its new cell, and when the flag is false its transform stays where it was. new_config
    /// must be at least Width by Height.
    /// </summary>
    public void SetCurrSlotsConfigCopy(BricksBoardSlot[,] new_config, bool change_slot_place_immidiate)
    {
        for (int x = 0; x < Width; ++x)
        {
            for (int z = 0; z < Height; ++z)
            {
                if (m_Slots[x, z] != new_config[x, z])
                {
                    Vector3 slotPos = GetSlotPosition(x, z);

                    m_Slots[x, z] = new_config[x, z];
                    if (change_slot_place_immidiate)
                    {
                        m_Slots[x, z].ChangeSlotPlaceImmidiate(slotPos);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Shallow copy: a new array that holds the same slot objects.
    /// </summary>
    public BricksBoardSlot[,] GetCurrSlotsConfigCopy()
    {
        BricksBoardSlot[,] copy = new BricksBoardSlot[Width, Height];
        for (int x = 0; x < Width; ++x)
        {
            for (int z = 0; z < Height; ++z)
            {
                copy[x, z] = m_Slots[x, z];
            }
        }
        return copy;
    }

	/// <summary>
	/// Finds where the slot first placed at (initial_x, initial_z) now sits; if it is not found,
	/// out_x and out_z keep the caller's values, which is why they are ref rather than out.
	/// </summary>
	public void GetSlotsCurrentPosFromInitialConfigPos(int initial_x, int initial_z, ref int out_x, ref int out_z)
	{
		BricksBoardSlot slot = m_InitialSlotsConfig[initial_x, initial_z];
		for (int x = 0; x < Width; ++x)
		{
			for (int z = 0; z < Height; ++z)
			{
				if (slot == m_Slots[x,z])
				{
					out_x = x;
					out_z = z;
					return;
				}
			}
		}
	}

    /// <summary>
    /// Moves every slot that has been displaced back to its original cell at once.
    /// </summary>
    public void SetInitialSlotsConfig()
    {
        SetCurrSlotsConfigCopy(m_InitialSlotsConfig, true);
    }

    public void SetSlotsUnclickable()
    {
        for (int x = 0; x < Width; ++x)
        {
            for (int z = 0; z < Height; ++z)
            {
                m_Slots[x, z].SetClickable(false);
            }
        }
    }

	public int GetSizeSum()
	{
		return Width + Height;
	}

	/// <summary>
	/// Indexed [x, z], with x in [0, Width) and z in [0, Height).
	/// </summary>
	private BricksBoardSlot[,] m_Slots;
    private BricksBoardSlot[,] m_InitialSlotsConfig;
	public BricksPrefab[] m_BrickPrefabs;
	public BricksBoardSlot m_SlotPrefab;
	public BoardPrefab[] m_BoardPrefabs;
	public const float m_SlotSizeX = 1.4f;
	public const float m_SlotSizeZ = 1.4f;
	private BricksBoardVis m_CreatedBoardVis;
	public BoardSpecialSlotsVis m_SpecialSlotsVisPrefab;
	private BoardSpecialSlotsVis m_SpecialSlotsVis;
	/// <summary>
	/// Set by OnBrickMovementStart and cleared only in OnBrickReachedSlot.
	/// </summary>
	private bool m_IsBrickFlying;
	private int m_NumMovingSlots;

	private const float c_SlotExtraYPos = 0.5f;

}

[System.Serializable]
public class BricksBoardSlot_vis
{
	public BricksBoardSlotVis vis_prefab;
	public BricksBrick.EBrickTypes tpe = BricksBrick.EBrickTypes.UNDEFINED;
}

public class BricksBoardSlot : IClickableObject
{
	public BricksBrick.EBrickTypes RequiredBrick
	{
		get
		{
			return m_RequiredType;
		}
		set
		{
			m_RequiredType = value;
		}
	}

	public override void Start ()
	{
		base.Start();

		m_ReactOnlyToClicks = true;
	}

	/// <summary>
	/// Sets m_Initialized before building the visual, and from then on IsFree checks for a placed
	/// brick instead of the required type.
	/// </summary>
	public void Initialize()
	{
		m_Initialized = true;
		CreateVisualization();
	}

	public override void OnDestroy()
	{
		if(FloorGridManager.m_LevelClosing)
			return;

		DestroyVisualization();
		base.OnDestroy ();
	}

	/// <summary>
	/// The first entry matching the required type decides: a null prefab there means no visual and
	/// no error, while no entry at all logs an error with the slot's grid position.
	/// </summary>
	private void CreateVisualization()
	{
		for (int i = 0; i < m_VisPrefabs.Length; i++)
		{
			if (m_VisPrefabs[i].tpe == m_RequiredType)
			{
				if (m_VisPrefabs[i].vis_prefab != null)
				{
					m_Visualization = (BricksBoardSlotVis)Object.Instantiate(m_VisPrefabs[i].vis_prefab, transform.position, transform.rotation);
					// Start is called at once so the visual's pin records the slot position it was
					// spawned at before it is reparented; its own guard skips Unity's later call.
					m_Visualization.Start();
					m_Visualization.transform.parent = transform;
				}
				return;
			}
		}

		Point2 pt = TDLevelManager.m_Singleton.Board.GetSlotBoardPosition(this);
		Debug.LogError("Missing visuazlization BrickBoardSlot " + m_RequiredType.ToString() + "on pos x " + pt.x + " y " + pt.z);
	}

	private void DestroyVisualization()
	{
		if (m_Visualization != null)
		{
			Object.Destroy(m_Visualization.gameObject);
			m_Visualization = null;
		}
	}

	/// <summary>
	/// Wizard bricks are not kept: WIZZARD turns the slot into ANY with a create effect, and
	/// WIZZARD_NONE turns it into NONE with no effect.
	/// </summary>
	public void SetBrick(BricksBrick brick)
	{
		if (brick.m_Type == BricksBrick.EBrickTypes.WIZZARD)
		{
			ChangeSlotType(BricksBrick.EBrickTypes.ANY, true);
			return ;
		}
		else if (brick.m_Type == BricksBrick.EBrickTypes.WIZZARD_NONE)
		{
			ChangeSlotType(BricksBrick.EBrickTypes.NONE, false);
			return ;
		}

		m_Brick = brick;
		m_Brick.transform.parent = transform;

		Vector3 pos = m_Brick.transform.localPosition;
		m_Brick.transform.localPosition = pos;

		if (m_Visualization != null)
		{
			m_Visualization.PlayCollectedAnimAndDestroySelf();
			// The visual destroys itself after its effect, so the reference is dropped here; the
			// slot then counts as solved because m_Brick is set.
			m_Visualization = null;
		}
	}

	public void RemoveBrickAndRecreateVis(BricksBrick.EBrickTypes tpe)
	{
		m_Brick = null;
		m_RequiredType = tpe;

		DestroyVisualization();
		CreateVisualization();
	}

	/// <summary>
	/// Before Initialize, a slot is free only if its required type is UNDEFINED, NONE, WIZZARD or
	/// WIZZARD_NONE; afterwards it is free when no brick is placed.
	/// </summary>
	public bool IsFree()
	{
		if (m_Initialized)
		{
			return m_Brick == null;
		}
		else
		{
			return (m_RequiredType == BricksBrick.EBrickTypes.UNDEFINED) ||
				   (m_RequiredType == BricksBrick.EBrickTypes.NONE) ||
				   (m_RequiredType == BricksBrick.EBrickTypes.WIZZARD) ||
				   (m_RequiredType == BricksBrick.EBrickTypes.WIZZARD_NONE);
		}
	}

	public void SetRequiredBrickTypeNoInit(BricksBrick.EBrickTypes required_type)
	{
		m_RequiredType = required_type;
	}

	/// <summary>
	/// A slot without a brick is solved only when its type is NONE; ANY, WIZZARD_NONE and UNDEFINED
	/// slots stay unsolved.
	/// </summary>
	public bool IsSolved()
	{
		if (m_Brick != null)
		{
			return true;
		}
		else if (m_RequiredType == BricksBrick.EBrickTypes.NONE)
		{
			return true;
		}
		return false;
	}

	void Update()
	{
		if (m_State == EState.Idle)
		{
			return;
		}

		if (m_State == EState.MovingAnim)
		{
			UpdateMovingToAnim();
		}
	}

	/// <summary>
	/// Moves at constant speed and clamps the last step to the remaining distance so the slot lands
	/// exactly; 1.4 units over 0.5 s gives 2.8 units/s, about 0.047 per frame at 60 fps.
	/// </summary>
	void UpdateMovingToAnim()
	{
		float moveAmount = (Time.deltaTime * m_MoveAnimSpeed);
		bool isEnded = false;

		if (moveAmount > m_MoveAnimDist)
		{
			moveAmount = m_MoveAnimDist;
			isEnded = true;
		}

		transform.Translate(m_MoveAnimDir * moveAmount);

		m_MoveAnimDist -= moveAmount;
		if (isEnded)
		{
			FinishMoveAnim();
		}
	}

	/// <summary>
	/// Feedback prefers the visual, then the brick, and finally spawns a one-off effect on an empty
	/// cell.
	/// </summary>
	public void PlayWrongColorAnim()
	{
        if (m_Visualization)
        {
            m_Visualization.PlayWrongColorAnim();
        }
		else if (m_Brick != null)
		{
			m_Brick.PlayWrongColorAnim();
		}
        else
        {
            // Assumes the effect prefab carries a UIPanel, because GetComponent's result is used
            // without a check.
            SelfDestroyer effect = (SelfDestroyer)Object.Instantiate(m_EmptyFieldWrongSlotEffectPrefab, transform.position, Quaternion.identity);

            UIPanel panel = effect.GetComponent<UIPanel>();
            panel.BringIn();
        }
	}

	public void StartPuzzleFinishedAnim()
	{
		if (m_Brick != null)
		{
			m_Brick.StartPuzzleFinishedAnim();
		}
	}

	public void StartNewPuzzleAnim()
	{
		if (m_Visualization != null)
		{
			m_Visualization.transform.parent = TDLevelManager.m_Singleton.Board.Visualization.transform;
		}
	}

	public void OnNewPuzzleAnimResizeEneded()
	{
		if (m_Visualization != null)
		{
			m_Visualization.transform.parent = transform;
		}
	}

	public void ChangeSlotType(BricksBrick.EBrickTypes new_type, bool play_create_effect)
	{
		// An unchanged type returns at once, so no visual is rebuilt and no create effect plays.
		if (new_type == m_RequiredType)
		{
			return;
		}

		m_RequiredType = new_type;

		DestroyVisualization();
		CreateVisualization();

		if (play_create_effect)
		{
			if (m_Visualization != null)
			{
				m_Visualization.PlayCreateSelfEffect();
			}
		}
	}

	public override bool HandleObjectClicked(TDClickManager.CTouch touch_info)
	{
		// Clicks during board animation are swallowed by returning true without firing.
		if (TDLevelManager.m_Singleton.Board.Visualization.IsAnimating())
		{
			return true;
		}

		Point2 pt = TDLevelManager.m_Singleton.Board.GetSlotBoardPosition(this);

		// The universal cannon at index 0 fires at this slot's current grid cell.
		CannonBase cannon = TDLevelManager.m_Singleton.CannonManager.GetCannon(CannonBase.EShootOrientation.UNIVERSAL, 0);
		cannon.ShotUniversalBrickToSlot(pt.x, pt.z);

		return true;
	}

	public void ChangeSlotPlaceImmidiate(Vector3 new_pos)
	{
		transform.position = new_pos;

        // Only one follower is moved, the visual taking precedence over the brick, matching the
        // other movement methods.
        if (m_Visualization)
        {
            m_Visualization.ChangePlaceWithoutAnim(new_pos);
        }
		else if(m_Brick != null)
		{
			m_Brick.ChangePlaceWithoutAnim(new_pos);
		}
	}

	public void ChangeSlotPlaceWithAnim(Vector3 new_pos, float move_time)
	{
		// Distance and speed are taken before normalising, so speed = distance / move_time and the
		// direction becomes a unit vector.
		m_MoveAnimDir = new_pos - transform.position;
		m_MoveAnimDist = m_MoveAnimDir.magnitude;
		m_MoveAnimSpeed = m_MoveAnimDist / move_time;
		m_MoveAnimDir.Normalize();

		// Each start increments the board's moving count, and FinishMoveAnim decrements it once
		// the move completes.
		TDLevelManager.m_Singleton.Board.OnSlotMovementStart();
		if (m_Visualization)
		{
			m_Visualization.OnSlotMovementStart();
		}
		else if (m_Brick != null)
		{
			m_Brick.OnSlotMovementStart();
		}


		m_State = EState.MovingAnim;
	}

    void FinishMoveAnim()
    {
        TDLevelManager.m_Singleton.Board.OnSlotMovementEnded();

        if (m_Visualization)
        {
            m_Visualization.OnSlotMovementEnd(transform.position);
        }
        else if(m_Brick != null)
        {
            m_Brick.OnSlotMovementEnd(transform.position);
        }

		m_State = EState.Idle;
    }

	#region vars

	private enum EState
	{
		Idle, 
		MovingAnim
	}

	private EState m_State = EState.Idle;
	private BricksBrick.EBrickTypes m_RequiredType = BricksBrick.EBrickTypes.UNDEFINED;
	public BricksBoardSlot_vis[] m_VisPrefabs;
	private BricksBoardSlotVis m_Visualization;
	private BricksBrick m_Brick;
	private bool m_Initialized;

	private Vector3 m_MoveAnimDir = Vector3.zero;
	private float m_MoveAnimDist;
	private float m_MoveAnimSpeed;

	public SelfDestroyer m_EmptyFieldWrongSlotEffectPrefab;

	#endregion
}

public class BricksBoardSlotVis : MonoBehaviour, BricksBoardVis_vertex_pin_listner
{
	private enum EState
	{
		Playing_create_effect,
		Playing_end_effect,
		Idle
	}

	/// <summary>
	/// Guarded because BricksBoardSlot calls Start right after Instantiate and Unity calls it again
	/// later.
	/// </summary>
	public void Start()
	{
		if (m_Started)
		{
			return;
		}
		m_Started = true;

		m_Sprite = (PackedSprite)GetComponentInChildren(typeof(PackedSprite));
		m_Sprite.Start();

		if (m_Sprite.GetCurAnim() != null)
		{
			float fr = m_Sprite.GetCurAnim().framerate;
			// Varies the frame rate by up to 15% and picks a random start frame, so a 20 fps
			// sprite runs between 17 and 23 fps and neighbouring slots drift out of step.
			fr += Random.Range(-fr * 0.15f, fr * 0.15f);
			m_Sprite.GetCurAnim().framerate = fr;
			m_Sprite.SetCurFrame(Random.Range(0, m_Sprite.GetCurAnim().GetFrameCount()));
		}

		m_VisualizationResizer = (PingPongResizer)GetComponent(typeof(PingPongResizer));

		m_VisualziationPin = new BricksBoardVis_vertex_pin(this);
		m_VisualziationPin.SetNewInitialPosiotion(transform.position);

		TDLevelManager.m_Singleton.Board.Visualization.AddPin(m_VisualziationPin);

		// Disabled so Update runs only while an effect is playing.
		enabled = false;

		if (m_CreateSelfEffectParent != null)
		{
			Component[] ps = m_CreateSelfEffectParent.GetComponentsInChildren(typeof(ParticleSystem));
			m_CreateSelfParticleSystems = new ParticleSystem[ps.Length];
			for (int i = 0; i < ps.Length; ++i)
			{
				m_CreateSelfParticleSystems[i] = (ParticleSystem)ps[i];
			}
		}
	}

	/// <summary>
	/// Polls the particle systems each frame: after the collect effect the object is destroyed, and
	/// after the create effect the sprite is shown again.
	/// </summary>
	private void Update()
	{
		if (m_State == EState.Playing_end_effect)
		{
			bool allFinished = true;

			if (m_DestroyEffect != null)
			{
				if (m_DestroyEffect.isPlaying)
				{
					allFinished = false;
				}
			}
			if (m_DestroyEffect2 != null)
			{
				if (m_DestroyEffect2.isPlaying)
				{
					allFinished = false;
				}
			}

			if (allFinished)
			{
				Object.Destroy(gameObject);
			}
		}
		else if (m_State == EState.Playing_create_effect)
		{
			bool allFinished = true;

			for (int i = 0; i < m_CreateSelfParticleSystems.Length; ++i)
			{
				if (m_CreateSelfParticleSystems[i].isPlaying)
				{
					allFinished = false;
				}
			}

			if (allFinished)
			{
				m_State = EState.Idle;
				enabled = false;
				m_Sprite.renderer.enabled = true;
			}
		}
	}

	private void OnDestroy()
	{
		if(FloorGridManager.m_LevelClosing)
			return;

		TDLevelManager.m_Singleton.Board.Visualization.RemovePin(m_VisualziationPin);
	}

	/// <summary>
	/// Called by the board visual's pin, so the sprite follows the pin's movement.
	/// </summary>
	public void OnPinPosChanged(Vector3 new_pos)
	{
		transform.position = new_pos;
	}

	public void PlayCreateSelfEffect()
	{
		if (m_CreateEffectSound != null)
		{
			GameSoundManager.GetPointer().PlaySound2DOnce(m_CreateEffectSound, 100, true, false);
		}
		// With no create particles, only the sound plays and the sprite stays visible.
		if (m_CreateSelfParticleSystems == null || m_CreateSelfParticleSystems.Length == 0)
		{
			return;
		}

		m_State = EState.Playing_create_effect;
		m_Sprite.renderer.enabled = false;
		enabled = true;

		for (int i = 0; i < m_CreateSelfParticleSystems.Length; ++i)
		{
			m_CreateSelfParticleSystems[i].Play();
		}
	}

	public void PlayCollectedAnimAndDestroySelf()
	{
		m_State = EState.Playing_end_effect;

		int lvl = TDLevelManager.m_Singleton.CurrBoardNumber;
		AudioClip[] sounds = m_CollectedSounds;
		float snd_volume = m_CollectedSoundsVolume;
		// Odd board numbers use the second sound set and its volume.
		if (lvl % 2 == 1)
		{
			sounds = m_CollectedSounds2;
			snd_volume = m_CollectedSounds2Volume;
		}

		m_Sprite.renderer.enabled = false;
		if (m_DestroyEffect != null)
		{
			m_DestroyEffect.Play();
			enabled = true;
		}
		if (m_DestroyEffect2 != null)
		{
			m_DestroyEffect2.Play();
			enabled = true;
		}

		int totalBoardSlots = TDLevelManager.m_Singleton.Board.Width *
							  TDLevelManager.m_Singleton.Board.Height;
		int unsolvedBoardSlots = TDLevelManager.m_Singleton.Board.GetUnsolvedBricksNum();

		// The caller has already stored the brick, so this slot counts as solved. Fewer unsolved
		// slots pick later clips: with 9 slots, 4 clips and 3 unsolved, 3/9 * 4 = 1.33 truncates
		// to 1, and the index becomes 4 - 1 - 1 = 2.
		int index = (int)(((float)unsolvedBoardSlots / (float)totalBoardSlots) * sounds.Length);
		index = sounds.Length - 1 - index;

		AudioSource src = GameSoundManager.GetPointer().PlaySound2DOnce(sounds[index], 129, true, false);
		src.volume = snd_volume;

		// If no destroy effect started and nothing else left the component enabled, no Update will
		// destroy the object, so it is destroyed now.
		if (enabled == false)
		{
			Object.Destroy(gameObject);
		}
	}

	public void PlayWrongColorAnim()
	{
		m_VisualizationResizer.Enable(1);
	}

	public void ChangePlaceWithoutAnim(Vector3 new_pos)
	{
		m_VisualziationPin.SetNewInitialPosiotion(new_pos);
	}

	/// <summary>
	/// The pin is disabled during a slot move so the board visual does not pull the sprite back;
	/// OnSlotMovementEnd resets and re-enables it at the new position.
	/// </summary>
	public void OnSlotMovementStart()
	{
		m_VisualziationPin.SetEnabled(false);
	}

	public void OnSlotMovementEnd(Vector3 new_pos)
	{
		m_VisualziationPin.SetNewInitialPosiotion(new_pos);
		m_VisualziationPin.SetEnabled(true);
	}

	private BricksBoardVis_vertex_pin m_VisualziationPin;
	private PingPongResizer m_VisualizationResizer;
	private bool m_Started;
	private EState m_State = EState.Idle;
	public ParticleSystem m_DestroyEffect;
	public ParticleSystem m_DestroyEffect2;
	public Transform m_CreateSelfEffectParent;
	private ParticleSystem[] m_CreateSelfParticleSystems;
	private PackedSprite m_Sprite;
	public AudioClip[] m_CollectedSounds;
	public float m_CollectedSoundsVolume = 1;
	public AudioClip[] m_CollectedSounds2;
	public float m_CollectedSounds2Volume = 0.9f;
	public AudioClip m_CreateEffectSound;
}
