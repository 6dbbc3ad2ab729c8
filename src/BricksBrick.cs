/*
 * Implements a board brick that sits in a cannon, flies to a board slot when shot, then follows
 * its board pin until the puzzle ends and it arcs off the board. OnAddedToCannon has to run before
 * any shot, because it creates the pin and stores the cannon that the flight, undo and destroy
 * code rely on. ShootTo records the target slot, registers an undo action and starts the move
 * animation. OnMoveAnimStarted then builds the flight's scale curve and switches to FLYING_TO_POS.
 * From there, Update drives either the flight or the jump-out each frame. Update also runs a
 * separate countdown that reveals the "can be shot" marker.
 */
using UnityEngine;
using System.Collections.Generic;

public class BricksBrick : MonoBehaviour , BricksBoardVis_vertex_pin_listner {

	/// <summary>
	/// Colours are single bits, and ANY (7) is their union. NINJA is UNDEFINED's bit plus all three
	/// colours, which gives 15. CanBeShootToSlot matches ordinary bricks with a bitwise AND. A RED
	/// brick (1) therefore fits a slot requiring ANY (1 &amp; 7 = 1) but not one requiring GREEN (1
	/// &amp; 2 = 0). No brick fits a slot requiring NONE this way.
	/// </summary>
	public enum EBrickTypes
	{
		RED			= 1, 
		GREEN		= 2,
		BLUE		= 4,
		ANY			= 7, //Red+Green+Blue
		UNDEFINED	= 1<<3,
		NONE		= 0,
		WIZZARD		= 1<<4,
		NINJA		= 1<<3 | 7,
		WIZZARD_NONE= 1<<5,
		FLIPPER		= 1<<6,
		ROUNDER		= 1<<7,
		CRAZY_NEW   = 1<<8
	}

	enum EState
	{
		BEFORE_SHOOT,
		FLYING_TO_POS,
		ON_POS,
		JUMPING_OUT_OF_BOARD,
		JUMPED_OUT
	}

	EState m_State = EState.BEFORE_SHOOT;

	public EBrickTypes m_Type = EBrickTypes.RED;

	protected BrickAnimManager m_AnimManager;
	BricksBoardVis_vertex_pin m_Pin;
	PingPongResizer m_WrongColorResizer;
	protected CannonBase m_Cannon;

	

	protected float m_FlyStartDis = 1.0f;
	protected Vector3 m_FlyStartSize = Vector3.one;
	protected ScalarInterpolator m_FlySizeInterpolator = new ScalarInterpolator();
	Vector3 m_JumpOutOfBoardCurrSpeed = Vector3.one;

	Point2 m_FlyDest = new Point2();
	public bool m_JumpAnimInNormalScale = false;

	List<PackedSprite> m_Sprites = new List<PackedSprite>(1);
	List<AlphaFadeSprite> m_AlphaSprites = new List<AlphaFadeSprite>(1);

	public float m_FlyToPosSpeed = 10f;

	public bool m_IsShotFromUniversalCannon = false;

	//How much time needs to pass till we show it as available
	float m_TimeTillShowAvailable = 3.0f; 
	public SelfDestroyer m_DestroyEffectPrefab;
	public AudioClip m_DestroySound;
	public PackedSprite m_CanBeShootVis;

	bool m_ShowAvailableInTime = false;

	/// <summary>
	/// The inspector speed is multiplied by the cannon manager's multiplier when a manager exists.
	/// For example, 10 with a multiplier of 1.5 gives 15 units per second.
	/// </summary>
	protected float FlyToPosSpeed
	{
		get
		{
			if(TDLevelManager.m_Singleton.CannonManager != null)
			{return TDLevelManager.m_Singleton.CannonManager.GetBricksSpeedMul() * m_FlyToPosSpeed;}
			return m_FlyToPosSpeed;
		}
	}

	// Use this for initialization
	void Awake () 
	{
		m_AnimManager = GetComponent(typeof(BrickAnimManager)) as BrickAnimManager;

		Component[] sprites = GetComponentsInChildren(typeof(PackedSprite));
			
		for(int i = 0; i < sprites.Length; ++i)
		{
			PackedSprite spr = sprites[i] as PackedSprite;
			// The availability marker is kept out of m_Sprites, so the alpha fading during the
			// jump-out never shows it.
			if(m_CanBeShootVis != spr)
			{
				m_Sprites.Add(spr);
            }
        }
			

		Component[] alpha_sprites = GetComponentsInChildren(typeof(AlphaFadeSprite));
		for(int i = 0; i < alpha_sprites.Length; ++i)
		{
			m_AlphaSprites.Add(alpha_sprites[i] as AlphaFadeSprite);
		}

		m_WrongColorResizer = GetComponentInChildren(typeof(PingPongResizer)) as PingPongResizer;
		
		

	}

