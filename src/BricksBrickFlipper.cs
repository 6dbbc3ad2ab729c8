/*
 * Flies a brick in a straight line across one board row or column, turning it toward the firing
 * cannon's angle, and reverses the order of that line's slots once the brick leaves the board.
 * ShootToLine sets up the flight. After that, UpdateFlyingToPos steps by Time.deltaTime and drives
 * m_MyState through Fly_before_board, Fly_on_board, Fly_after_board and Fly_wait_for_particles,
 * with IsOnBoard deciding the first two switches. The new slot order comes from the static
 * GetBoardConfigAfter, and DoesShootingMakesSense checks a planned shot against the current board.
 * If the board object changes mid-flight, the brick destroys itself instead.
 */
using UnityEngine;

public class BricksBrickFlipper : BricksBrick {
	
	CannonBase.EShootOrientation m_FlyOrientation = CannonBase.EShootOrientation.BOTTOM;
	int m_FlyLineIdx;
	
	public ParticleSystem m_FlipEffectParticles;
		
	float m_WantedRotationDeg;
	float m_RotDir;
	
	/// <summary>
	/// Degrees per second; at a 1/60 s frame the brick turns about 34.7 degrees.
	/// </summary>
	readonly float m_RotSpeed = 2080;
		
	enum EState {
		Idle,
		Fly_before_board,
		Fly_on_board,
		Fly_after_board,
		Fly_wait_for_particles
	};
	EState m_MyState;
	
	/// <summary>
	/// If Board is a different object later, UpdateFlyingToPos destroys the brick rather than
	/// editing the new board.
	/// </summary>
	BricksBoard m_BoardWhenFlyStart;
	
	
	public override void ShootToLine(CannonBase.EShootOrientation orientation, int line_idx) {
		
		m_MyState = EState.Fly_before_board;
		OnFlyToPositionStartedByDerived();

		m_FlyOrientation = orientation;
		m_FlyLineIdx = line_idx;
		
		// Detached so the brick moves in world space, then lifted 2 units on y for the flight.
		transform.parent = null;
		Vector3 p = transform.position;
		p.y+=2;
		transform.position = p;


		m_WantedRotationDeg = TDLevelManager.m_Singleton.CannonManager.GetCannon(orientation,0).GetOrientationRotation();
		m_WantedRotationDeg = MyMath.ClampRot0To360(m_WantedRotationDeg);
		// Picks the turning direction from the target angle: 90 gives +1 and 270 gives -1.
		if(m_WantedRotationDeg<=180)
			m_RotDir = 1;
		else
			m_RotDir = -1;
		
		TDLevelManager.m_Singleton.Board.OnBrickMovementStart();
		
		m_AnimManager.StartMovingAnimWithCallback();
	
		if(m_FlipEffectParticles!=null) {
			m_FlipEffectParticles.Play();
			m_FlipEffectParticles.enableEmission = true;
		}
		
		
		m_BoardWhenFlyStart = TDLevelManager.m_Singleton.Board;
		
		// The undo entry is recorded at launch and holds the cannon and this brick.
		BricksUndoActionBoardChange undo_action = new BricksUndoActionBoardChange(m_Cannon,this);
		BricksUndoManager.m_Singleton.AddUndoAction(undo_action);
	}


	protected override void UpdateFlyingToPos() {
		
		if(m_MyState==EState.Idle)
			return;

		if(m_BoardWhenFlyStart!=TDLevelManager.m_Singleton.Board) {
			GameObject.Destroy(this.gameObject);
			return;
		}


		// Turning and moving go on in every non-idle state, so the brick keeps travelling while
		// its particles fade.
		UpdateRotation();
		UpdateMove();
		
		if(m_MyState==EState.Fly_before_board) {
			UpdateFlyBeforeBoard();
		}
		else if(m_MyState==EState.Fly_on_board) {
			UpdateFlyOnBoard();
		}
		else if(m_MyState==EState.Fly_after_board) {
			UpdateFlyAfterBoard();
		}
		else if(m_MyState==EState.Fly_wait_for_particles) {
			UpdateWaitingForParticles();
		}
		
	}
	
	public override bool CanBeShootToSlot(int x, int z) {
		return true;
	}
	
	void UpdateFlyAfterBoard() {
		
		Vector3 p = transform.position;
		// These are fixed world bounds: once x leaves [-10,10] or z leaves [-6,6], the flight
		// finishes.
		if(p.x<-10 || p.x>10 || p.z<-6 || p.z>6) {
			FinishFlying();
		}
		
	}
	
	void UpdateFlyOnBoard() {
		if(IsOnBoard()==false) {
			StartFlyingAfterBoard();
		}
	}
	
	void UpdateFlyBeforeBoard() {
		if(IsOnBoard()==true) {
			StartFlyingOnBoard();
		}
	}
	
	void UpdateWaitingForParticles() {
		
		// Emission was stopped in FinishFlying; the brick is removed only when no particles remain
		// or there is no particle system.
		if(m_FlipEffectParticles==null || m_FlipEffectParticles.particleCount==0) {
			DestroyPrematurely();
		}
	}
	
	void StartFlyingAfterBoard() {
	
		m_MyState = EState.Fly_after_board;
		
		
		// The swap happens when the brick exits the board, not when it enters; the board receives
		// a reversed copy of its own slots.
		BricksBoardSlot[,] config = TDLevelManager.m_Singleton.Board.GetCurrSlotsConfigCopy();
		BricksBoardSlot[,] after = GetBoardConfigAfter(config,m_FlyOrientation,m_FlyLineIdx);
		
		TDLevelManager.m_Singleton.Board.SetCurrSlotsConfigCopy(after, true);

	}
	
	void StartFlyingOnBoard() {
		m_MyState = EState.Fly_on_board;
	}
	
