/*
 * Holds the serializable tuning for a bricks level and turns it into a randomized shot queue.
 * Initialize builds a universal pool and a web pool of special shot types from the public min/max
 * fields. SuffleSpecialFurriesAmounts then dices the none-brick count and each type's amount
 * within its pool cap. It places Ninja and WizzardNone shots at random queue indices and fills the
 * remaining slots with Normal shots. It then inserts Wizzard, Rounder, Flipper and Crazy shots,
 * and simulates the board-changing ones on TDLevelManager's board to store the config after each.
 * Initialize must run first, because the pools' members arrays are created there.
 */
using UnityEngine;
using System;
using System.Collections.Generic;


[System.Serializable]
public class BricksLevelGenerator_params
{
	/// <summary>
	/// One special shot type inside a pool. bricks_min and bricks_max bound diced_amount, which
	/// SuffleSpecialPool sets. diced_shoot_indices is filled only for the NINJA and WIZZARD_NONE
	/// members, by DiceShootIndicesForStarEater.
	/// </summary>
	private class SpecialFurriesPool_member
	{
        public BricksBrick.EBrickTypes tpe;
		public int bricks_min;
		public int bricks_max;
		
		public int diced_amount;
		public int[] diced_shoot_indices;
	}
	
	/// <summary>
	/// A group of special types that share one budget. max_total_bricks caps the sum of the
	/// members' diced amounts whenever the members' minimums fit under it.
	/// </summary>
	private class SpecialFurriesPool
	{
		public SpecialFurriesPool_member[] members;
		public int max_total_bricks;
	}
	
    /// <summary>
    /// Each name reads width x height; for example, size_3x4 is mapped to width 3, height 4 by
    /// BricksLevelGenerator.BoardSizeToInts. COUNT is not a size.
    /// </summary>
    public enum EBoardSizes
    {
        size_2x2,
        size_2x3,
        size_3x3,
        size_3x4,
        size_4x3,
        size_4x4,
        COUNT
    }

    /// <summary>
    /// The kind of a single queued shot. Ninja and WizzardNone are placed at diced indices. The
    /// other special kinds are inserted into the queue afterwards.
    /// </summary>
    public enum EShotType
    {
        Normal,
        Ninja,
        Wizzard,
        Rounder,
        Flipper,
        Crazy,
        WizzardNone
    }

    public EBoardSizes m_BoardSize;

    /// <summary>
    /// This is an inclusive range: SuffleSpecialFurriesAmounts adds 1 to the max because Unity's
    /// integer Random.Range excludes its upper bound.
    /// </summary>
    public int m_NoneBricksMin;
    public int m_NoneBricksMax;

    public int m_NumNinjasMin;
    public int m_NumNinjasMax;

    public int m_NumWizardsMin = 0;
    public int m_NumWizardsMax;

    public int m_NumWizardsNoneMin = 0;
    public int m_NumWizardsNoneMax;

    public int m_NumRoundersMin = 0;
    public int m_NumRoundersMax;

    public int m_NumFlippersMin = 0;
    public int m_NumFlippersMax;

    public int m_NumCrazyMin = 0;
    public int m_NumCrazyMax;

    /// <summary>
    /// This is rewritten on every SuffleSpecialFurriesAmounts call and is subtracted from the shot
    /// count passed in.
    /// </summary>
    private int m_NoneBricksNum = 0;

    /// <summary>
    /// Both pools get their members rebuilt by each Initialize call, so edits to the public fields
    /// take effect on the next Initialize.
    /// </summary>
    private SpecialFurriesPool m_PoolUniversalSpecialFurries = new SpecialFurriesPool();
    private SpecialFurriesPool m_PoolWebSpecialFurries = new SpecialFurriesPool();

