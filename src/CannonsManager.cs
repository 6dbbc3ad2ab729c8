/*
 * Keeps every cannon around the board and turns player clicks on them into shots, one at a time.
 * Initialize builds five rows of cannons from one prefab: two rows sized by board height, two by
 * board width and a single universal cannon. Each cannon gets a pin and a hull expansion from the
 * board's visualization. Clicks wait in a queue of CachedClick entries, and Update and each new
 * click try to fire only the oldest one, and only while the board is not busy. A failed shot
 * empties the queue and blocks new clicks briefly, while board events fan out over all rows to
 * resize cannons, check for a failed puzzle and start animations.
 */
using UnityEngine;
using System.Collections.Generic;

public class CannonsManager : MonoBehaviour
{
    /// <summary>
    /// The row index is also the shoot orientation. Initialize casts each index to
    /// EShootOrientation, so GetCannon and GetCannonsOrient index rows by the enum's integer value,
    /// and row 4 holds the single universal cannon. Rows stay null until Initialize runs.
    /// </summary>
    private CannonBase[][] m_Cannons = new CannonBase[5][]; //Hor ver universal

    public CannonBase m_CannonPrefab;

    /// <summary>
    /// One queued click. A normal click keeps the touch position, and a universal click keeps a
    /// target cell in x and z, where an x of -1 means the shot goes to the board rather than to a
    /// slot.
    /// </summary>
    private class CachedClick
    {
        /// <summary>
        /// Seconds a click may wait unfired, counted down with TimeManagerTD's real-time delta.
        /// </summary>
        private const float c_TimeTillCacheRemove = 30.3f;

        public CannonBase clicked_cannon;
        public bool is_universal_click = false;
        public Vector2 click_pos = Vector2.zero;
        public int universal_click_x = -1;
        public int universal_click_z = -1;
        public float time_till_cache_remove = c_TimeTillCacheRemove;
    }

    private List<CachedClick> m_ClickCache = new List<CachedClick>(5);

    /// <summary>
    /// After a failed shot, clicks are ignored until m_InputBlockTimeLeft, counted down in Update,
    /// falls to zero or below.
    /// </summary>
    private const float c_InputBlockTimeAfterWrongShot = 0.3f; //In seconds
    public float m_InputBlockTimeLeft = 0.0f;

    void Start()
    {

    }

    /// <summary>
    /// Needs the board's size, so it must run after the board exists. Example: a board 6 wide and 8
    /// high gives rows of 8, 8, 6, 6 and 1 cannons, 29 in all.
    /// </summary>
    public void Initialize()
    {
        int width = TDLevelManager.m_Singleton.Board.GetBoardWidth();
        int height = TDLevelManager.m_Singleton.Board.GetBoardHeight();

        m_Cannons[0] = new CannonBase[height];
        m_Cannons[1] = new CannonBase[height];

        m_Cannons[2] = new CannonBase[width];
        m_Cannons[3] = new CannonBase[width];

        m_Cannons[4] = new CannonBase[1];

        for (int i = 0; i < 5; i++)
        {
            CannonBase.EShootOrientation orient = (CannonBase.EShootOrientation)i;

            for (int j = 0; j < m_Cannons[i].Length; j++)
            {
                CannonBase cannon = (CannonBase)Instantiate(m_CannonPrefab);
                cannon.Initialize(orient, j, GetPin(orient), GetHullExpand(orient));

                m_Cannons[i][j] = cannon;
            }
        }
    }

    /// <summary>
    /// While the level is closing the cannons are left alone; otherwise each cannon object is
    /// destroyed and its row released.
    /// </summary>
    void OnDestroy()
    {
        if (FloorGridManager.m_LevelClosing)
            return;

        for (int i = 0; i < 5; i++)
        {
            for (int j = 0; j < m_Cannons[i].Length; j++)
                Destroy(m_Cannons[i][j].gameObject);

            m_Cannons[i] = null;
        }
    }

    /// <summary>
    /// Bricks run 1.5 times faster while any click is waiting in the queue.
    /// </summary>
    public float GetBricksSpeedMul()
    {
        if (m_ClickCache.Count > 0)
            return 1.5f;

        return 1.0f;
    }

    /// <summary>
    /// Clicks made during the input block are dropped, not queued. Trying at once lets a click fire
    /// immediately when the queue was empty and the board idle; otherwise it waits behind older
    /// clicks.
    /// </summary>
    public void CacheCannonClick(CannonBase cannon, Vector2 touch_pos)
    {
        if (m_InputBlockTimeLeft > 0.0f)
            return;

        CachedClick click = new CachedClick();
        click.clicked_cannon = cannon;
        click.click_pos = touch_pos;

        m_ClickCache.Add(click);

        TryFireFirstCachedShot();
    }