	void UpdateMove() {
		
		float distance = FlyToPosSpeed*Time.deltaTime;
		
		Vector3 p = transform.position;
		if(m_FlyOrientation==CannonBase.EShootOrientation.LEFT)
			p.x -= distance;
		else if(m_FlyOrientation==CannonBase.EShootOrientation.RIGHT)
			p.x += distance;
		else if(m_FlyOrientation==CannonBase.EShootOrientation.TOP)
			p.z += distance;
		else if(m_FlyOrientation==CannonBase.EShootOrientation.BOTTOM)
			p.z -= distance;
		
		transform.position = p;
	}
	
	void UpdateRotation() {
		
		float rot_movement = m_RotSpeed*Time.deltaTime;
		
		float currRotY = transform.localRotation.eulerAngles.y;
		float nextRoyY = currRotY + m_RotDir*rot_movement;
		nextRoyY = MyMath.ClampRot0To360(nextRoyY);
		// The step snaps to the target instead of passing it, e.g. wanted 90, current 70, step
		// 34.7 gives 104.7, which becomes 90.
		if(m_RotDir<0 && nextRoyY < m_WantedRotationDeg) {
			nextRoyY = m_WantedRotationDeg;
		}
		if(m_RotDir>0 && nextRoyY > m_WantedRotationDeg) {
			nextRoyY = m_WantedRotationDeg;
		}
		transform.rotation = Quaternion.Euler(0,nextRoyY,0);
		
	}
	
	void FinishFlying() {
		
		// -1,-1 reports arrival without a slot, since this brick never occupies one.
		TDLevelManager.m_Singleton.Board.OnBrickReachedSlot(-1,-1,this);
		
		if(m_FlipEffectParticles!=null) {
			m_FlipEffectParticles.enableEmission = false;
		}
		
		m_MyState = EState.Fly_wait_for_particles;
		
	}
	
	static public BricksBoardSlot[,] GetBoardConfigAfter(BricksBoardSlot[,] config_before, CannonBase.EShootOrientation orient, int line_idx) {
		
		int width = config_before.GetLength(0);
		int height = config_before.GetLength(1);
		
		// The result is a new array and config_before is only read, so the caller's copy keeps the
		// layout from before the shot.
		BricksBoardSlot[,] config_after = new BricksBoardSlot[width,height];
		for(int x=0;x<width;x++) {
			for(int z=0;z<height;z++) {
				config_after[x,z] = config_before[x,z];
			}
		}
		
		// LEFT/RIGHT reverse row z = line_idx, and TOP/BOTTOM reverse column x = line_idx. A
		// 4-wide row A,B,C,D becomes D,C,B,A whichever way the brick flies.
		if(orient==CannonBase.EShootOrientation.LEFT || orient==CannonBase.EShootOrientation.RIGHT) {
			for(int x=0;x<width;x++) {
				config_after[x,line_idx] = config_before[width-1-x,line_idx];
			}
		}
		if(orient==CannonBase.EShootOrientation.TOP || orient==CannonBase.EShootOrientation.BOTTOM) {
			for(int x=0;x<height;x++) {
				config_after[line_idx,x] = config_before[line_idx,height-1-x];
			}
		}
		
		return config_after;
	}
	
	static public bool DoesShootingMakesSense(BricksLevelGenerator_params_shoot shot) {
		
		BricksBoard board = TDLevelManager.m_Singleton.Board;
		
		if(shot.shoot_orient==CannonBase.EShootOrientation.LEFT || shot.shoot_orient==CannonBase.EShootOrientation.RIGHT) {
			for(int x=0;x<board.Width;x++) {
				// In a line of three, index 1 is the centre, which reversal leaves in place, so it
				// is not checked.
				if(board.Width==3 && x==1)
					continue;
				BricksBrick.EBrickTypes brick = board.GetSlot(x,shot.shoot_line).RequiredBrick;
				// Any slot in the line whose required brick is UNDEFINED or WIZZARD makes this
				// return true; otherwise it returns false.
				if(brick==BricksBrick.EBrickTypes.UNDEFINED || brick==BricksBrick.EBrickTypes.WIZZARD)
					return true;
			}
		}
		else {
			for(int x=0;x<board.Height;x++) {
				if(board.Height==3 && x==1)
					continue;
				BricksBrick.EBrickTypes brick = board.GetSlot(shot.shoot_line,x).RequiredBrick;
				if(brick==BricksBrick.EBrickTypes.UNDEFINED || brick==BricksBrick.EBrickTypes.WIZZARD)
					return true;
			}
		}
		
		return false;
	}
	
	bool IsOnBoard() {
		
		BricksBoard board = TDLevelManager.m_Singleton.Board;
		Vector3 p = transform.position;
		
		// The board extent is the first and last slot centres plus a 0.84 margin, tested only
		// along the flight axis.
		float board_min_x = board.GetSlotPosition(0,0).x - 0.84f;
		float board_max_x = board.GetSlotPosition(board.Width-1,0).x + 0.84f;
		
		float board_min_z = board.GetSlotPosition(0,0).z - 0.84f;
		float board_max_z = board.GetSlotPosition(0,board.Height-1).z + 0.84f;
		
		if(m_FlyOrientation==CannonBase.EShootOrientation.LEFT || m_FlyOrientation==CannonBase.EShootOrientation.RIGHT) {
			if(p.x < board_min_x || p.x > board_max_x)
				return false;
			return true;
		}
		else if(m_FlyOrientation==CannonBase.EShootOrientation.TOP || m_FlyOrientation==CannonBase.EShootOrientation.BOTTOM) {
			if(p.z < board_min_z || p.z > board_max_z)
				return false;
			return true;
		}
		
		
		// Any other orientation counts as on the board.
		return true;
	}
	
}