	/// <summary>
	/// Must be called before ShootTo or flying, since m_Pin is dereferenced there.
	/// </summary>
	public void OnAddedToCannon(CannonBase.EShootOrientation orient, CannonBase cannon)
	{
		m_AnimManager.Initialize(orient, this);
		m_Pin = new BricksBoardVis_vertex_pin(this);
		m_Pin.SetNewInitialPosiotion(transform.position);
		TDLevelManager.m_Singleton.Board.Visualization.AddPin(m_Pin);
		
		// While a universal-cannon brick waits in the cannon, its pin is disabled so board motion
		// does not drag it. The pin is re-enabled once the brick lands in a slot.
		if(m_IsShotFromUniversalCannon)
		{
			m_Pin.SetEnabled(false);
		}

		m_Cannon = cannon;
		
	}

	public virtual void ShootToLine(CannonBase.EShootOrientation orientation, int line_idx)
	{
		Debug.LogError("Not implemented");
	}
	
	public virtual void ShootTo(int x,int z)
	{
		m_FlyDest.x = x;
		m_FlyDest.z = z;

		TDLevelManager.m_Singleton.Board.OnBrickMovementStart();

		m_AnimManager.StartMovingAnimWithCallback();

		// The slot is looked up before flying so the undo action can refer to it.
		BricksBoardSlot slot = TDLevelManager.m_Singleton.Board.GetSlot(x,z);

		//Add undo action
		BricksUndoActionNormal undo =  new BricksUndoActionNormal(this.m_Cannon, this, slot);
		BricksUndoManager.m_Singleton.AddUndoAction(undo);
	}

	public void OnMoveAnimStarted()
	{
		SetNormalVis();

		m_State = EState.FLYING_TO_POS;
		m_FlyStartSize = transform.localScale;

		
		Vector3 playDestPos = TDLevelManager.m_Singleton.Board.GetSlotPosition(m_FlyDest.x, m_FlyDest.z);
		// The destination is flattened to the brick's height, so the distance and the whole flight
		// are horizontal.
		playDestPos.y = transform.position.y;
		m_FlyStartDis = (playDestPos - transform.position).magnitude;

		// In normal-scale mode the curve's values are absolute scales. Otherwise they multiply
		// m_FlyStartSize.
		if(m_JumpAnimInNormalScale)
		{
			m_FlySizeInterpolator.AddPoint(transform.localScale.x, 0);
		}
		else
		{
			m_FlySizeInterpolator.AddPoint(1, 0);
		}
		
		// The scale peaks halfway at 1.2 plus one fifth of the distance. A 5-unit flight, for
		// example, swells to 2.2 and then settles to 1 on arrival.
		m_FlySizeInterpolator.AddPoint(1.2f + m_FlyStartDis / 5.0f , 0.5f);
		m_FlySizeInterpolator.AddPoint(1, 1);

		if(TDLevelManager.m_Singleton.CannonManager != null)
		{
			TDLevelManager.m_Singleton.CannonManager.UpdateShootableCanonsHelperVis(false);
		}
		
		
	}

	public void StartPuzzleFinishedAnim()
	{
		// The brick is launched towards +z at 5–8 units per second and pushed sideways away from
		// the board centre. UpdateJumpOutOfBoard then pulls z back at -20 units per second² until
		// the brick falls below z = -6.
		float z_speed = Random.Range(5f, 8f);
		float x_dir = 1;
		if(transform.position.x < 0)
		{
			x_dir = -1;

		}


		float x_speed =  Random.Range(1f, 7f);

		m_JumpOutOfBoardCurrSpeed = new Vector3(x_speed * x_dir, 0, z_speed);
		m_State = EState.JUMPING_OUT_OF_BOARD;

	}

	public virtual void Update()
	{
		// This countdown fires SetAvailableVis only once, on the frame it drops below zero. After
		// that the "> 0" test stops it.
		if(m_ShowAvailableInTime && m_TimeTillShowAvailable > 0)
		{
			m_TimeTillShowAvailable -= Time.deltaTime;
			if(m_TimeTillShowAvailable<0)
			{
				SetAvailableVis();
			}
		}
		

		if(m_State == EState.FLYING_TO_POS)
		{
			UpdateFlyingToPos();
		}
		else if(m_State == EState.JUMPING_OUT_OF_BOARD)
		{
			UpdateJumpOutOfBoard();
		}
			
	}