    /// <summary>
    /// These are relative weights and need not sum to 1. With all four at 1, each colour has a 25%
    /// chance in GetRandomBrick.
    /// </summary>
    public float m_GreenBrickOccurenceProb = 1;
    public float m_RedBrickOccurenceProb = 1;
    public float m_BlueBrickOccurenceProb = 1;
    public float m_AnyBrickOccurenceProb = 1;

    /// <summary>
    /// This is the universal pool's cap. BricksLevelGenerator also returns it as the brick limit
    /// for UNIVERSAL cannons.
    /// </summary>
    public int m_MaxSpecialFurriesNum = 3;
    public int m_MaxSpecialWebFurriesNum = 2;

    public int NoneBricksNum
    {
        get { return m_NoneBricksNum; }
    }

    //these are the only needed results of this app
    //other must be calculated in the boards

    private List<BricksLevelGenerator_params_shoot> m_ShootQueue = new List<BricksLevelGenerator_params_shoot>(30);

    /// <summary>
    /// This returns the live list, not a snapshot. It is cleared and rebuilt by every
    /// SuffleSpecialFurriesAmounts call.
    /// </summary>
    public List<BricksLevelGenerator_params_shoot> ShootQueue
    {
        get { return m_ShootQueue; }
    }
    
    /// <summary>
    /// This creates fresh member objects, so amounts and indices from an earlier shuffle are
    /// discarded. The universal pool gets four members and the web pool gets two.
    /// </summary>
    public void Initialize()
    {
		//initialize special furries pools
		
		
		m_PoolUniversalSpecialFurries.members = new SpecialFurriesPool_member[4];
		m_PoolUniversalSpecialFurries.members[0] = new SpecialFurriesPool_member();
		m_PoolUniversalSpecialFurries.members[0].tpe = BricksBrick.EBrickTypes.NINJA;
		m_PoolUniversalSpecialFurries.members[0].bricks_min = m_NumNinjasMin;
		m_PoolUniversalSpecialFurries.members[0].bricks_max = m_NumNinjasMax;
		m_PoolUniversalSpecialFurries.members[1] = new SpecialFurriesPool_member();
		m_PoolUniversalSpecialFurries.members[1].tpe = BricksBrick.EBrickTypes.WIZZARD_NONE;
		m_PoolUniversalSpecialFurries.members[1].bricks_min = m_NumWizardsNoneMin;
		m_PoolUniversalSpecialFurries.members[1].bricks_max = m_NumWizardsNoneMax;
		m_PoolUniversalSpecialFurries.members[2] = new SpecialFurriesPool_member();
		m_PoolUniversalSpecialFurries.members[2].tpe = BricksBrick.EBrickTypes.ROUNDER;
		m_PoolUniversalSpecialFurries.members[2].bricks_min = m_NumRoundersMin;
		m_PoolUniversalSpecialFurries.members[2].bricks_max = m_NumRoundersMax;
		m_PoolUniversalSpecialFurries.members[3] = new SpecialFurriesPool_member();
		m_PoolUniversalSpecialFurries.members[3].tpe = BricksBrick.EBrickTypes.WIZZARD;
		m_PoolUniversalSpecialFurries.members[3].bricks_min = m_NumWizardsMin;
		m_PoolUniversalSpecialFurries.members[3].bricks_max = m_NumWizardsMax;
		m_PoolUniversalSpecialFurries.max_total_bricks = m_MaxSpecialFurriesNum;
		
		m_PoolWebSpecialFurries.members = new SpecialFurriesPool_member[2];
		m_PoolWebSpecialFurries.members[0] = new SpecialFurriesPool_member();
		m_PoolWebSpecialFurries.members[0].tpe = BricksBrick.EBrickTypes.FLIPPER;
		m_PoolWebSpecialFurries.members[0].bricks_min = m_NumFlippersMin;
		m_PoolWebSpecialFurries.members[0].bricks_max = m_NumFlippersMax;
		m_PoolWebSpecialFurries.members[1] = new SpecialFurriesPool_member();
		m_PoolWebSpecialFurries.members[1].tpe = BricksBrick.EBrickTypes.CRAZY_NEW;
		m_PoolWebSpecialFurries.members[1].bricks_min = m_NumCrazyMin;
		m_PoolWebSpecialFurries.members[1].bricks_max = m_NumCrazyMax;
		m_PoolWebSpecialFurries.max_total_bricks = m_MaxSpecialWebFurriesNum;
    
		// These checks only log. Nothing is clamped, and SuffleSpecialPool still assigns every
		// member its minimum, so a pool's total can exceed its cap.
		CheckPoolSize(m_PoolUniversalSpecialFurries);
		CheckPoolSize(m_PoolWebSpecialFurries);
	}
    
