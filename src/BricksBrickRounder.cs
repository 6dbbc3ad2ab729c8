/*
 * Flies a brick to the centre of the board's visualization, spins and shrinks it there for one
 * second, and shifts every slot on the board's outer ring one place around it. ShootTo starts the
 * flight, and UpdateFlyingToPos then runs UpdateFlyToCenter until arrival and UpdateRotateAtCenter
 * until c_TotalRotationTime has passed. On the first spinning frame AnimateSlots slides the border
 * slots. FinishAnim then writes the matching layout from GetBoardConfigAfter to the board and
 * destroys the brick.
 */
using UnityEngine;

public class BricksBrickRounder : BricksBrick {

	Vector3 m_StartScale = Vector3.one;

	const float c_TotalRotationTime = 1.0f;

	enum EState {
		Idle,
		Fly_to_center,
		Rotate_at_center,
	};
	EState m_MyState;
	
	float m_RotationTime = 0;
	bool m_SlotsAnimated = false;
	
	BricksBoard m_BoardWhenFlyStart;
	
	/// <summary>
	/// The target x,z is ignored; the destination is always the board centre.
	/// </summary>
	public override void ShootTo(int x, int z) {
		
		m_MyState = EState.Fly_to_center;
		OnFlyToPositionStartedByDerived();


		transform.parent = null;
		Vector3 p = transform.position;
		p.y+=2;
		transform.position = p;
		
		m_StartScale = transform.localScale;
		
		TDLevelManager.m_Singleton.Board.OnBrickMovementStart();
		
		// The distance at launch; UpdateFlyToCenter divides the remaining distance by it to
		// measure progress.
		m_FlyStartDis = (TDLevelManager.m_Singleton.Board.Visualization.transform.position - p).magnitude;
		m_FlyStartSize = transform.localScale;
		
		
		m_AnimManager.StartMovingAnimWithCallback();
		
		m_BoardWhenFlyStart = TDLevelManager.m_Singleton.Board;
		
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
		
		if(m_MyState==EState.Fly_to_center) {
			UpdateFlyToCenter();
		}
		else if(m_MyState==EState.Rotate_at_center) {
			UpdateRotateAtCenter();
		}
	}
	
	void UpdateFlyToCenter() {
		
		float distance = FlyToPosSpeed*Time.deltaTime;
		
		Vector3 p = transform.position;
		Vector3 v = TDLevelManager.m_Singleton.Board.Visualization.transform.position - p;
		// Flattened so the brick keeps its raised height and moves only in x and z.
		v.y = 0;
		float dis = v.magnitude;
		v.Normalize();
		
		// Progress 1-(dis/start) grows toward 1 at the centre, and the curve value at it scales
		// the starting size.
		float size_ratio = m_FlySizeInterpolator.GetPoint(1-(dis/m_FlyStartDis));
		
		// When the remaining distance is shorter than this frame's step, the brick snaps to the
		// centre, switches to spinning and returns to full size.
		if(dis<distance) {
			distance = dis;
			m_MyState = EState.Rotate_at_center;
			size_ratio = 1;
		}
		
		transform.position = p+v*distance;
		transform.localScale = m_FlyStartSize*size_ratio;
	}
	
	void UpdateRotateAtCenter() {
		
		// 1080 degrees per second, or three full turns each second.
		float speed = 180 * 6;
		float rot_movement = speed*Time.deltaTime;
		transform.Rotate(0,rot_movement,0);
		
		m_RotationTime += Time.deltaTime;

		if(m_SlotsAnimated==false) {
			AnimateSlots();
		}
		
		// The brick shrinks linearly from its start scale: 75% at 0.25 s, and 0 from 1 s on.
		float size_ratio = 1-(m_RotationTime/c_TotalRotationTime);
		if(size_ratio<0) size_ratio = 0;
		
		transform.localScale = m_StartScale*size_ratio;
		
		// The check is > rather than >=, so the brick finishes on the first frame past one second.
		if(m_RotationTime>c_TotalRotationTime) {
			FinishAnim();
		}
	}
	