	void UpdateJumpOutOfBoard()
	{
		float acc = -20;
		m_JumpOutOfBoardCurrSpeed.z += acc * Time.deltaTime;

		Vector3 movement = m_JumpOutOfBoardCurrSpeed * Time.deltaTime;

		transform.position = transform.position + movement;

		SyncSpriteAlphaWithBoardAlpha();
		

		if(IsOutOfBoard())
		{
			m_State = EState.JUMPED_OUT;
			
		}
	}

	bool IsOutOfBoard()
	{
		return transform.position.z < - 6;
	}

	bool IsUniversalCannnonFurry()
	{
		if(m_Type == EBrickTypes.NINJA ||
           m_Type == EBrickTypes.WIZZARD_NONE ||
           m_Type == EBrickTypes.WIZZARD ||
           m_Type == EBrickTypes.ROUNDER)
		{return true;}
		return false;
	}

	protected virtual void UpdateFlyingToPos()
	{
		Vector3 playDestPos = TDLevelManager.m_Singleton.Board.GetSlotPosition(m_FlyDest.x, m_FlyDest.z);
		playDestPos.y = transform.position.y;

		Vector3 dif = playDestPos - transform.position;
		float dis = dif.magnitude;
		dif.Normalize();
		float movement_dis = Time.deltaTime * FlyToPosSpeed;

		bool reached_pos = false;
		// The step is clamped to the remaining distance so the brick cannot overshoot. Reaching
		// the slot is detected on the same frame.
		if(movement_dis > dis)
		{
			movement_dis = dis;
			reached_pos = true;
		}

		transform.Translate(movement_dis * dif, Space.World);
		dis -= movement_dis;

		// Flight progress runs from 0 to 1. A 4-unit flight with 1 unit left, for example, samples
		// the curve at 0.75.
		float size_mul = m_FlySizeInterpolator.GetPoint(1.0f - (dis / m_FlyStartDis));

		if(m_JumpAnimInNormalScale)
		{
			transform.localScale = new Vector3(size_mul, size_mul, size_mul);
		}
		else
		{
			transform.localScale = m_FlyStartSize * size_mul;
		}
		

		if(reached_pos == true)
		{
			m_State = EState.ON_POS;
			TDLevelManager.m_Singleton.Board.OnBrickReachedSlot(m_FlyDest.x, m_FlyDest.z, this);

			m_AnimManager.OnBrickMoveEnded();

			// The position is snapped exactly onto the slot, and the pin's rest position is then
			// reset to it.
			transform.position = TDLevelManager.m_Singleton.Board.GetSlotPosition(m_FlyDest.x, m_FlyDest.z);

			m_Pin.SetEnabled(true);
			m_Pin.SetNewInitialPosiotion(transform.position);

			// The wrong-colour pulse's base size is captured only after the final landing scale is
			// applied.
			m_WrongColorResizer.SaveCurrentSize();

			//Wizzard and Wizzard None destroys itself after bouncing EFFECT
			if(m_Type == EBrickTypes.WIZZARD || m_Type == EBrickTypes.WIZZARD_NONE)
			{
				DestroyPrematurely();
			}

		}
	}

	/// <summary>
	/// Removes the pin and the object without the effect prefab or sound that DestroyPrematurely
	/// plays.
	/// </summary>
	public void DestroyPrematurelyNoEffects()
	{
		TDLevelManager.m_Singleton.Board.Visualization.RemovePin(m_Pin);
		Object.Destroy(gameObject);
	}

	protected void DestroyPrematurely()
	{
		TDLevelManager.m_Singleton.Board.Visualization.RemovePin(m_Pin);
		
		//Instantiate effect
		if(m_DestroyEffectPrefab != null)
		{
			Instantiate(m_DestroyEffectPrefab, transform.position, Quaternion.identity);

		}
		
		if(m_DestroySound != null)
		{
			GameSoundManager.GetPointer().PlaySound2DOnce(m_DestroySound, 100, true, false);
		}

		Object.Destroy(gameObject);
	}

	void SyncSpriteAlphaWithBoardAlpha()
	{
		float board_alpha = TDLevelManager.m_Singleton.Board.Visualization.GetBoardAlpha();
			
		SetSpriteAlpha(board_alpha);
	}

	void SetSpriteAlpha(float alpha)
	{
		for(int i = 0; i < m_Sprites.Count; ++i)
		{
			PackedSprite spr = m_Sprites[i];
			Color c = spr.Color;
			c.a = alpha;
			spr.Color = c;
		}
	}