    /// <summary>
    /// For example, four minimums of 1 against a cap of 3 give a sum of 4 &gt; 3, so the error is
    /// logged.
    /// </summary>
    private void CheckPoolSize(SpecialFurriesPool pool)
	{
		int sum_mins = 0;
		for(int i = 0; i < pool.members.Length; i++)
			sum_mins += pool.members[i].bricks_min;
			
		if(sum_mins > pool.max_total_bricks)
		{
			Debug.LogError("Log error the pool has more min bricks requirements than it can have bricks at all");
		}
	}
			
    
    /// <summary>
    /// The queue starts with total_shots_num minus the none bricks. The inserted Wizzard, Rounder,
    /// Flipper and Crazy shots lengthen it, and Crazy shots removed on 2x2 boards shorten it.
    /// </summary>
    public void SuffleSpecialFurriesAmounts(int total_shots_num)
	{
		// For example, min 1 and max 2 yields 1 or 2.
		m_NoneBricksNum = UnityEngine.Random.Range(m_NoneBricksMin,m_NoneBricksMax+1);
		total_shots_num -= m_NoneBricksNum;
		
		SuffleSpecialPool(m_PoolUniversalSpecialFurries);
		SuffleSpecialPool(m_PoolWebSpecialFurries);
		
		//---------------------------------------- we now have the amounts of shots that we need!
		
		//at first dice the "special" shots for STAR EATERs that all other furries are based on - NINJA_STAR_EATER and WIZZARDS_NONE_STAR_EATER
		//dicing means deciding the indexes in the queue where the shot will appear 
		
		List<int> indices_left = new List<int>(total_shots_num);
		// Ninja and WizzardNone draw from this one shared list, removing each index they take, so
		// no two star eaters share an index.
		for(int i = 0; i < total_shots_num; i++)
		{
			indices_left.Add(i);
		}
		
		//first dices the indices for STAR EATERs
		for(int i = 0; i < m_PoolUniversalSpecialFurries.members.Length; i++)
		{
            // Members are visited in pool order, so NINJA draws from the full index list before
            // WIZZARD_NONE.
            if (m_PoolUniversalSpecialFurries.members[i].tpe == BricksBrick.EBrickTypes.NINJA)
			{
				DiceShootIndicesForStarEater(m_PoolUniversalSpecialFurries.members[i], indices_left);
			}
            else if (m_PoolUniversalSpecialFurries.members[i].tpe == BricksBrick.EBrickTypes.WIZZARD_NONE)
			{
				DiceShootIndicesForStarEater(m_PoolUniversalSpecialFurries.members[i], indices_left);
			}
		}
		
		//create the shot queue directly to the array (we must forget the previous one)
		
		int[] ninj_ind = GetSpecialFurriesShotIndices(BricksBrick.EBrickTypes.NINJA);
		int[] wiz_ind = GetSpecialFurriesShotIndices(BricksBrick.EBrickTypes.WIZZARD_NONE);
		
		// The queue is built from the highest index down, so queue entry k corresponds to index
		// total_shots_num-1-k. For example, with 4 shots and a Ninja at index 0, the queue is
		// Normal, Normal, Normal, Ninja.
		int curr_pos = total_shots_num; //start from end
		
		m_ShootQueue.Clear();
		
		while(curr_pos > 0)
		{
			// This maps positions 1..total_shots_num to indices 0..total_shots_num-1.
			int arr_index = curr_pos - 1; //because no zeros allowed
			
			bool was_special = false;
			
			for(int i = 0; i < ninj_ind.Length; i++)
			{
				if(ninj_ind[i] == arr_index)
				{
					if(was_special) Debug.LogError("Two star eaters in the same time ? ");
					else
					{
                        m_ShootQueue.Add(new BricksLevelGenerator_params_shoot(BricksLevelGenerator_params.EShotType.Ninja));
						was_special = true;
					}
				}
			}
			
			for(int i = 0; i < wiz_ind.Length; i++)
			{
				if(wiz_ind[i] == arr_index)
				{
					if(was_special) Debug.LogError("Two star eaters in the same time ? ");
					else
					{
                        m_ShootQueue.Add(new BricksLevelGenerator_params_shoot(BricksLevelGenerator_params.EShotType.WizzardNone));
						was_special = true;
					}
				}
			}

			// Every index that no star eater claimed becomes a Normal shot, so this stage produces
			// exactly total_shots_num entries when that number is positive.
			if(!was_special)
			{
                m_ShootQueue.Add(new BricksLevelGenerator_params_shoot(BricksLevelGenerator_params.EShotType.Normal));
			}
			
			curr_pos--;
		}
		
		//now we have all furries but not the furries that are "CHANGEABLE" - the shooter is the one deciding where does the bottom bricks go.
		
		for(int i = 0; i < m_PoolUniversalSpecialFurries.members.Length; i++)
		{
            // Wizzards are inserted before the other types, so the free-space check in
            // InsertWizzardToQueue sees only star eaters and Normal shots.
            if (m_PoolUniversalSpecialFurries.members[i].tpe == BricksBrick.EBrickTypes.WIZZARD)
			{
				InsertWizzardToQueue(m_PoolUniversalSpecialFurries.members[i].diced_amount);
			}
            else if (m_PoolUniversalSpecialFurries.members[i].tpe == BricksBrick.EBrickTypes.ROUNDER)
			{
                InsertNonStarEaterToQueue(BricksLevelGenerator_params.EShotType.Rounder, m_PoolUniversalSpecialFurries.members[i].diced_amount);
			}
		}
        for (int i = 0; i < m_PoolWebSpecialFurries.members.Length; i++)
        {
            if (m_PoolWebSpecialFurries.members[i].tpe == BricksBrick.EBrickTypes.FLIPPER)
            {
                InsertNonStarEaterToQueue(BricksLevelGenerator_params.EShotType.Flipper, m_PoolWebSpecialFurries.members[i].diced_amount);
            }
            else if (m_PoolWebSpecialFurries.members[i].tpe == BricksBrick.EBrickTypes.CRAZY_NEW)
            {
                InsertNonStarEaterToQueue(BricksLevelGenerator_params.EShotType.Crazy, m_PoolWebSpecialFurries.members[i].diced_amount);
            }
        }

        // This runs after all insertions, so each stored board config matches the final shot
        // order.
        SetBoardConfigsOnChangeableShots();
    }