    /// <summary>
    /// Like CacheCannonClick but records a target cell; an x of -1 aims at the board instead of a
    /// slot.
    /// </summary>
    public void CacheUniversalCannonClick(CannonBase cannon, int x, int z)
    {
        if (m_InputBlockTimeLeft > 0.0f)
            return;

        CachedClick click = new CachedClick();
        click.clicked_cannon = cannon;
        click.is_universal_click = true;
        click.universal_click_x = x;
        click.universal_click_z = z;

        m_ClickCache.Add(click);

        TryFireFirstCachedShot();
    }

    /// <summary>
    /// Retrying every frame is what fires queued clicks once the board stops being busy.
    /// </summary>
    void Update()
    {
        if (m_InputBlockTimeLeft > 0.0f)
            m_InputBlockTimeLeft -= Time.deltaTime;

        TryFireFirstCachedShot();
        UpdateCacheTimesAndRemoveOld();
    }

    /// <summary>
    /// Fires at most the oldest click per call, so clicks keep their order. Success removes that
    /// entry; failure discards every queued click and blocks input for
    /// c_InputBlockTimeAfterWrongShot seconds. Example: three clicks queue while the board is busy;
    /// when it frees up, the first fires and the next frames fire the other two, unless one fails,
    /// which drops the rest.
    /// </summary>
    private void TryFireFirstCachedShot()
    {
        if (m_ClickCache.Count == 0)
            return;

        if (TDLevelManager.m_Singleton.Board.IsBusy())
            return;

        CachedClick click = m_ClickCache[0];

        if (click.is_universal_click)
        {
            if (click.universal_click_x == -1)
            {
                if (click.clicked_cannon.PerformCachedShotUniversalBrickToBoard())
                    m_ClickCache.RemoveAt(0);
                else
                {
                    m_InputBlockTimeLeft = CannonsManager.c_InputBlockTimeAfterWrongShot;
                    m_ClickCache.Clear();
                }
            }
            else if (click.clicked_cannon.PerformCachedShotUniversalBrickToSlot(click.universal_click_x, click.universal_click_z))
                m_ClickCache.RemoveAt(0);
            else
            {
                m_InputBlockTimeLeft = CannonsManager.c_InputBlockTimeAfterWrongShot;
                m_ClickCache.Clear();
            }
        }
        else if (click.clicked_cannon.PerformCachedShot(click.click_pos))
            m_ClickCache.RemoveAt(0);
        else
        {
            m_InputBlockTimeLeft = CannonsManager.c_InputBlockTimeAfterWrongShot;
            m_ClickCache.Clear();
        }
    }

    /// <summary>
    /// Stepping i back after RemoveAt keeps the loop from skipping the entry that moved into the
    /// removed index.
    /// </summary>
    private void UpdateCacheTimesAndRemoveOld()
    {
        for (int i = 0; i < m_ClickCache.Count; i++)
        {
            m_ClickCache[i].time_till_cache_remove -= TimeManagerTD.GetPointer().GetRealTimeDelta(); 
            if (m_ClickCache[i].time_till_cache_remove < 0.0f)
            {
                m_ClickCache.RemoveAt(i);
                i--;
            }
        }
    }

    /// <summary>
    /// Each direction takes the opposite side's line: LEFT uses the right line, RIGHT the left, TOP
    /// the bottom and BOTTOM the top. Any other orientation, the universal one included, gets 0.
    /// </summary>
    private float GetHullExpand(CannonBase.EShootOrientation orient)
    {
        if (orient == CannonBase.EShootOrientation.LEFT)
            return TDLevelManager.m_Singleton.Board.Visualization.m_CannonRightLine_HullExpand;

        if (orient == CannonBase.EShootOrientation.RIGHT)
            return TDLevelManager.m_Singleton.Board.Visualization.m_CannonLeftLine_HullExpand;

        if (orient == CannonBase.EShootOrientation.TOP)
            return TDLevelManager.m_Singleton.Board.Visualization.m_CannonBottomLine_HullExpand;

        if (orient == CannonBase.EShootOrientation.BOTTOM)
            return TDLevelManager.m_Singleton.Board.Visualization.m_CannonTopLine_HullExpand;

        return 0.0f;
     }

    /// <summary>
    /// Same opposite-side mapping as GetHullExpand; UNIVERSAL has its own pin and any other value
    /// falls back to the bottom line.
    /// </summary>
    private Transform GetPin(CannonBase.EShootOrientation orient)
    {
        if (orient == CannonBase.EShootOrientation.LEFT)
            return TDLevelManager.m_Singleton.Board.Visualization.m_CannonRightLineCenter;

        if (orient == CannonBase.EShootOrientation.RIGHT)
            return TDLevelManager.m_Singleton.Board.Visualization.m_CannonLeftLineCenter;

        if (orient == CannonBase.EShootOrientation.TOP)
            return TDLevelManager.m_Singleton.Board.Visualization.m_CannonBottomLineCenter;

        if (orient == CannonBase.EShootOrientation.BOTTOM)
            return TDLevelManager.m_Singleton.Board.Visualization.m_CannonTopLineCenter;

        if (orient == CannonBase.EShootOrientation.UNIVERSAL)
            return TDLevelManager.m_Singleton.Board.Visualization.m_CannonUniversalLineCenter;

        return TDLevelManager.m_Singleton.Board.Visualization.m_CannonBottomLineCenter;
    }