	/// <summary>
	/// Occupied slots always reject the brick. WIZZARD bricks need a slot requiring neither ANY nor
	/// NONE. WIZZARD_NONE bricks accept any free slot except a NONE one. Every other type needs a
	/// bit in common with the slot's requirement.
	/// </summary>
	public virtual bool CanBeShootToSlot(int x,int z)
	{
        BricksBoardSlot slot = TDLevelManager.m_Singleton.Board.GetSlot(x, z);
        if (!slot.IsFree())
        {
            return false;
        }

		//Wizzard should only fit on cross
		if(m_Type == EBrickTypes.WIZZARD)
		{

			//Or its a cross
			if(slot.RequiredBrick == EBrickTypes.ANY)
			{
				return false;
			}

			//cant be double
			if(slot.RequiredBrick == EBrickTypes.NONE)
			{
				return false;
			}

			return true;
		}
		else if(m_Type == EBrickTypes.WIZZARD_NONE)
		{
			//cant be double
			if(slot.RequiredBrick == EBrickTypes.NONE)
			{
				return false;
			}

			return true;
		}

        if ((slot.RequiredBrick & m_Type) == 0)
        {
            return false;
        }

		return true;

	}

	public virtual void OnPinPosChanged(Vector3 new_pos)
	{
		// Pin movement is ignored while flying or jumping out, so it cannot fight those
		// animations.
		if(m_State == EState.BEFORE_SHOOT || m_State == EState.ON_POS)
		{
			transform.position = new_pos;
		}
	}

	public void StartNewPuzzleAnim()
	{
		for(int i = 0; i < m_AlphaSprites.Count; ++i)
		{
			m_AlphaSprites[i].FadeInAlpha(false, 1);
		}
	}

	public void ChangePlaceWithoutAnim(Vector3 new_pos)
	{
		m_Pin.SetNewInitialPosiotion(new_pos);
	}

	/// <summary>
	/// The pin is disabled while slots are rearranged, then re-enabled with its new rest position
	/// in OnSlotMovementEnd.
	/// </summary>
	public void OnSlotMovementStart()
	{
		m_Pin.SetEnabled(false);
	}

	public void OnSlotMovementEnd(Vector3 new_pos)
	{
		m_Pin.SetNewInitialPosiotion(new_pos);
		m_Pin.SetEnabled(true);
	}

	public void PlayWrongColorAnim()
	{
		if(m_WrongColorResizer != null)
		{
			m_WrongColorResizer.Enable(1);	
		}
		
	}


	public bool IsBoardChangingBrick()
	{
		if(m_Type == EBrickTypes.ROUNDER || m_Type == EBrickTypes.FLIPPER || m_Type == EBrickTypes.CRAZY_NEW)
		{
			return true;	
		}
		else
		{
			return false;	
		}
	}

	/// <summary>
	/// Lets derived bricks enter FLYING_TO_POS without OnMoveAnimStarted's curve setup, so Update
	/// routes frames to their own UpdateFlyingToPos.
	/// </summary>
	protected void OnFlyToPositionStartedByDerived()
	{
		m_State = EState.FLYING_TO_POS;
	}

	
	void SetNormalVis()
	{
		if(m_CanBeShootVis!=null)
		{
			m_CanBeShootVis.renderer.enabled = false;
		}
		
		m_ShowAvailableInTime = false;

	}

    void SetAvailableVis()
    {
		if(m_CanBeShootVis!=null)
		{
			m_CanBeShootVis.renderer.enabled = true;
		}
	}

	public void SetShootAvailableVis(bool available, bool instant)
	{
		SetNormalVis();
		
		m_ShowAvailableInTime = available;
		
		// The delay grows with board size. A sum of 6, for example, waits 15 seconds.
		if(m_ShowAvailableInTime)
		{
			m_TimeTillShowAvailable = GetAvailableDelay();
		}
		
		// An instant request shortens the wait to half a second. It only takes effect when
		// available is true, because Update also checks m_ShowAvailableInTime.
		if(instant)
		{
			m_TimeTillShowAvailable = 0.5f;
		}
	}
		

	/// <summary>
	/// Sums of 4 or 5 give 10 seconds, 6 gives 15 and 7 gives 20. Any other sum, including smaller
	/// ones, gives 30.
	/// </summary>
	float GetAvailableDelay()
	{
		int sizeSum = TDLevelManager.m_Singleton.Board.GetSizeSum();
		
		if(sizeSum == 4)
		{
			return 10;

		}
		
		
		if(sizeSum == 5)
		{
			return 10;
		}
		
		if(sizeSum == 6)
		{
			return 15;
		}
		
		if(sizeSum == 7)
		{
			return 20;

		}
		
		return 30;
	}


}