    //----------------------------------------------------------------------------------------
    //---------------------------------------------------------------- SECOND STAGE PROCESSING

    //called when it is all shuffled and we may start to change the boards config
    private void SetBoardConfigsOnChangeableShots()
    {
        // Reads and temporarily rewrites the board owned by TDLevelManager, so that board must
        // already be initialized.
        BricksBoard board = TDLevelManager.m_Singleton.Board;

        // This config is put back at the end, so the simulation leaves the board as it found it.
        BricksBoardSlot[,] original_config = board.GetSlotsConfigQuick();

        //if there's some pro bricks that change the field then we are required to simulate them
        //this is little tricky because an ammount of simulations would result in different configs that are unknown
        //to us in the end - we therefore must simulate each of this shoot and right away apply it to the board and recalculate the next field!

        for (int i = 0; i < m_ShootQueue.Count; i++)
        {
            if (m_ShootQueue[i].tpe == BricksLevelGenerator_params.EShotType.Rounder)
            {
                // Each result is computed from the board as left by the previous simulated shot,
                // then applied. The next changeable shot therefore builds on it.
                m_ShootQueue[i].new_board_config_after_shoot = BricksBrickRounder.GetBoardConfigAfter(board.GetSlotsConfigQuick());
                board.SetCurrSlotsConfigCopyQuick(m_ShootQueue[i].new_board_config_after_shoot);
            }
            if (m_ShootQueue[i].tpe == BricksLevelGenerator_params.EShotType.Crazy)
            {
                // The integer Range excludes 4, so this yields orientation values 0 to 3.
                m_ShootQueue[i].shoot_orient = (CannonBase.EShootOrientation)UnityEngine.Random.Range(0,4);

                if (board.Width == 2 && board.Height == 2)
                {
                    //nothing can be changed on these boards..
                    //(they are too small for crazy - it is pointless at this board to use the star eater of crazy type)
                    m_ShootQueue.RemoveAt(i);
                    // Stepping back after RemoveAt keeps the loop from skipping the element that
                    // moved into slot i.
                    i--;
                    continue;
                }
                else if (board.Height == 2)
                {
                    //we may change the shoot direction
                    m_ShootQueue[i].shoot_orient = (CannonBase.EShootOrientation)UnityEngine.Random.Range(2, 4);
                }
                else if (board.Width == 2)
                {
                    //we may change the shoot direction
                    m_ShootQueue[i].shoot_orient = (CannonBase.EShootOrientation)UnityEngine.Random.Range(0, 2);
                }

                //now something may have changed (considering the shoot direction)
                if (m_ShootQueue[i].shoot_orient == CannonBase.EShootOrientation.TOP ||
                        m_ShootQueue[i].shoot_orient == CannonBase.EShootOrientation.BOTTOM)
                {
                    m_ShootQueue[i].shoot_line = UnityEngine.Random.Range(1, board.Width-1);
                }
                else
                {
                    m_ShootQueue[i].shoot_line = UnityEngine.Random.Range(1, board.Height - 1);
                }
                
                m_ShootQueue[i].new_board_config_after_shoot = BricksBrickCrazy.GetBoardConfigAfter(board.GetSlotsConfigQuick(), m_ShootQueue[i].shoot_orient, m_ShootQueue[i].shoot_line);
                board.SetCurrSlotsConfigCopyQuick(m_ShootQueue[i].new_board_config_after_shoot);
            }
            if (m_ShootQueue[i].tpe == BricksLevelGenerator_params.EShotType.Flipper)
            {
                m_ShootQueue[i].shoot_orient = (CannonBase.EShootOrientation)UnityEngine.Random.Range(0, 4);

                if (m_ShootQueue[i].shoot_orient == CannonBase.EShootOrientation.TOP ||
                        m_ShootQueue[i].shoot_orient == CannonBase.EShootOrientation.BOTTOM)
                {
                    // Unlike Crazy, Flipper may hit any line from 0 to Width-1.
                    m_ShootQueue[i].shoot_line = UnityEngine.Random.Range(0, board.Width);
                }
                else
                {
                    m_ShootQueue[i].shoot_line = UnityEngine.Random.Range(0, board.Height);
                }

                m_ShootQueue[i].new_board_config_after_shoot = BricksBrickFlipper.GetBoardConfigAfter(board.GetSlotsConfigQuick(), m_ShootQueue[i].shoot_orient, m_ShootQueue[i].shoot_line);
                board.SetCurrSlotsConfigCopyQuick(m_ShootQueue[i].new_board_config_after_shoot);
            }
        }

        // Restores the config captured before the loop.
        board.SetCurrSlotsConfigCopyQuick(original_config);
    }