    public CannonBase GetUniversalCannon()
    {
        return m_Cannons[4][0];
    }

    public CannonBase GetCannon(CannonBase.EShootOrientation orient, int idx)
    {
        return m_Cannons[(int)orient][idx];
    }

    /// <summary>
    /// Row 1 for the right direction, row 0 otherwise; x_idx must lie within that row, whose length
    /// Initialize set from board height.
    /// </summary>
    public CannonBase GetCannonX(int x_idx, bool direction_right)
    {
        if (direction_right)
            return m_Cannons[1][x_idx];
        else
            return m_Cannons[0][x_idx];
    }

    /// <summary>
    /// Row 2 for the top direction, row 3 otherwise; z_idx must lie within the board width that
    /// sized those rows.
    /// </summary>
    public CannonBase GetCannonZ(int z_idx, bool direction_top)
    {
        if (direction_top)
            return m_Cannons[2][z_idx];
        else
            return m_Cannons[3][z_idx];
    }

    public CannonBase[] GetCannonsOrient(CannonBase.EShootOrientation orient)
    { 
        return m_Cannons[(int)orient];
    }

    /// <summary>
    /// Returns the live array itself, so callers share this manager's rows.
    /// </summary>
    public CannonBase[][] GetCannons()
    {
        return m_Cannons;
    }

    public void UpdateShootableCanonsHelperVis(bool show_instant)
    {
        for (int i = 0; i < 5; i++)
        {
            for (int j = 0; j < m_Cannons[i].Length; j++)
            {
                m_Cannons[i][j].UpdateShootableHelperVis(show_instant);
            }
        }
    }

	public void OnBrickReachedSlot()
	{
        AdjustCannonSizesToBoardSituation();
	}

    /// <summary>
    /// Checks for a failed puzzle before resizing cannons to the restored board.
    /// </summary>
    public void OnActionUndone()
	{
        ReportPuzzleFailedIfNeeded();

        AdjustCannonSizesToBoardSituation();
	}

    private void AdjustCannonSizesToBoardSituation()
    {
        for (int i = 0; i < 5; i++)
        {
            for (int j = 0; j < m_Cannons[i].Length; j++)
            {
                m_Cannons[i][j].AdjustSizeToBoardSituation();
            }
        }
    }

    /// <summary>
    /// Two passes over every row. The first returns early as noted below, and the second reports
    /// failure at the first blocked cannon and stops, so OnPuzzleFailed runs at most once per call.
    /// </summary>
    public void ReportPuzzleFailedIfNeeded()
    {
        // if any of the cannons has furry that changes board situation (can free up able to shoot slot) then don't check as puzzle finished
        for (int current_cannon_orientation_idx = 0; current_cannon_orientation_idx < 5; current_cannon_orientation_idx++)
        {
            for (int current_cannon_idx = 0; current_cannon_idx < m_Cannons[current_cannon_orientation_idx].Length; current_cannon_idx++)
            {
                if (m_Cannons[current_cannon_orientation_idx][current_cannon_idx].HasBoardChangingFurry())
                    return;
            }
        }

        for (int current_cannon_orientation_idx = 0; current_cannon_orientation_idx < 5; current_cannon_orientation_idx++)
        {
            for (int current_cannon_idx = 0; current_cannon_idx < m_Cannons[current_cannon_orientation_idx].Length; current_cannon_idx++)
            {
                if (m_Cannons[current_cannon_orientation_idx][current_cannon_idx].IsBlocked())
				{
		            BricksGameModeManager.m_Singleton.OnPuzzleFailed();
                    return;
				}
            }
        }
	}

    public void StartPuzzleFinishedAnim()
	{
        for (int i = 0; i < 5; i++)
        {
            for (int j = 0; j < m_Cannons[i].Length; j++)
                m_Cannons[i][j].StartPuzzleFinishedAnim();
        }
    }

    public void StartNewPuzzleAnim()
    {
        for (int i = 0; i < 5; i++)
        {
            for (int j = 0; j < m_Cannons[i].Length; j++)
                m_Cannons[i][j].StartNewPuzzleAnim();
        }
    }

	public void OnCannonsInitialized()
	{
        AdjustCannonSizesToBoardSituation();
    }
}