	void AnimateSlots() {
		
		m_SlotsAnimated = true;
		
		BricksBoard board = TDLevelManager.m_Singleton.Board;
		int board_width = board.Width;
		int board_height = board.Height;
		// The 0.9 s slide is shorter than the 1 s spin, so it is timed to end before FinishAnim
		// writes the layout.
		float time = 0.9f;
		
		// The four loops move each slot up the x=0 column, down the last column, toward x=0 along
		// row 0 and away from it along the top row. Together they rotate the ring by one place,
		// matching GetBoardConfigAfter.
		for(int x=1;x<board_height;x++) {
			board.GetSlot(0,x-1).ChangeSlotPlaceWithAnim(board.GetSlotPosition(0,x),time);
		}
		
		for(int x=board_height-2;x>=0;x--) {
			board.GetSlot(board_width-1,x+1).ChangeSlotPlaceWithAnim(board.GetSlotPosition(board_width-1,x),time);
		}
		
		for(int x=board_width-2;x>=0;x--) {
			board.GetSlot(x+1,0).ChangeSlotPlaceWithAnim(board.GetSlotPosition(x,0),time);
		}
		
		for(int x=1;x<board_width;x++) {
			board.GetSlot(x-1,board_height-1).ChangeSlotPlaceWithAnim(board.GetSlotPosition(x,board_height-1),time);
		}
		
	}
	
	void FinishAnim() {
		
		BricksBoardSlot[,] config = TDLevelManager.m_Singleton.Board.GetCurrSlotsConfigCopy();
		BricksBoardSlot[,] after = GetBoardConfigAfter(config);
		TDLevelManager.m_Singleton.Board.SetCurrSlotsConfigCopy(after, false);
		
		TDLevelManager.m_Singleton.Board.OnBrickReachedSlot(-1,-1,this);
		
		DestroyPrematurely();
	}
	
	static public BricksBoardSlot[,] GetBoardConfigAfter(BricksBoardSlot[,] config_before) {

		int width = config_before.GetLength(0);
		int height = config_before.GetLength(1);
		
		BricksBoardSlot[,] config_after = new BricksBoardSlot[width,height];
		for(int x=0;x<width;x++) {
			for(int z=0;z<height;z++) {
				config_after[x,z] = config_before[x,z];
			}
		}
		
		// Each corner is written by exactly one loop. On 3x3, after[0,1]=before[0,0],
		// after[2,2]=before[1,2] and after[0,0]=before[1,0], while the centre keeps its slot.
		for(int x=1;x<height;x++) {
			config_after[0,x] = config_before[0,x-1];
		}
		
		for(int x=height-2;x>=0;x--) {
			config_after[width-1,x] = config_before[width-1,x+1];
		}
		
		for(int x=width-2;x>=0;x--) {
			config_after[x,0] = config_before[x+1,0];
		}
		
		for(int x=1;x<width;x++) {
			config_after[x,height-1] = config_before[x-1,height-1];
		}
		
		return config_after;
	}
	
	static public bool DoesShootingMakesSense() {
		
		BricksBoard board = TDLevelManager.m_Singleton.Board;
		int width = board.Width;
		int height = board.Height;
		
		// Reads the same border cells the rotation rewrites; any UNDEFINED or WIZZARD requirement
		// on the ring gives true, and needs only in the interior give false.
		for(int x=1;x<height;x++) {
			BricksBrick.EBrickTypes brick = board.GetSlot(0,x).RequiredBrick;
			if(brick==BricksBrick.EBrickTypes.UNDEFINED || brick==BricksBrick.EBrickTypes.WIZZARD)
				return true;
		}
		
		for(int x=height-2;x>=0;x--) {
			BricksBrick.EBrickTypes brick = board.GetSlot(width-1,x).RequiredBrick;
			if(brick==BricksBrick.EBrickTypes.UNDEFINED || brick==BricksBrick.EBrickTypes.WIZZARD)
				return true;
		}
		
		for(int x=width-2;x>=0;x--) {
			BricksBrick.EBrickTypes brick = board.GetSlot(x,0).RequiredBrick;
			if(brick==BricksBrick.EBrickTypes.UNDEFINED || brick==BricksBrick.EBrickTypes.WIZZARD)
				return true;
		}
		
		for(int x=1;x<width;x++) {
			BricksBrick.EBrickTypes brick = board.GetSlot(x,height-1).RequiredBrick;
			if(brick==BricksBrick.EBrickTypes.UNDEFINED || brick==BricksBrick.EBrickTypes.WIZZARD)
				return true;
		}
		
		
		return false;
	}
	
	
	public override bool CanBeShootToSlot(int x, int z) {
		return true;
	}

}