    //----------------------------------------------------------------------------------------
    //-------------------------------------------------------------------- FULL FURRIES INSERT

    //inserts the needed amount of wizzards at random places that still have enough normal shots after them
    private void InsertWizzardToQueue(int needed_amount)
	{
		//how many wizards we have ?
		int curr_wiz_num = 0;
		// The queue is cleared before this is called from SuffleSpecialFurriesAmounts, so the
		// count starts from any Wizzards already present.
		for(int i = 0; i < m_ShootQueue.Count; i++)
		{
            if (m_ShootQueue[i].tpe == BricksLevelGenerator_params.EShotType.Wizzard) curr_wiz_num++;
		}

		while(needed_amount > 0)
		{
			int start_index = -1;
			
			//find a place where to insert wizzard
			for(int i = 0; i < m_ShootQueue.Count; i++)
			{
				//how many normal shots are left from this shot on
				int total_shots_left = 0;
				// The Normal count from i onward can only shrink as i grows, so the loop breaks at
				// the first i that fails. start_index is the last i that passes.
				for(int j = i; j < m_ShootQueue.Count; j++)
				{
					if(m_ShootQueue[j].tpe == BricksLevelGenerator_params.EShotType.Normal) total_shots_left++;
				}
				
				// For example, with the queue Normal, Normal, Ninja, Normal and one wizzard: i=0
				// counts 3 and i=1 counts 2, both above 1. At i=2 the count is 1, so the loop
				// breaks and start_index is 1.
				if(total_shots_left > curr_wiz_num) //if there's some place for the wiz so it may be used
				{
					start_index = i;
				}
				else break;
			}
			
			// If there is no room, this returns and leaves the rest of needed_amount uninserted.
			if(start_index == -1) return;
			
			// The integer Range excludes start_index. When start_index is 0, Unity returns 0, so
			// the wizzard goes to the front.
			int insert_index = UnityEngine.Random.Range(0,start_index);
			
            m_ShootQueue.Insert(insert_index, new BricksLevelGenerator_params_shoot(BricksLevelGenerator_params.EShotType.Wizzard));
			curr_wiz_num++;

			needed_amount--;
		}
	}
	
