/*
 * Implements a board-changing brick that flies across a whole board line instead of landing in a
 * slot, swapping the two lines on either side of the one it travels along. ShootToLine sets up the
 * flight: it lifts the brick, picks a spin direction, starts particles, builds one MovePair per
 * slot across the line and records an undo action. Each frame the base Update calls the overridden
 * UpdateFlyingToPos, which spins and moves the brick and starts each pair's swap animation as the
 * brick passes it. Once past the board edge, the swapped layout from GetBoardConfigAfter is
 * committed, and the brick destroys itself after its particles die out.
 */
using UnityEngine;
using System.Collections.Generic;

public class BricksBrickCrazy : BricksBrick 
{
	/// <summary>
	/// Holds the two slots mirrored across the flight line, plus the coordinate where their swap
	/// begins. A flag makes each pair swap only once.
	/// </summary>
	class MovePair
	{
		public BricksBoardSlot slot_1;
		public BricksBoardSlot slot_2;
		public float move_start_pos;
		public bool move_started;

	}

	/// <summary>
	/// This state runs alongside the base class's m_State. The base state only decides that
	/// UpdateFlyingToPos is called at all.
	/// </summary>
	enum EState
	{
		Idle = 0,
		Fly = 2,
		Fly_wait_for_particles = 4
	}

	EState m_MyState = EState.Idle;

	//Rotation data
	float m_WantedRotationDeg;
	float m_RotDir;
	List<MovePair> m_MovePairs = new List<MovePair>(4);

	//Flying and move data
	CannonBase.EShootOrientation m_FlyOrientation = CannonBase.EShootOrientation.BOTTOM;
	int m_FlyLineIdx;
	BricksBoard m_BoardWhenFlyStart;

	//Needed to get particle count
	public ParticleSystem m_FlipEffectParticles;

	public override void ShootToLine(CannonBase.EShootOrientation orientation, int line_idx)
	{
		m_MyState = EState.Fly;
		// Setting the base state to FLYING_TO_POS is what makes the base Update call this class's
		// UpdateFlyingToPos.
		base.OnFlyToPositionStartedByDerived();

		m_FlyOrientation = orientation;
		m_FlyLineIdx = line_idx;
		transform.parent = null;
		
		Vector3 new_pos = transform.position;
		new_pos.y += 2;
		transform.position = new_pos;
		
		// The target angle comes from the first cannon on the shot side and is clamped to 0–360.
		// Angles up to 180 spin positively and larger ones spin negatively; a target of 270, for
		// example, spins with m_RotDir = -1.
		m_WantedRotationDeg = TDLevelManager.m_Singleton.CannonManager.GetCannon(orientation, 0).GetOrientationRotation();
		m_WantedRotationDeg = MyMath.ClampRot0To360(m_WantedRotationDeg);

		//Calculate what rotation will be the shortest
		if(m_WantedRotationDeg <= 180)
		{
			m_RotDir = 1;

		}
		else
		{
			m_RotDir = -1;
		}
	

		//Move the board up
		TDLevelManager.m_Singleton.Board.OnBrickMovementStart();

		//Enable the particles
		if(m_FlipEffectParticles != null)
		{
			m_FlipEffectParticles.Play();
			m_FlipEffectParticles.enableEmission = true;
		}
		

		//Start anim
		m_AnimManager.StartMovingAnimWithCallback();
		
		//Create move pairs
		CreateMoveSlotPairs();
        // This board reference lets UpdateFlyingToPos notice when the level's board has been
        // replaced mid-flight.
        m_BoardWhenFlyStart = TDLevelManager.m_Singleton.Board;

		//Add undo action
		BricksUndoActionBoardChange undo =  new BricksUndoActionBoardChange(this.m_Cannon, this);
		BricksUndoManager.m_Singleton.AddUndoAction(undo);


	}


	void CreateMoveSlotPairs()
	{
		BricksBoard board = TDLevelManager.m_Singleton.Board;
		
		//Create move slot pairs 
		if(m_FlyOrientation == CannonBase.EShootOrientation.LEFT||
           m_FlyOrientation == CannonBase.EShootOrientation.RIGHT)
		{
			// The trigger is offset half a unit from each slot's centre towards the incoming
			// brick. A swap therefore starts just before the brick reaches that slot's coordinate.
			float start_pos_mod = 0.5f;
			if(m_FlyOrientation == CannonBase.EShootOrientation.RIGHT)
			{
				start_pos_mod = -0.5f;
			}
			
			for(int i = 0; i < board.Width; ++i)
			{
				MovePair pair = new MovePair();
				// Horizontal flights run along row m_FlyLineIdx, pairing rows one below and one
				// above it in every column. This requires 1 ≤ m_FlyLineIdx ≤ Height - 2.
				pair.slot_1 = board.GetSlot(i, m_FlyLineIdx - 1);
				pair.slot_2 = board.GetSlot(i, m_FlyLineIdx + 1);
				pair.move_start_pos = pair.slot_1.transform.position.x + start_pos_mod;
				pair.move_started = false;
				m_MovePairs.Add(pair);
			}
		}
		else
		{
			float start_pos_mod = -0.5f;
			if(m_FlyOrientation == CannonBase.EShootOrientation.BOTTOM)
			{
				start_pos_mod = 0.5f;
			}
			
			for(int i = 0; i < board.Height; ++i)
			{
				MovePair pair = new MovePair();
				pair.slot_1 = board.GetSlot(m_FlyLineIdx - 1, i);
				pair.slot_2 = board.GetSlot(m_FlyLineIdx + 1, i);
				pair.move_start_pos = pair.slot_1.transform.position.z + start_pos_mod;
				pair.move_started = false;
				m_MovePairs.Add(pair);
			}
		}

	}

