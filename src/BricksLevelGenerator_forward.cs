/*
 * Builds a brick board, together with the cannon shots that fill it, by a randomized depth-first
 * search with backtracking. FillBoardAndCannons retries GenerateBoard. GenerateBoard resets the
 * cannons' simulation state, places NONE and WIZZARD_NONE fields on an all-undefined board,
 * reverses the shared shot queue and hands it to PerformShootsQueueStack. That method pops one
 * shot and dispatches it by type to a Shoot...AndGoFurther method, which changes the board and a
 * cannon, recurses on the remaining shots and undoes its change if they fail. The pruning checks
 * that swap in later board configurations restore the original before returning, and the three
 * fields are shared by the whole recursion.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Only FillBoardAndCannons is an override. Everything else is private search state and helpers
/// that work on the singleton board and cannon manager, not on the parameters alone.
/// </summary>
public class BricksLevelGenerator_forward : BricksLevelGenerator {

	/// <summary>
	/// Positions of WIZZARD_NONE fields not yet claimed by a WizzardNone shot.
	/// PlaceWizzardNoneFields replaces this list, and ShootWizzardNoneAndGoFurther takes fields out
	/// and puts them back when backtracking.
	/// </summary>
	List<Point2> m_WizzardNoneFieldsLeft = new List<Point2>(4);
	/// <summary>
	/// Counts PerformShootsQueueStack calls during one GenerateBoard. Past 3000, every further call
	/// fails at once, so the whole search unwinds. The final count is logged on success.
	/// </summary>
	int m_SafetuNumAttempts;
	/// <summary>
	/// True while some shot still waiting in the queue carries new_board_config_after_shoot. It is
	/// recomputed on every pop and restored on backtrack. It selects between the fixed-shape and
	/// the changeable-shape checks.
	/// </summary>
	bool m_CanBoardStillChangeShape;

	public BricksLevelGenerator_forward () : base () {}

	/// <summary>
	/// Returns after the first board that generates, or false after 10 failed attempts.
	/// </summary>
	protected override bool FillBoardAndCannons ()
	{
		int a, seed;
		const int TRYIES_LIMIT = 10;

		// Podpowiedz do jednego seeda
		UnityEngine.Random.seed = seed = UnityEngine.Random.seed;
		
		// DateTime ticks are 100 ns units, so the logged time is the elapsed ticks since this
		// point, not milliseconds.
		long start_ticks = DateTime.Now.Ticks; 
		
		for ( a = 0; a < TRYIES_LIMIT; a++ )
		{
			InformationExchanger.GetPointer().Log("!!!!!!!!!!!!!!!!!!!!!!!!!START");
			if ( GenerateBoard( TDLevelManager.m_Singleton.Board, TDLevelManager.m_Singleton.CannonManager ) )
			{
				InformationExchanger.GetPointer().Log("Board num shots "+m_SafetuNumAttempts.ToString()+" seed "+seed.ToString() + " time " + (DateTime.Now.Ticks - start_ticks).ToString());
				return true;
			}
			InformationExchanger.GetPointer().Log("!!!!!!!!!!!!!!!!!!!!!!!!!END");
		}
		InformationExchanger.GetPointer().Log("NO BOARD GENERATED! seed "+seed.ToString());
		return false;
	}

	/// <summary>
	/// True if any shot in the list will replace the board configuration. An empty list gives
	/// false.
	/// </summary>
	bool CanBoardChangeShape ( List<BricksLevelGenerator_params_shoot> shoot_queue )
	{
		for ( int a = 0; a < shoot_queue.Count; a++ )
		{
			if ( shoot_queue[a].new_board_config_after_shoot != null )
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Collects the cannons of every orientation below COUNT except UNIVERSAL, grouped in enum
	/// order. The capacity assumes one cannon per edge slot, 2·width + 2·height.
	/// </summary>
	List<CannonBase> GetStandardCannonsList ()
	{
		CannonsManager cannon_manager = TDLevelManager.m_Singleton.CannonManager;
		BricksBoard board = TDLevelManager.m_Singleton.Board;
		List<CannonBase> standard_cannons = new List<CannonBase>(board.GetBoardWidth() * 2 + board.GetBoardHeight() * 2);
		for ( int a = 0; a < (int)CannonBase.EShootOrientation.COUNT; a++ ) 
		{
			CannonBase.EShootOrientation a_orient = (CannonBase.EShootOrientation)a;
			if ( a_orient != CannonBase.EShootOrientation.UNIVERSAL )
			{
				standard_cannons.AddRange(cannon_manager.GetCannonsOrient(a_orient));
			}
		}
		return standard_cannons;
	}

	/// <summary>
	/// Runs one full generation attempt. Step order matters: caps are set before PreProcessBoard
	/// lowers some of them, and none fields are placed while the queue is still in its original
	/// order, before Reverse. Any false return leaves the board partly filled, and the next attempt
	/// clears it again with SetAllSlotsToUndefBrickType.
	/// </summary>
	private bool GenerateBoard ( BricksBoard board, CannonsManager cannon_manager )
	{
		int a;
		int board_max_slots = board.GetBoardWidth()*board.GetBoardHeight();

		List<CannonBase> standard_cannons = GetStandardCannonsList();
		// The universal cannon is always index 0 of the UNIVERSAL orientation. Rounder, Ninja,
		// Wizzard and WizzardNone shots are all recorded on it.
		CannonBase universal_cannon = cannon_manager.GetCannonsOrient(CannonBase.EShootOrientation.UNIVERSAL)[0];

		for ( a = 0; a < standard_cannons.Count; a++ )
		{
			standard_cannons[a].ClearSimulationBricks();
			standard_cannons[a].MaxBricksForCurrentSimulation = GetMaxNormalBricksForThisCannon(standard_cannons[a],board);
		}

		universal_cannon.ClearSimulationBricks();
		universal_cannon.MaxBricksForCurrentSimulation = 100;

		m_CurrGenParams.SuffleSpecialFurriesAmounts(board_max_slots);

		board.SetAllSlotsToUndefBrickType();

		// This is the same list object as m_CurrGenParams.ShootQueue, not a copy. Reverse and the
		// pops below change the shared queue, and after a successful search every shot has been
		// popped, so the list is left empty.
		List<BricksLevelGenerator_params_shoot> shoot_queue_stack = m_CurrGenParams.ShootQueue;
		// Must be set before placing none fields, because PlaceNoneFields picks its blocking check
		// from this flag.
		m_CanBoardStillChangeShape = CanBoardChangeShape ( shoot_queue_stack );

		PreProcessBoard ( shoot_queue_stack );
		
		if ( !PlaceNoneFields ( board, BricksBrick.EBrickTypes.NONE, m_CurrGenParams.NoneBricksNum ) )
		{
			return false;
		} 
		if ( !PlaceWizzardNoneFields ( board, shoot_queue_stack ) )
		{
			return false;
		}

		// Wizzardy mozna juz ustawiac tylko w czasie WYMAGANE!
		shoot_queue_stack.Reverse();
		
		// Resets the call budget only for the search below. The placement steps above do not use
		// it.
		m_SafetuNumAttempts = 0;

		if ( !PerformShootsQueueStack ( shoot_queue_stack, standard_cannons ) )
		{
			return false;
		}
		PostprocessBoard();

		return true;
	}

	/// <summary>
	/// For each Flipper or Crazy shot fired from TOP or BOTTOM, lowers that cannon's cap by one.
	/// ShootFlipperOrCrazyAndGoFurther adds the one back when that shot is simulated, so shots
	/// simulated earlier cannot use up that slot. Example: a cap of 5 is 4 during the search until
	/// the flipper is placed, then 5 again.
	/// </summary>
	private void PreProcessBoard (List<BricksLevelGenerator_params_shoot> shoot_queue_stack)
	{
		CannonsManager cannon_manager = TDLevelManager.m_Singleton.CannonManager;
		for ( int a = 0; a < shoot_queue_stack.Count; a++ )
		{
			if ( shoot_queue_stack[a].tpe == BricksLevelGenerator_params.EShotType.Flipper || 
			     shoot_queue_stack[a].tpe == BricksLevelGenerator_params.EShotType.Crazy )
			{
				if ( shoot_queue_stack[a].shoot_orient == CannonBase.EShootOrientation.TOP || 
				     shoot_queue_stack[a].shoot_orient == CannonBase.EShootOrientation.BOTTOM )
				{
					CannonBase cannon = cannon_manager.GetCannon(shoot_queue_stack[a].shoot_orient,shoot_queue_stack[a].shoot_line);
					cannon.MaxBricksForCurrentSimulation--;
				}
			}
		}
	}

	/// <summary>
	/// SetInitialSlotsConfig runs before the loop. After it, every slot still marked WIZZARD_NONE
	/// gets a random brick from the generation parameters as its required type.
	/// </summary>
	private void PostprocessBoard ()
	{
		BricksBoard board = TDLevelManager.m_Singleton.Board;
		board.SetInitialSlotsConfig();

		for ( int x = 0; x < board.Width; x++ )
		{
			for ( int z = 0; z < board.Height; z++ )
			{
				if ( board.GetSlot(x,z).RequiredBrick == BricksBrick.EBrickTypes.WIZZARD_NONE )
				{
					board.GetSlot(x,z).SetRequiredBrickTypeNoInit(m_CurrGenParams.GetRandomBrick());
				}
			}
		}
	}

	/// <summary>
	/// This is the recursive core. The last element is the next shot, so popping and re-adding at
	/// the end keeps the list unchanged for the caller whenever false is returned. An empty list
	/// means every shot was placed, which is the success base case.
	/// </summary>
	private bool PerformShootsQueueStack ( List<BricksLevelGenerator_params_shoot> shoot_queue_stack, List<CannonBase> possible_standard_cannons )
	{
		if ( shoot_queue_stack.Count == 0 )
		{
			return true;
		}
		if ( m_SafetuNumAttempts > 3000 )
		{
			return false;
		}
		m_SafetuNumAttempts++;

		// Saved so that a failed branch can restore the flag its caller saw, since the
		// recomputation below only reflects the shorter queue.
		bool can_board_change_shape_cache = m_CanBoardStillChangeShape;

		BricksLevelGenerator_params_shoot shoot_param = shoot_queue_stack[shoot_queue_stack.Count - 1];
		shoot_queue_stack.RemoveAt(shoot_queue_stack.Count - 1);

		// After the pop, the flag says whether any shot still ahead will change the board shape.
		// IsBoardSolvable and PlaceNoneFields read this value during the deeper calls.
		m_CanBoardStillChangeShape = CanBoardChangeShape(shoot_queue_stack);

		bool succeeded = true;

		if ( shoot_param.tpe == BricksLevelGenerator_params.EShotType.Normal )
		{
			succeeded = ShootFromStandardCannonAndGoFurther( shoot_queue_stack, possible_standard_cannons );
		}
		else if ( shoot_param.tpe == BricksLevelGenerator_params.EShotType.Wizzard )
		{
			succeeded = ShootWizardAndGoFurther ( shoot_queue_stack, possible_standard_cannons );
		}
		else if ( shoot_param.tpe == BricksLevelGenerator_params.EShotType.Ninja )
		{
			succeeded = ShootNinjaAndGoFurther( shoot_queue_stack, possible_standard_cannons );
		}
		else if ( shoot_param.tpe == BricksLevelGenerator_params.EShotType.WizzardNone )
		{
			succeeded = ShootWizzardNoneAndGoFurther( shoot_queue_stack, possible_standard_cannons );
		}
		else if ( shoot_param.tpe == BricksLevelGenerator_params.EShotType.Rounder )
		{
			succeeded = ShootRounderAndGoFurther( shoot_param, shoot_queue_stack, possible_standard_cannons );
		}
		else if ( shoot_param.tpe == BricksLevelGenerator_params.EShotType.Flipper )
		{
			succeeded = ShootFlipperOrCrazyAndGoFurther ( shoot_param, shoot_queue_stack, possible_standard_cannons );
		}
		else if ( shoot_param.tpe == BricksLevelGenerator_params.EShotType.Crazy )
		{
			succeeded = ShootFlipperOrCrazyAndGoFurther ( shoot_param, shoot_queue_stack, possible_standard_cannons );
		}

		// Undo for this level. The chosen handler has already reverted its own board and cannon
		// changes.
		if ( !succeeded )
		{
			m_CanBoardStillChangeShape = can_board_change_shape_cache;
			shoot_queue_stack.Add(shoot_param);
		}

		return succeeded;
	}

	/// <summary>
	/// Installs the board configuration that the flipper or crazy shot produces, then records the
	/// brick on the cannon named by the shot's orientation and line. The brick is tagged with the
	/// count of shots still queued. Undo runs in reverse order: config, brick, cap.
	/// </summary>
	private bool ShootFlipperOrCrazyAndGoFurther ( BricksLevelGenerator_params_shoot param, List<BricksLevelGenerator_params_shoot> shoot_queue_stack, List<CannonBase> possible_standard_cannons )
	{
		BricksBoard board = TDLevelManager.m_Singleton.Board;
		BricksBoardSlot[,] prev_board_config = board.GetSlotsConfigQuick();
		board.SetCurrSlotsConfigCopyQuick(param.new_board_config_after_shoot);
		CannonBase cannon = TDLevelManager.m_Singleton.CannonManager.GetCannon(param.shoot_orient,param.shoot_line);
		// Gives back the slot that PreProcessBoard reserved for TOP and BOTTOM cannons. The
		// decrement on failure keeps the pair balanced.
		cannon.MaxBricksForCurrentSimulation++;

		if ( param.tpe == BricksLevelGenerator_params.EShotType.Flipper )
		{
			cannon.AddSimulationBrick ( BricksBrick.EBrickTypes.FLIPPER, shoot_queue_stack.Count );
		}
		else 
		{
			cannon.AddSimulationBrick ( BricksBrick.EBrickTypes.CRAZY_NEW, shoot_queue_stack.Count );
		}
		
		// After the shape change the recursion starts again from every standard cannon, not from
		// the narrowed possible_standard_cannons list.
		List<CannonBase> my_standard_cannons = GetStandardCannonsList();

		if ( PerformShootsQueueStack ( shoot_queue_stack, my_standard_cannons ) )
		{
			return true;
		}
		
		board.SetCurrSlotsConfigCopyQuick(prev_board_config);
		cannon.RemoveLastSimulationBrick();
		cannon.MaxBricksForCurrentSimulation--;
		
		return false;
	}

	/// <summary>
	/// Same pattern as the flipper case, but the brick goes to the universal cannon and no cap is
	/// touched. The board configuration stored in the shot replaces the current one until the
	/// recursion fails.
	/// </summary>
	private bool ShootRounderAndGoFurther ( BricksLevelGenerator_params_shoot param, List<BricksLevelGenerator_params_shoot> shoot_queue_stack, List<CannonBase> possible_standard_cannons )
	{
		BricksBoard board = TDLevelManager.m_Singleton.Board;
		BricksBoardSlot[,] prev_board_config = board.GetSlotsConfigQuick();
		board.SetCurrSlotsConfigCopyQuick(param.new_board_config_after_shoot);
		CannonBase cannon = TDLevelManager.m_Singleton.CannonManager.GetCannon(CannonBase.EShootOrientation.UNIVERSAL,0);
		cannon.AddSimulationBrick ( BricksBrick.EBrickTypes.ROUNDER, shoot_queue_stack.Count );
		
		List<CannonBase> my_standard_cannons = GetStandardCannonsList();
		
		if ( PerformShootsQueueStack ( shoot_queue_stack, my_standard_cannons ) )
		{
			return true;
		}
		
		board.SetCurrSlotsConfigCopyQuick(prev_board_config);
		cannon.RemoveLastSimulationBrick();
		
		return false;
	}

	/// <summary>
	/// Claims one random pre-placed WIZZARD_NONE field and records a special brick aimed at it.
	/// PlaceWizzardNoneFields placed one field per WizzardNone shot, and a claimed field is
	/// returned to the list on failure, so the list holds one free field for each WizzardNone shot
	/// not yet simulated. Only this one random field is tried, and the board slot itself is not
	/// changed.
	/// </summary>
	private bool ShootWizzardNoneAndGoFurther ( List<BricksLevelGenerator_params_shoot> shoot_queue_stack, List<CannonBase> possible_standard_cannons )
	{
		CannonBase cannon = TDLevelManager.m_Singleton.CannonManager.GetCannon(CannonBase.EShootOrientation.UNIVERSAL,0);
		BricksBoard board = TDLevelManager.m_Singleton.Board;

		int rnd = UnityEngine.Random.Range(0,m_WizzardNoneFieldsLeft.Count);
		Point2 wizzard_none_area = m_WizzardNoneFieldsLeft[rnd];
		m_WizzardNoneFieldsLeft.RemoveAt(rnd);

		cannon.AddSimulationBrickSpecial ( BricksBrick.EBrickTypes.WIZZARD_NONE, shoot_queue_stack.Count, wizzard_none_area.x, wizzard_none_area.z );
		
		if ( PerformShootsQueueStack(shoot_queue_stack, possible_standard_cannons) )
		{
			return true;
		}
		
		m_WizzardNoneFieldsLeft.Add(wizzard_none_area);
		cannon.RemoveLastSimulationBrick();
		
		return false;
	}

	/// <summary>
	/// Draws one brick type, then tries it at every undefined slot in random order until the
	/// recursion succeeds. The slot gets that type as its required brick, and a NINJA special brick
	/// aimed at it goes on the universal cannon. With no undefined slots it returns false.
	/// </summary>
	private bool ShootNinjaAndGoFurther ( List<BricksLevelGenerator_params_shoot> shoot_queue_stack, List<CannonBase> possible_standard_cannons )
	{
		BricksBoard board = TDLevelManager.m_Singleton.Board;

		List<Point2> undef_slots = GetAllUndefinedFields(board);
		CannonBase cannon = TDLevelManager.m_Singleton.CannonManager.GetCannon(CannonBase.EShootOrientation.UNIVERSAL,0);

		BricksBrick.EBrickTypes current_brick = m_CurrGenParams.GetRandomBrick();
		while ( undef_slots.Count > 0 )
		{
			int rnd = UnityEngine.Random.Range(0,undef_slots.Count);
			Point2 undef_field = undef_slots[rnd];
			
			board.GetSlot(undef_field.x,undef_field.z).SetRequiredBrickTypeNoInit(current_brick);
			cannon.AddSimulationBrickSpecial ( BricksBrick.EBrickTypes.NINJA, shoot_queue_stack.Count, undef_field.x, undef_field.z );

			// The pruning check runs before recursing, so a placement that already blocks the
			// board is undone without spending the call budget.
			if ( IsBoardSolvable(shoot_queue_stack,possible_standard_cannons) )
			{
				if ( PerformShootsQueueStack(shoot_queue_stack, possible_standard_cannons) )
				{
					return true;
				}
			}

			board.GetSlot(undef_field.x,undef_field.z).SetRequiredBrickTypeNoInit(BricksBrick.EBrickTypes.UNDEFINED);
			// Removing the candidate after the undo means each slot is tried once. The loop
			// therefore ends after at most the number of undefined slots.
			undef_slots.RemoveAt(rnd);
			cannon.RemoveLastSimulationBrick();
		}
		return false;
	}

	/// <summary>
	/// Unlike the ninja, only one random undefined slot is tried. If the rest of the queue fails
	/// from there, the alternatives are explored by the caller's retries.
	/// </summary>
	private bool ShootWizardAndGoFurther ( List<BricksLevelGenerator_params_shoot> shoot_queue_stack, List<CannonBase> possible_standard_cannons )
	{
		BricksBoard board = TDLevelManager.m_Singleton.Board;

		// Brania zadnie dostepne wizzardy jako wizzard
		List<Point2> undef_slots = GetAllUndefinedFields(board);

		if ( undef_slots.Count == 0 )
		{
			return false;
		}

		CannonBase cannon = TDLevelManager.m_Singleton.CannonManager.GetCannon(CannonBase.EShootOrientation.UNIVERSAL,0);

		int rnd = UnityEngine.Random.Range(0,undef_slots.Count);
		Point2 undef_field = undef_slots[rnd];

		cannon.AddSimulationBrickSpecial ( BricksBrick.EBrickTypes.WIZZARD, shoot_queue_stack.Count, undef_field.x, undef_field.z );
		// Marking the slot WIZZARD makes later SimulateShot calls that land here require the
		// opposite brick type. GetNumFieldsForNormalShots also still counts it as usable.
		board.GetSlot(undef_field.x,undef_field.z).SetRequiredBrickTypeNoInit(BricksBrick.EBrickTypes.WIZZARD);

		if ( PerformShootsQueueStack(shoot_queue_stack, possible_standard_cannons) )
		{
			return true;
		}

		board.GetSlot(undef_field.x,undef_field.z).SetRequiredBrickTypeNoInit(BricksBrick.EBrickTypes.UNDEFINED);
		cannon.RemoveLastSimulationBrick();

		return false;
	}

	/// <summary>
	/// Tries each shootable standard cannon once, in random order, drawing a fresh random brick
	/// each time. The list passed down is narrowed here, so cannons found unable to shoot are not
	/// tried again deeper in this branch.
	/// </summary>
	private bool ShootFromStandardCannonAndGoFurther ( List<BricksLevelGenerator_params_shoot> shoot_queue_stack, List<CannonBase> possible_standard_cannons )
	{
		BricksBoard board = TDLevelManager.m_Singleton.Board;

		List<CannonBase> filtered_std_cannons = new List<CannonBase>(possible_standard_cannons.Count);
		List<CannonBase> my_std_cannons = new List<CannonBase>(possible_standard_cannons.Count);

		// Kopiowanie listy (ale liczenie jest rekurencyjne wiec nie mozna edytowac co strzal)
		for ( int b = 0; b < possible_standard_cannons.Count; b++ )
		{
			filtered_std_cannons.Add(possible_standard_cannons[b]);
		}
		FilterCannonsListToShootableOnes ( filtered_std_cannons );
		
		// Montowanie pierwotnej listy jeszcze raz, jest potrzebna dla rekurencji
		for ( int b = 0; b < filtered_std_cannons.Count; b++ )
		{
			my_std_cannons.Add(filtered_std_cannons[b]);
		}

		// Dla kazdego armatniego strzelania - w losowej kolejnosci - provb
		while ( filtered_std_cannons.Count > 0 )
		{
			int rnd = UnityEngine.Random.Range(0,filtered_std_cannons.Count);
			Point2 shoot_pos = new Point2();
			BricksBrick.EBrickTypes prev_slot_type = BricksBrick.EBrickTypes.UNDEFINED;

			// The cannon passed the filter above but is checked again. A failure here drops it
			// from both lists, so the deeper calls never see it.
			if ( !GetShootPosition (filtered_std_cannons[rnd], ref shoot_pos ) )
			{
				// Najwyrazniej jest za malo defaultowych dzialek.
				my_std_cannons.Remove(filtered_std_cannons[rnd]);
				filtered_std_cannons.RemoveAt(rnd);
				continue;
			}

			// SimulateShot returns false before changing anything when the target is NONE or
			// WIZZARD_NONE, so only the true branch needs an undo.
			if ( SimulateShot ( filtered_std_cannons[rnd], board, shoot_pos, ref prev_slot_type, shoot_queue_stack.Count ) )
			{
				if ( IsBoardSolvable(shoot_queue_stack,my_std_cannons) )
				{
					if ( PerformShootsQueueStack(shoot_queue_stack, my_std_cannons ) )
					{
						return true;
					}
				}

				// Restores the slot's previous required type captured by SimulateShot, then drops
				// the cannon's last simulated brick. This leaves the board as it was before this
				// cannon was tried.
				board.GetSlot(shoot_pos.x,shoot_pos.z).SetRequiredBrickTypeNoInit(prev_slot_type);
				filtered_std_cannons[rnd].RemoveLastSimulationBrick(); 
			}
			filtered_std_cannons.RemoveAt(rnd);
		}
		return false;
	}

	/// <summary>
	/// Places exactly one WIZZARD_NONE field per WizzardNone shot in the queue. It then rebuilds
	/// m_WizzardNoneFieldsLeft by scanning the board, so the list matches the fields actually
	/// placed. On failure the list stays cleared.
	/// </summary>
	private bool PlaceWizzardNoneFields ( BricksBoard board, List<BricksLevelGenerator_params_shoot> shoot_queue_stack )
	{
		int wizzard_none_num = 0;
		// Musimy ustawic odpowiednia liczbe wizzard none
		for ( int a = 0; a < shoot_queue_stack.Count; a++ )
		{
			// Wdychamy 1 pole wizzard none na tego wizzard none
			if ( shoot_queue_stack[a].tpe == BricksLevelGenerator_params.EShotType.WizzardNone )
			{
				wizzard_none_num++;
			}
		}
		
		m_WizzardNoneFieldsLeft.Clear();
		
		if ( !PlaceNoneFields( board, BricksBrick.EBrickTypes.WIZZARD_NONE, wizzard_none_num ) )
		{
			return false;
		}
		
		m_WizzardNoneFieldsLeft = GetWizzardNoneFields( board );
		return true;
	}

	/// <summary>
	/// Places amount fields of type tpe on random undefined slots, rejecting any placement the
	/// blocking checks report. Each candidate is removed after one try, accepted or not. The method
	/// fails when candidates run out before amount fields are placed. Example: amount 3 with one
	/// rejected candidate takes 4 iterations. An amount of 0 returns true at once.
	/// </summary>
	private bool PlaceNoneFields ( BricksBoard board, 
	                               BricksBrick.EBrickTypes tpe, 
	                               int amount )
	{
		int num_slots_left = amount;
		List<Point2> undef_slots = GetAllUndefinedFields(board);

		for ( ;num_slots_left > 0; num_slots_left-- )
		{
			if ( undef_slots.Count == 0 )
			{
				Debug.LogError("More empty fields than board size!");
				return false;
			}

			int rnd = UnityEngine.Random.Range(0,undef_slots.Count);
			Point2 p = undef_slots[rnd];
			
			board.GetSlot(p.x,p.z).SetRequiredBrickTypeNoInit(tpe);
			
			bool blocked = false; 
			if ( m_CanBoardStillChangeShape )
			{	
				// m_CurrGenParams.ShootQueue still holds every shot here, because it is only
				// reversed after placement. The checks therefore count all Ninja and WizzardNone
				// shots in the level.
				blocked = IsAnyFieldBlockedChangeable(m_CurrGenParams.ShootQueue);
			} 
			else
			{
				blocked = IsAnyFieldBlocked(m_CurrGenParams.ShootQueue);
			}
			// The extra neighbour rule applies only to plain NONE fields on a board whose shape
			// stays fixed.
			if ( !m_CanBoardStillChangeShape && tpe == BricksBrick.EBrickTypes.NONE )
			{
				blocked = blocked || IsAnyFieldBlockedInNoneGeneration ();
			}
			
			if ( blocked )
			{
				board.GetSlot(p.x,p.z).SetRequiredBrickTypeNoInit(BricksBrick.EBrickTypes.UNDEFINED);
				// Cancels the loop's decrement, so a rejected placement does not count towards
				// amount.
				num_slots_left++;
			}
			
			undef_slots.RemoveAt(rnd);
		}
		return true;
	}

	/// <summary>
	/// Scans column by column (x outer, z inner). The result lists positions in that order. The
	/// starting capacity of 5 only sizes the first allocation.
	/// </summary>
	List<Point2> GetWizzardNoneFields ( BricksBoard board )
	{
		List<Point2> wn_fields = new List<Point2>(5);
		for ( int x = 0; x < board.Width; x++ )
		{
			for ( int z = 0; z < board.Height; z++ )
			{
				if ( board.GetSlot(x,z).RequiredBrick == BricksBrick.EBrickTypes.WIZZARD_NONE )
				{
					wn_fields.Add(new Point2(x,z));
				}
			}
		}
		return wn_fields;
	}

	/// <summary>
	/// Same column-major scan as above, for slots whose required brick is still UNDEFINED. The
	/// random picks elsewhere index into this list.
	/// </summary>
	List<Point2> GetAllUndefinedFields ( BricksBoard board )
	{
		List<Point2> undef_fields = new List<Point2>(5);
		for ( int x = 0; x < board.Width; x++ )
		{
			for ( int z = 0; z < board.Height; z++ )
			{
				if ( board.GetSlot(x,z).RequiredBrick == BricksBrick.EBrickTypes.UNDEFINED )
				{
					undef_fields.Add(new Point2(x,z));
				}
			}
		}
		return undef_fields;
	}

	/// <summary>
	/// Logs the shot types from the first to the last element. The last one logged is the next to
	/// be popped.
	/// </summary>
	void DumpStack ( List<BricksLevelGenerator_params_shoot> shoot_queue_stack )
	{
		InformationExchanger.GetPointer().Log("Stack");
		for ( int a = 0; a < shoot_queue_stack.Count; a++ )
		{
			InformationExchanger.GetPointer().Log(shoot_queue_stack[a].tpe.ToString());
		}
	}

	void DebugDumpBoard ( BricksBoard board )
	{
		InformationExchanger.GetPointer().Log("Board");
		for ( int x = 0; x < board.Width; x++ )
		{
			for ( int z = 0; z < board.Height; z++ )
			{
				InformationExchanger.GetPointer().Log("x = " + x + " z = " + z + " tpe " + board.GetSlot(x,z).RequiredBrick.ToString());
			}
		}
	}

	/// <summary>
	/// Removes, in place, cannons that are out of simulation budget or have no shoot position. The
	/// b-- re-examines the element shifted into the removed index. The computed position is
	/// discarded.
	/// </summary>
	void FilterCannonsListToShootableOnes ( List<CannonBase> cannons_list )
	{
		Point2 initial_shoot_pos = new Point2();

		for ( int b = 0; b < cannons_list.Count; b++ )
		{
			if ( !GetShootPosition(cannons_list[b],ref initial_shoot_pos ) )
			{
				cannons_list.RemoveAt(b);
				b--;
				continue;
			}
		}
	}

	/// <summary>
	/// False if the cannon has used up its simulated bricks or reports no position. Otherwise
	/// shoot_pos holds the cannon's position, and it is reset before the cannon fills it.
	/// </summary>
	bool GetShootPosition ( CannonBase cannon, ref Point2 shoot_pos )
	{
		if ( !cannon.CanStillShootInSimulation() )
		{
			return false;
		}
		
		shoot_pos = new Point2();
		if ( !cannon.GetShootPosition(ref shoot_pos) )
		{
			return false;
		}
		return true;
	}

	/// <summary>
	/// Sets the target slot's required type and records the fired brick on the cannon.
	/// initial_slot_type returns the slot's old type so the caller can undo the shot.
	/// </summary>
	bool SimulateShot ( CannonBase cannon, BricksBoard board, Point2 shoot_pos, ref BricksBrick.EBrickTypes initial_slot_type, int queue_length )
	{
		BricksBrick.EBrickTypes which_cannon_shoots = m_CurrGenParams.GetRandomBrick();
		BricksBrick.EBrickTypes orig_which_cannon_shoots = which_cannon_shoots; 
		// When ANY is drawn, the cannon fires a concrete type while the slot keeps ANY as its
		// requirement. Example: ANY is drawn and GetRandomBrickNoAny gives X, so the slot needs
		// ANY and the cannon shoots X.
		if ( which_cannon_shoots == BricksBrick.EBrickTypes.ANY )
		{
			which_cannon_shoots = m_CurrGenParams.GetRandomBrickNoAny();
		}
		initial_slot_type = board.GetSlot(shoot_pos.x,shoot_pos.z).RequiredBrick;
		if ( initial_slot_type == BricksBrick.EBrickTypes.NONE )
		{
			return false;
		}
		if ( initial_slot_type == BricksBrick.EBrickTypes.WIZZARD_NONE )
		{
			return false;
		}
		// A slot already holding a wizard must end up with the opposite of the concrete type the
		// cannon fires. If ANY was drawn, this replaces the ANY requirement.
		if ( initial_slot_type == BricksBrick.EBrickTypes.WIZZARD )
		{
			//Wizzard moze zmienic kolor tylko w dowolnym, nie ma roznych wizzardow.
			orig_which_cannon_shoots = m_CurrGenParams.GetOppositeBrickType ( which_cannon_shoots );
		}

		board.GetSlot(shoot_pos.x,shoot_pos.z).SetRequiredBrickTypeNoInit(orig_which_cannon_shoots);
		cannon.AddSimulationBrick( which_cannon_shoots, queue_length );
		
		return true;
	}

	/// <summary>
	/// Prunes a partial board. With no shape change ahead it checks blocked fields and total cannon
	/// capacity once. Otherwise it checks each segment between shape changes and asks the flipper,
	/// crazy and rounder types whether their shots still make sense.
	/// </summary>
	bool IsBoardSolvable ( List<BricksLevelGenerator_params_shoot> shoot_queue_stack, List<CannonBase> possible_standard_cannons )
	{
		if ( !m_CanBoardStillChangeShape )
		{
			if ( IsAnyFieldBlocked ( shoot_queue_stack ) )
			{
				return false;
			}
			if ( !HasEnoughPlaceInCannons(shoot_queue_stack,possible_standard_cannons) )
			{
				return false;
			}
		}
		else
		{
			if ( IsAnyFieldBlockedChangeable ( shoot_queue_stack ) )
			{
				return false;
			}
			if ( !HasEnoughPlaceInCannonsChangeable(shoot_queue_stack) )
			{
				return false;
			}
			if ( !DoBoardChangingBricksMakeSense(shoot_queue_stack) )
			{
				return false;
			}
		}
		return true;
	}

	// Tylko jesli plansza moze sie zmieniac
	bool IsAnyFieldBlockedChangeable ( List<BricksLevelGenerator_params_shoot> shoot_queue_stack ) 
	{
		BricksBoard board = TDLevelManager.m_Singleton.Board;
		BricksBoardSlot[,] orig_board_config = board.GetSlotsConfigQuick();

		List<Point2> filled_fields = new List<Point2>(16);
		List<Point2> tmp_filled_fields = new List<Point2>(16);
		GetBlockedFieldsList ( filled_fields );
		int num_blocked_fields = filled_fields.Count;
		int num_normal_shoots_placed = 0;
		// Counted once on the current board and reused for every segment. Only the blocked count
		// is refreshed after each configuration switch.
		int normal_fields = GetNumFieldsForNormalShots();

		for ( int a = shoot_queue_stack.Count - 1; a >= 0; a-- )
		{
			if ( shoot_queue_stack[a].tpe == BricksLevelGenerator_params.EShotType.Normal )
			{
				num_normal_shoots_placed++;
			}
			if ( shoot_queue_stack[a].new_board_config_after_shoot != null )
			{
				int num_unblocked_normal_fields = normal_fields - num_blocked_fields;
				// Update stackow
				if ( num_unblocked_normal_fields < num_normal_shoots_placed )
				{
					// Nie starczy miejsca, niewazne czy da sie zmienic koloruy, root out
					board.SetCurrSlotsConfigCopyQuick(orig_board_config);
					return true;
				}
				
				// Szykujemy sie w trakcie na granice zmiennosc koloroow - dlatego zeruj tutaj
				num_normal_shoots_placed = 0;

				board.SetCurrSlotsConfigCopyQuick(shoot_queue_stack[a].new_board_config_after_shoot);
				
				GetBlockedFieldsList ( tmp_filled_fields );
				num_blocked_fields = tmp_filled_fields.Count;
				// Keeps only fields that are blocked both before and after the switch.
				// filled_fields thus becomes the set blocked in every configuration so far.
				for ( int b = 0; b < filled_fields.Count; b++ )
				{
					if ( !tmp_filled_fields.Contains(filled_fields[b]) )
					{
						filled_fields.RemoveAt(b);
						b--;
						continue;
					}
				}
			}
		}

		// To samo co wyzej jesli plansza nie moze sie zmieniac
		int last_num_unblocked_normal_fields = normal_fields - num_blocked_fields;

		// Niewazne czy da sie zmienic koloruy, root out
		if ( last_num_unblocked_normal_fields < num_normal_shoots_placed )
		{
			board.SetCurrSlotsConfigCopyQuick(orig_board_config);
			return true;
		}

		int num_ninjas_or_wizardnones = GetNumNinjasAndWizzardsNone(shoot_queue_stack);
		board.SetCurrSlotsConfigCopyQuick(orig_board_config);

		return filled_fields.Count > num_ninjas_or_wizardnones;
	}

	/// <summary>
	/// Counts slots a normal shot can still target: UNDEFINED ones, and WIZZARD ones, which
	/// SimulateShot accepts.
	/// </summary>
	int GetNumFieldsForNormalShots ()
	{
		int res = 0;
		BricksBoard board = TDLevelManager.m_Singleton.Board;
		int width = board.GetBoardWidth();
		int height = board.GetBoardHeight();
		for ( int a = 0; a < width; a++ )
		{
			for ( int b = 0; b < height; b++ )
			{
				BricksBrick.EBrickTypes req_brick = board.GetSlot(a,b).RequiredBrick;
				if ( req_brick == BricksBrick.EBrickTypes.UNDEFINED || req_brick == BricksBrick.EBrickTypes.WIZZARD )
				{
					res++;
				}
			}
		}
		return res;
	}

	/// <summary>
	/// Clears the list first, so a caller can reuse the same list for each configuration.
	/// </summary>
	void GetBlockedFieldsList ( List<Point2> list )
	{
		list.Clear();
		BricksBoard board = TDLevelManager.m_Singleton.Board;
		int width = board.GetBoardWidth();
		int height = board.GetBoardHeight();
		for ( int a = 0; a < width; a++ )
		{
			for ( int b = 0; b < height; b++ )
			{
				if ( IsFieldBlocked(a,b) )
				{
					list.Add(new Point2(a,b));
				}
			}
		}
	}

	/// <summary>
	/// Walks the shots in simulation order. It checks each run of Normal shots before a
	/// shape-changing shot against the cannons' free capacity on the configuration then in effect,
	/// then switches to that shot's configuration. The original configuration is restored before
	/// either result is returned.
	/// </summary>
	bool HasEnoughPlaceInCannonsChangeable ( List<BricksLevelGenerator_params_shoot> shoot_queue_stack )
	{
		BricksBoard board = TDLevelManager.m_Singleton.Board;
		BricksBoardSlot[,] orig_board_config = board.GetSlotsConfigQuick();
		int max_num_empty_fields_for_shooting = 0;
		for ( int a = shoot_queue_stack.Count - 1; a >= 0; a-- )
		{
			if ( shoot_queue_stack[a].tpe == BricksLevelGenerator_params.EShotType.Normal )
			{
				max_num_empty_fields_for_shooting++;
			}
			else if ( shoot_queue_stack[a].new_board_config_after_shoot != null )
			{
				if ( HasEnoughSpaceForShooting ( max_num_empty_fields_for_shooting ) )
				{
					// Gitara, mozemy po raz kolejny robic shot
					max_num_empty_fields_for_shooting = 0;
					board.SetCurrSlotsConfigCopyQuick(shoot_queue_stack[a].new_board_config_after_shoot);
				}
				else 
				{
					// Nie udalo sie, to r8 - root out
					board.SetCurrSlotsConfigCopyQuick(orig_board_config);
					return false;
				}
			}
		}
		bool res = HasEnoughSpaceForShooting(max_num_empty_fields_for_shooting);
		board.SetCurrSlotsConfigCopyQuick(orig_board_config);
		return res;
	}

	/// <summary>
	/// Sums, over every non-universal cannon, the smaller of its possible shots and its bricks
	/// left. Example: 3 possible with 5 left adds 3, and 4 possible with 2 left adds 2, giving 5
	/// shots. The outer array index is cast to the orientation enum, so it must follow that order.
	/// </summary>
	bool HasEnoughSpaceForShooting ( int num_shoots )
	{
		int num_all_free_fields = 0;
		CannonBase[][] list_of_orient_lists = TDLevelManager.m_Singleton.CannonManager.GetCannons();
		for ( int a = 0; a < list_of_orient_lists.Length; a++ )
		{
			CannonBase.EShootOrientation selected_orient = (CannonBase.EShootOrientation)a;
			if ( selected_orient == CannonBase.EShootOrientation.UNIVERSAL )
			{
				continue;
			}
			for ( int b = 0; b < list_of_orient_lists[a].Length; b++ )
			{
				CannonBase seleced_cannon = list_of_orient_lists[a][b];
				int possible_to_shoot = seleced_cannon.GetPossibleToShootStarsNum();
				int left_bricks = seleced_cannon.GetNumSimulationLeftBricks();
				if ( possible_to_shoot < left_bricks )
				{
					num_all_free_fields += possible_to_shoot;
				}
				else 
				{
					num_all_free_fields += left_bricks;
				}
			}
		}
		return num_all_free_fields >= num_shoots;
	}

	// Tylko jesli ZADNA z map nie moze wlecu sie zmieniac.
	bool HasEnoughPlaceInCannons ( List<BricksLevelGenerator_params_shoot> shoot_queue_stack, List<CannonBase> possible_standard_cannons )
	{
		// Ile jest strzalow w kazdym miejscu
		int norm_shoots_num = 0;
		for ( int a = 0; a < shoot_queue_stack.Count; a++ )
		{
			if ( shoot_queue_stack[a].tpe == BricksLevelGenerator_params.EShotType.Normal )
			{
				norm_shoots_num++;
			}
		}
		
		// Ile jest ile wrzucic w puste (w sumie)
		int num_all_free_fields = 0;
		for ( int a = 0; a < possible_standard_cannons.Count; a++ )
		{
			int possible_to_shoot = possible_standard_cannons[a].GetPossibleToShootStarsNum();
			int left_bricks = possible_standard_cannons[a].GetNumSimulationLeftBricks();
			if ( possible_to_shoot < left_bricks )
			{
				num_all_free_fields += possible_to_shoot;
			}
			else 
			{
				num_all_free_fields += left_bricks;
			}
		}
		return num_all_free_fields >= norm_shoots_num;
	}

	/// <summary>
	/// Rejects boards where any non-NONE field has NONE on more than two of its four sides, that is
	/// three or four. It returns at the first such field.
	/// </summary>
	bool IsAnyFieldBlockedInNoneGeneration () 
	{
		BricksBoard board = TDLevelManager.m_Singleton.Board;
		int width = board.GetBoardWidth();
		int height = board.GetBoardHeight();
		
		for ( int x = 0; x < width; x++ )
		{
			for ( int z = 0; z < height; z++ )
			{
				int num_none_neighbours = 0;
				// Nie sprawdzamy pol pustych. (normal check)
				if ( board.IsNone(x,z) )
				{
					continue;
				}

				if ( board.HasNoneOnTop(x,z) )
				{
					num_none_neighbours++;
				}
				if ( board.HasNoneOnBottom(x,z) )
				{
					num_none_neighbours++;
				}
				if ( board.HasNoneOnLeft(x,z) )
				{
					num_none_neighbours++;
				}
				if ( board.HasNoneOnRight(x,z) )
				{
					num_none_neighbours++;
				}

				if ( num_none_neighbours > 2 )
				{
					return true;
				}
			}
		}
		return false;	
	}

	/// <summary>
	/// Counts Ninja and WizzardNone shots. Both kinds target chosen coordinates through
	/// AddSimulationBrickSpecial, and the blocked-field checks use this count as their tolerance.
	/// </summary>
	int GetNumNinjasAndWizzardsNone ( List<BricksLevelGenerator_params_shoot> shoot_queue_stack ) 
	{
		int num_ninjas = 0;
		for ( int a = 0; a < shoot_queue_stack.Count; a++ ) 
		{
			if ( shoot_queue_stack[a].tpe == BricksLevelGenerator_params.EShotType.Ninja ||
			     shoot_queue_stack[a].tpe == BricksLevelGenerator_params.EShotType.WizzardNone )
			{
				num_ninjas++;
			}
		}
		return num_ninjas;
	}

	/// <summary>
	/// Example: with 2 Ninja or WizzardNone shots queued, 3 blocked fields make the board blocked,
	/// and 2 do not.
	/// </summary>
	bool IsAnyFieldBlocked ( List<BricksLevelGenerator_params_shoot> shoot_queue_stack ) 
	{
		int num_ninjas = GetNumNinjasAndWizzardsNone(shoot_queue_stack);

		BricksBoard board = TDLevelManager.m_Singleton.Board;
		int width = board.GetBoardWidth();
		int height = board.GetBoardHeight();

		int num_filled_fields = 0;
		
		for ( int x = 0; x < width; x++ )
		{
			for ( int z = 0; z < height; z++ )
			{
				if ( IsFieldBlocked ( x, z ) )
				{
					num_filled_fields++;
				}
			}
		}

		return num_filled_fields > num_ninjas;
	}

	/// <summary>
	/// Only a free, non-NONE field can count as blocked. The four sides are checked in order RIGHT,
	/// TOP, LEFT, BOTTOM. One side is enough to clear the field: its cannon can still shoot, the
	/// neighbour on that side is not NONE, and no occupied field lies between the field and the
	/// opposite edge. The field is blocked only when no side clears it.
	/// </summary>
	bool IsFieldBlocked ( int brick_x, int brick_z ) 
	{
		BricksBoard board = TDLevelManager.m_Singleton.Board;
		if ( !board.IsFieldFree ( brick_x, brick_z ) || board.IsNone ( brick_x, brick_z ) )
		{
			return false;
		}

		int width = board.Width;
		int height = board.Height;

		CannonBase cannon = TDLevelManager.m_Singleton.CannonManager.GetCannon(CannonBase.EShootOrientation.RIGHT,brick_z);
		// Strzelamy z prawej totez sprawdzamy czy nie bedzie sie dalo zagrac kulki z lewa strona az do wyczerpania wszystkich slotow a wtedy
		// Wrzucic ja obok (wolne miejsce wiec win)
		if ( cannon.CanStillShootInSimulation() && !board.HasNoneOnRight ( brick_x, brick_z ))
		{
			bool can_be_set = false;
			
			// Example: in row z, for a field at x = 2, slots x = 0 and 1 both free means no
			// occupied field on the far side, so the method returns false.
			for ( int a = 0; a < brick_x; a++ ) 
			{
				if ( !board.IsFieldFree ( a, brick_z ) )
				{
					can_be_set = true;
					break;
				}
			}
			
			if ( !can_be_set )
			{
				return false;
			}
		}
		
		cannon = TDLevelManager.m_Singleton.CannonManager.GetCannon(CannonBase.EShootOrientation.TOP,brick_x);
		if ( cannon.CanStillShootInSimulation() && !board.HasNoneOnTop ( brick_x, brick_z ) )
		{
			bool can_be_set = false;
			
			for ( int b = 0; b < brick_z; b++ ) 
			{
				if ( !board.IsFieldFree ( brick_x, b ) )
				{
					can_be_set = true;
					break;
				}
			}
			
			if ( !can_be_set )
			{
				return false;
			}
		}
		
		cannon = TDLevelManager.m_Singleton.CannonManager.GetCannon(CannonBase.EShootOrientation.LEFT,brick_z);
		if ( cannon.CanStillShootInSimulation() && !board.HasNoneOnLeft ( brick_x, brick_z ) )
		{
			bool can_be_set = false;
			
			// Mirrors the RIGHT check: for the LEFT cannon the scan runs from the right edge down
			// to just past the field.
			for ( int a = width - 1; a > brick_x; a-- ) 
			{
				if ( !board.IsFieldFree ( a, brick_z ) )
				{
					can_be_set = true;
					break;
				}
			}
			
			if ( !can_be_set )
			{
				return false;
			}
		}

		cannon = TDLevelManager.m_Singleton.CannonManager.GetCannon(CannonBase.EShootOrientation.BOTTOM,brick_x);
		if ( cannon.CanStillShootInSimulation() && !board.HasNoneOnBottom ( brick_x, brick_z ) )
		{
			bool can_be_set = false;
			
			for ( int b = height - 1; b > brick_z; b-- ) 
			{
				if ( !board.IsFieldFree ( brick_x, b ) )
				{
					can_be_set = true;
					break;
				}
			}
			
			if ( !can_be_set )
			{
				return false;
			}
		}

		return true;
	}

	/// <summary>
	/// Walks the shots in simulation order and applies each shot's configuration in turn. Flipper
	/// and crazy shots are judged against the board as it stands at their turn. Only the first
	/// rounder reached is checked, and it takes no shot argument. The original configuration is
	/// restored on both exits.
	/// </summary>
	bool DoBoardChangingBricksMakeSense ( List<BricksLevelGenerator_params_shoot> shoot_queue_stack )
	{
		bool rounder_checked = false;
		BricksBoard board = TDLevelManager.m_Singleton.Board;
		BricksBoardSlot[,] orig_config = board.GetSlotsConfigQuick();

		for ( int a = shoot_queue_stack.Count - 1; a >= 0; a-- )
		{
			if ( shoot_queue_stack[a].tpe == BricksLevelGenerator_params.EShotType.Flipper &&
			     !BricksBrickFlipper.DoesShootingMakesSense(shoot_queue_stack[a]) )
			{
				board.SetCurrSlotsConfigCopyQuick(orig_config);
				return false;
			}

			if ( shoot_queue_stack[a].tpe == BricksLevelGenerator_params.EShotType.Crazy &&
			     !BricksBrickCrazy.DoesShootingMakesSense(shoot_queue_stack[a]) )
			{
				board.SetCurrSlotsConfigCopyQuick(orig_config);
				return false;
			}

			if ( shoot_queue_stack[a].tpe == BricksLevelGenerator_params.EShotType.Rounder )
			{
				if ( rounder_checked )
				{
					continue;
				}
				rounder_checked = true;

				if ( !BricksBrickRounder.DoesShootingMakesSense () )
				{
					board.SetCurrSlotsConfigCopyQuick(orig_config);
					return false;
				}
			}

			if ( shoot_queue_stack[a].new_board_config_after_shoot != null )
			{
				board.SetCurrSlotsConfigCopyQuick(shoot_queue_stack[a].new_board_config_after_shoot);
			}
		}

		board.SetCurrSlotsConfigCopyQuick(orig_config);
		return true;
	}
}