	/// <summary>
	/// Each pass finds the last Normal shot and inserts the new shot at a random index before it.
	/// For example, with Normal, Ninja, Normal, the last Normal is at 2, so the shot lands at 0 or
	/// 1. This stops early if no Normal shot remains.
	/// </summary>
	private void InsertNonStarEaterToQueue(BricksLevelGenerator_params.EShotType tpe, int needed_amount)
	{
		while(needed_amount > 0)
		{
			int place_to_insert = -1;
			
			//find the index of the last normal shot in the queue
			for(int i = m_ShootQueue.Count-1; i >= 0; i--)
			{
				if(m_ShootQueue[i].tpe == BricksLevelGenerator_params.EShotType.Normal)
				{
					place_to_insert = i;
					break;
				}
			}
			
			if(place_to_insert == -1) return;
			
			int index_to_change = UnityEngine.Random.Range(0,place_to_insert);
			
            m_ShootQueue.Insert(index_to_change, new BricksLevelGenerator_params_shoot(tpe));
			
			needed_amount--;
		}
	}
	
	//--------------------------------------------------
	private void DiceShootIndicesForStarEater(SpecialFurriesPool_member member, List<int> indices_left)
	{
		// Indices are drawn without replacement from the shared list, so the size of this array
		// equals diced_amount.
		member.diced_shoot_indices = new int[member.diced_amount];

		for(int i = 0; i < member.diced_shoot_indices.Length; i++)
		{
			if(indices_left.Count == 0) 
			{
				// The build loop never reaches this index while total_shots_num is at most 1000.
				// The shot is diced but never queued.
				member.diced_shoot_indices[i] = 1000; //far far away
			}
			else
			{
				int index = UnityEngine.Random.Range(0, indices_left.Count);
				member.diced_shoot_indices[i] = indices_left[index];
				indices_left.RemoveAt(index);
			}
		}
	}
	
	
	//---------------------------------------------------
	private void SuffleSpecialPool(SpecialFurriesPool pool)
	{
		//delivers that the pool obtains the min size required, and then dices the amount of extra up to max ammount
		
		List<int> pool_ids = new List<int>(pool.members.Length);
		// This budget is the cap minus the sum of the minimums. For example, a cap of 3 with all
		// minimums at 0 leaves 3 to share.
		int extra_left = pool.max_total_bricks;
		
		for(int i = 0;i < pool.members.Length; i++)
		{
			pool.members[i].diced_amount = pool.members[i].bricks_min;
			extra_left -= pool.members[i].diced_amount;
			pool_ids.Add(i);
		}
		
		// If the minimums already meet or exceed the cap, every member keeps its minimum.
		if(extra_left <= 0) return; //nothing can be diced
		
		// Members are visited in random order, so no member is favored by its position when the
		// budget runs out.
		while(pool_ids.Count > 0)
		{
			int pool_id = UnityEngine.Random.Range(0, pool_ids.Count);
			int real_pool_id = pool_ids[pool_id];
			
			DiceForExtraBricks(pool.members[real_pool_id], ref extra_left);
			
			pool_ids.RemoveAt(pool_id);
		}
	}
	