	protected override void UpdateFlyingToPos()
	{
		if(m_MyState == EState.Idle)
		{
			return;
		}

		//When board is destroyed
		if(m_BoardWhenFlyStart != TDLevelManager.m_Singleton.Board)
		{
			Object.Destroy(this.gameObject);
			return;
		}

		UpdateRotation();

		UpdateMove();

		if(m_MyState == EState.Fly)
		{
			UpdateFly();
		}
		else if(m_MyState == EState.Fly_wait_for_particles)
		{
			UpdateWaitingForParticles();
		}


	}


	public override bool CanBeShootToSlot(int x, int z)
	{
		return true;

	}

	void UpdateFly()
	{
		Vector3 pos = transform.position;

		//When out of the board
		if(pos.x  < -10 || pos.x > 10 ||
           pos.z < -6 || pos.z > 6)
		{
			FinishFlying();
		}

		//Change slot position if needed
		ActivatePassedPairsIfNeeded();

		

	}

	void UpdateWaitingForParticles()
	{
		// With no particle system attached, the brick is destroyed on the first waiting frame.
		if(m_FlipEffectParticles == null || m_FlipEffectParticles.particleCount == 0)
		{
			
			//And then kill self
			DestroyPrematurely();
			
		}
	}



	void UpdateMove()
	{
		// The speed is a fixed 10 units per second and is not scaled by the cannon manager's
		// multiplier used in the base class.
		float speed = 10;
		float movement = speed * Time.deltaTime;

		Vector3 pos = transform.position;
		if(m_FlyOrientation == CannonBase.EShootOrientation.LEFT)
		{
			pos.x -= movement;
		}
		else if(m_FlyOrientation == CannonBase.EShootOrientation.RIGHT)
		{
			pos.x += movement;
		}
		else if(m_FlyOrientation == CannonBase.EShootOrientation.TOP)
		{
			pos.z += movement;

		}
		else if(m_FlyOrientation == CannonBase.EShootOrientation.BOTTOM)
		{
			pos.z -= movement;
		}

		transform.position = pos;

	}

	void UpdateRotation()
	{
		// 1080 degrees per second is three turns per second. The clamp below stops the spin
		// exactly at the wanted angle.
		float degSpeed = 1080.0f;

		float rotMovement = degSpeed * Time.deltaTime;

		float currDeg = transform.localRotation.eulerAngles.y;
		float newDeg = currDeg + m_RotDir * rotMovement;
		newDeg = MyMath.ClampRot0To360(newDeg);

		//Do not cross wanted rotation
		if(m_RotDir < 0)
		{
			if(newDeg < m_WantedRotationDeg)
			{
				newDeg = m_WantedRotationDeg;
			}


		}
		else if(m_RotDir > 0)
		{
			if(newDeg > m_WantedRotationDeg)
			{
				newDeg = m_WantedRotationDeg;
			}
		}

		transform.rotation = Quaternion.Euler(0, newDeg, 0);

	}

	void FinishFlying()
	{
		// The board receives a swapped copy of its current layout. OnBrickReachedSlot is then
		// called with -1, -1 because this brick never occupies a slot.
		BricksBoardSlot[,] currConfig = TDLevelManager.m_Singleton.Board.GetCurrSlotsConfigCopy();
		BricksBoardSlot[,] newConfig = GetBoardConfigAfter(currConfig, m_FlyOrientation, m_FlyLineIdx);

        TDLevelManager.m_Singleton.Board.SetCurrSlotsConfigCopy(newConfig, false);

		TDLevelManager.m_Singleton.Board.OnBrickReachedSlot(-1, -1, this);
		
		//Disable the particles
		if(m_FlipEffectParticles != null)
		{
			m_FlipEffectParticles.enableEmission = false;
		}
		
		//Wait till the partilces stop playing and the kill self
		m_MyState = EState.Fly_wait_for_particles;
		

	}