	private void DiceForExtraBricks(SpecialFurriesPool_member member, ref int extra_left)
	{
		if(extra_left <= 0) return;

		// For example, with min 0, max 2 and 1 extra left, the headroom is clamped to 1, so 0 or 1
		// is added.
		int max_extra_can_be_filled = member.bricks_max - member.bricks_min;
		
		if(max_extra_can_be_filled > extra_left) max_extra_can_be_filled = extra_left;
		
		// The +1 makes the upper bound inclusive for Unity's integer Range.
		int value = UnityEngine.Random.Range(0, max_extra_can_be_filled+1);
		
		member.diced_amount += value;
		extra_left -= value;
	}
	
	
	/// <summary>
	/// This returns the indices of the first member of the given type in either pool, searching the
	/// universal pool first. The indices are only set for star-eater types. For a type in neither
	/// pool, it logs and returns an empty array.
	/// </summary>
	private int[] GetSpecialFurriesShotIndices(BricksBrick.EBrickTypes tpe)
	{
		//first search in universal pool
		for(int i = 0; i < m_PoolUniversalSpecialFurries.members.Length; i++)
		{
			if(m_PoolUniversalSpecialFurries.members[i].tpe == tpe)
				return m_PoolUniversalSpecialFurries.members[i].diced_shoot_indices;
		}

		for(int i = 0; i < m_PoolWebSpecialFurries.members.Length; i++)
		{
			if(m_PoolWebSpecialFurries.members[i].tpe == tpe)
				return m_PoolWebSpecialFurries.members[i].diced_shoot_indices;
		}
		
		Debug.LogError("This special furry is in no pool!");
		
		return new int[0];
	}
	
	//------------------------------------------------------------------------------------------------------------
    public BricksBrick.EBrickTypes GetRandomBrick()
	{
		// The weights are tested in the order green, red, any, blue. With all weights at 1 the sum
		// is 4; a dice of 2.5 fails green (1.5 left), fails red (0.5 left) and returns ANY.
		float value_sum = m_GreenBrickOccurenceProb + m_RedBrickOccurenceProb + m_AnyBrickOccurenceProb + m_BlueBrickOccurenceProb;
		float dice_value = UnityEngine.Random.Range(0f,value_sum);
		
		if(dice_value < m_GreenBrickOccurenceProb) return BricksBrick.EBrickTypes.GREEN;
		dice_value -= m_GreenBrickOccurenceProb;
		
		if(dice_value < m_RedBrickOccurenceProb) return BricksBrick.EBrickTypes.RED;
		dice_value -= m_RedBrickOccurenceProb;
		
		if (dice_value < m_AnyBrickOccurenceProb) return BricksBrick.EBrickTypes.ANY;
		dice_value -= m_AnyBrickOccurenceProb;
		
		if(dice_value < m_BlueBrickOccurenceProb) return BricksBrick.EBrickTypes.BLUE;
		dice_value -= m_BlueBrickOccurenceProb;
		
		// Unity's float Range can return its maximum, in which case every check fails. The method
		// then logs and returns GREEN.
		InformationExchanger.GetPointer().Log("something strange with brick generation");
        return BricksBrick.EBrickTypes.GREEN;
	}
	


    /// <summary>
    /// This uses the same weighted walk as GetRandomBrick with ANY left out, so only green, red and
    /// blue weights count.
    /// </summary>
    public BricksBrick.EBrickTypes GetRandomBrickNoAny()
    {
        float value_sum = m_GreenBrickOccurenceProb + m_RedBrickOccurenceProb + m_BlueBrickOccurenceProb;
        float dice_value = UnityEngine.Random.Range(0f, value_sum);

        if (dice_value < m_GreenBrickOccurenceProb) return BricksBrick.EBrickTypes.GREEN;
        dice_value -= m_GreenBrickOccurenceProb;

        if (dice_value < m_RedBrickOccurenceProb) return BricksBrick.EBrickTypes.RED;
        dice_value -= m_RedBrickOccurenceProb;

        if (dice_value < m_BlueBrickOccurenceProb) return BricksBrick.EBrickTypes.BLUE;

        InformationExchanger.GetPointer().Log("something strange with brick generation");
        return BricksBrick.EBrickTypes.GREEN;
    }

    /// <summary>
    /// This picks one of the two other colours, weighted by their own occurrence values. ANY or any
    /// other type logs an error and returns GREEN.
    /// </summary>
    public BricksBrick.EBrickTypes GetOppositeBrickType(BricksBrick.EBrickTypes tpe)
    {
        //this one is a bit complicated, we need to have green/red/blue top/bottom but not "any"
        if (tpe == BricksBrick.EBrickTypes.GREEN)
        {
            float value = UnityEngine.Random.Range(0f,m_RedBrickOccurenceProb + m_BlueBrickOccurenceProb);
            if (value < m_RedBrickOccurenceProb) return BricksBrick.EBrickTypes.RED;
            return BricksBrick.EBrickTypes.BLUE;

        }
        if (tpe == BricksBrick.EBrickTypes.RED)
        {
            float value = UnityEngine.Random.Range(0f, m_GreenBrickOccurenceProb + m_BlueBrickOccurenceProb);
            if (value < m_GreenBrickOccurenceProb) return BricksBrick.EBrickTypes.GREEN;
            return BricksBrick.EBrickTypes.BLUE;
        }
        if (tpe == BricksBrick.EBrickTypes.BLUE)
        {
            float value = UnityEngine.Random.Range(0f, m_GreenBrickOccurenceProb + m_RedBrickOccurenceProb);
            if (value < m_GreenBrickOccurenceProb) return BricksBrick.EBrickTypes.GREEN;
            return BricksBrick.EBrickTypes.RED;
        }

        Debug.LogError("No opposite field defined");
        return BricksBrick.EBrickTypes.GREEN;

    }

    /// <summary>
    /// Hands this whole object to BricksParamsSaver, which does the writing.
    /// </summary>
    public void SaveToFile()
    {
        BricksParamsSaver saver = new BricksParamsSaver();
        saver.SaveParamsToFile(this);
    }


}