	void ActivatePassedPairsIfNeeded()
	{

		float flyPos;
		if(m_FlyOrientation == CannonBase.EShootOrientation.TOP||
		   m_FlyOrientation == CannonBase.EShootOrientation.BOTTOM)
		{
			flyPos = transform.position.z;
		}
		else
		{
			flyPos = transform.position.x;
		}
		
		bool greaterCheck = true;
		
		if(m_FlyOrientation == CannonBase.EShootOrientation.LEFT||
		   m_FlyOrientation == CannonBase.EShootOrientation.BOTTOM)
		{
			greaterCheck = false;
		}
		
		for(int i = 0; i < m_MovePairs.Count; ++i)
		{
			if(m_MovePairs[i].move_started)
			{continue;}
			
			//Check if this pair is passed
			bool pass = false;
			// Flights towards +x or +z trigger a pair once the brick passes its start coordinate
			// upwards. LEFT and BOTTOM flights trigger on passing downwards.
			if(greaterCheck && flyPos > m_MovePairs[i].move_start_pos)
			{
				pass = true;	
			}
			
			if(greaterCheck == false && flyPos < m_MovePairs[i].move_start_pos)
			{
				pass = true;	
			}
			
			
			if(pass == true)
			{
				//move the slots
				m_MovePairs[i].slot_2.ChangeSlotPlaceWithAnim(m_MovePairs[i].slot_1.transform.position, 0.5f);
				
				m_MovePairs[i].slot_1.ChangeSlotPlaceWithAnim(m_MovePairs[i].slot_2.transform.position, 0.5f);
				
				
				m_MovePairs[i].move_started = true;
				
			}
		}
	}



	public static BricksBoardSlot[,] GetBoardConfigAfter(BricksBoardSlot[,] config_before, CannonBase.EShootOrientation orient, int line_idx)
	{
		int width = config_before.GetLength(0);
		int height = config_before.GetLength(1);

		BricksBoardSlot[,] config_after = new BricksBoardSlot[width, height];

		//Copy all
		for(int i = 0; i < width; ++i)
		{
			for(int j = 0; j < height; ++j)
			{
				config_after[i, j] = config_before[i, j];
			}
		}

		//Exchange slots in after
		
		if(orient == CannonBase.EShootOrientation.LEFT||
           orient == CannonBase.EShootOrientation.RIGHT)
		{
			for(int i = 0; i < width; ++i)
			{
				config_after[i, line_idx - 1] = config_before[i, line_idx + 1];
				config_after[i, line_idx + 1] = config_before[i, line_idx - 1];
			}
		}
		
		if(orient == CannonBase.EShootOrientation.TOP ||
           orient == CannonBase.EShootOrientation.BOTTOM)
		{
			for(int i = 0; i < height; ++i)
			{
				config_after[line_idx - 1, i] = config_before[line_idx + 1, i];
				config_after[line_idx + 1, i] = config_before[line_idx - 1, i];
			}
		}



		return config_after;
	}

	/// <summary>
	/// Returns true as soon as any slot in the two lines that would be swapped requires exactly
	/// UNDEFINED or WIZZARD. If no such slot exists, the shot is rejected. The comparison is
	/// equality, not a bitwise test.
	/// </summary>
	public static bool DoesShootingMakesSense(BricksLevelGenerator_params_shoot shot)
	{
		BricksBoard board = TDLevelManager.m_Singleton.Board;
		
		if(shot.shoot_orient == CannonBase.EShootOrientation.LEFT||
           shot.shoot_orient == CannonBase.EShootOrientation.RIGHT)
		{
			for(int i = 0; i < board.Width; ++i)
			{
				BricksBrick.EBrickTypes type = board.GetSlot(i, shot.shoot_line - 1).RequiredBrick;
				if(type == BricksBrick.EBrickTypes.UNDEFINED || 
                    type == BricksBrick.EBrickTypes.WIZZARD)
				{
					return true;
				}
				
				type = board.GetSlot(i, shot.shoot_line + 1).RequiredBrick;
				if(type == BricksBrick.EBrickTypes.UNDEFINED ||
                    type == BricksBrick.EBrickTypes.WIZZARD)
				{
					return true;
				}
			}
		}
		else
		{
			for(int i = 0; i < board.Height; ++i)
			{
				BricksBrick.EBrickTypes type = board.GetSlot(shot.shoot_line - 1, i).RequiredBrick;
				if(type == BricksBrick.EBrickTypes.UNDEFINED ||
                    type == BricksBrick.EBrickTypes.WIZZARD)
				{
					return true;
				}
				
				type = board.GetSlot(shot.shoot_line + 1, i).RequiredBrick;
				if(type == BricksBrick.EBrickTypes.UNDEFINED ||
                   type == BricksBrick.EBrickTypes.WIZZARD) 
				{
					return true;
				}
			}
		}

		return false;
	}
	

    

}
