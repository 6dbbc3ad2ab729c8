/*
 * Drives the deformable web board: it copies the board mesh, wraps each vertex in an object moved
 * by temporary gravity fields, and writes the positions back to the mesh each frame. A state
 * machine runs the new-puzzle sequence (wait, scale up, shake until the fields expire) into the
 * game state, where touches and bricks reaching slots add fresh shakes and drops, and a finished
 * sequence that fades the web sprite to idle. Other systems are told when each sequence ends, and
 * registered pins follow the same fields.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class BricksBoardVis : IClickableObject
{
	public Transform m_CannonBottomLineCenter;
	public Transform m_CannonTopLineCenter;
	public Transform m_CannonLeftLineCenter;
	public Transform m_CannonRightLineCenter;
	public float m_CannonBottomLine_HullExpand;
	public float m_CannonTopLine_HullExpand;
	public float m_CannonLeftLine_HullExpand;
	public float m_CannonRightLine_HullExpand;
	public Transform m_CannonUniversalLineCenter;
	public MeshFilter m_BoardMesh;
	private List<BricksBoardVis_gravity> m_WorkingGravityFields = new List<BricksBoardVis_gravity>(10);
	private BricksBoardVis_vertex[] m_Vertices;
	private List<BricksBoardVis_vertex_pin> m_Pins = new List<BricksBoardVis_vertex_pin>(20);
	private Vector3[] m_VtxPositions;
	private Mesh m_Mesh;
	private BoardVisDropsManager m_DropManager;
	public VertexMatColorableSprite m_WebMeshSprite;
	/// <summary>
	/// The default value is game, so the board reacts to touches before any new-puzzle animation is
	/// started.
	/// </summary>
	private BricksBoardVis.EState m_State;
	public AudioClip m_ShowSound;
	private bool m_SoundPlayed;
	private bool m_Started;
	public EZScreenPlacement m_SpecialSlotsPlacement;
	public Material m_FastMatForGameState;
	private float m_AnimDelay = 0.5f;
	private float m_NewAnimResizeMultipl = 1f;
	public Vector3[] Vertices
	{
		get
		{
			return this.m_VtxPositions;
		}
	}
	public override void Start()
	{
		if (this.m_Started)
		{
			return;
		}
		this.m_Started = true;
		base.Start();
		// Works on its own copy of the mesh so vertex deformation does not change the shared
		// asset.
		this.m_BoardMesh.mesh = (Mesh)UnityEngine.Object.Instantiate(this.m_BoardMesh.mesh);
		this.m_Mesh = this.m_BoardMesh.mesh;
		this.m_Mesh.MarkDynamic();
		// The vertex objects write into this array by index, and UpdateGravityFields then assigns
		// it back to the mesh.
		this.m_VtxPositions = this.m_Mesh.vertices;
		this.m_Vertices = new BricksBoardVis_vertex[this.m_VtxPositions.Length];
		for (int i = 0; i < this.m_Vertices.Length; i++)
		{
			this.m_Vertices[i] = new BricksBoardVis_vertex(i, this, this.m_VtxPositions);
		}
		this.m_ReactOnlyToClicks = true;
		if (this.m_SpecialSlotsPlacement != null)
		{
			this.m_SpecialSlotsPlacement.Start();
		}
		this.m_DropManager = (BoardVisDropsManager)base.GetComponent(typeof(BoardVisDropsManager));
	}
	public override void OnDestroy()
	{
		base.OnDestroy();
		if (FloorGridManager.m_LevelClosing)
		{
			return;
		}
		TDClickManager.m_Singleton.SetUnprocessedListner(null);
	}
	private void Update()
	{
		if (this.m_State == BricksBoardVis.EState.game)
		{
			this.UpdateGameState();
		}
		else if (this.m_State == BricksBoardVis.EState.finish_anim)
		{
			this.UpdateFinishAnim();
		}
		else if (this.m_State == BricksBoardVis.EState.new_puzzle_ani_resize)
		{
			this.UpdateNewPuzzleResizeState();
		}
		else if (this.m_State == BricksBoardVis.EState.new_puzzle_anim_shake)
		{
			this.UpdateNewPuzzleShakeState();
		}
	}
	private void UpdateNewPuzzleResizeState()
	{
		// For the first 0.5 s after StartNewPuzzleAnim only the delay counts down.
		this.m_AnimDelay -= Time.deltaTime;
		if (this.m_AnimDelay > 0f)
		{
			return;
		}
		// With a multiplier of 1 the scale grows by 2 per second, so 0 to 1 takes 0.5 s; the show
		// sound plays once when it passes half size.
		float resize_speed = 2f * this.m_NewAnimResizeMultipl;
		float size = base.transform.localScale.x + resize_speed * Time.deltaTime;
		if (!this.m_SoundPlayed && size > 0.5f)
		{
			this.m_SoundPlayed = true;
			if (this.m_ShowSound != null)
			{
				GameSoundManager.GetPointer().PlaySound2DOnce(this.m_ShowSound, 1, true, false);
			}
		}
		if (size > 1f)
		{
			size = 1f;
			this.m_State = BricksBoardVis.EState.new_puzzle_anim_shake;
			if (this.m_FastMatForGameState != null)
			{
				this.m_WebMeshSprite.SetMaterial(this.m_FastMatForGameState);
			}
			base.transform.localScale = new Vector3(size, size, size);
			if (TDLevelManager.m_Singleton.Board != null)
			{
				TDLevelManager.m_Singleton.Board.OnNewPuzzleAnimResizeEneded();
			}
			this.AddShowShake();
			return;
		}
		base.transform.localScale = new Vector3(size, size, size);
	}
	private void UpdateNewPuzzleShakeState()
	{
		this.UpdateGravityFields();
		// The shake state lasts until every field has expired, about 1 s for the show shake,
		// unless new fields are added meanwhile.
		if (this.m_WorkingGravityFields.Count == 0)
		{
			this.m_State = BricksBoardVis.EState.game;
			BricksGameModeManager.m_Singleton.GameMode.OnNewPuzzleAnimFinished();
			if (BricksGameModeManager.m_Singleton.Tutorial != null)
			{
				BricksGameModeManager.m_Singleton.Tutorial.OnNewPuzzleAnimFinished();
			}
			if (TDLevelManager.m_Singleton.SolutionShower != null)
			{
				TDLevelManager.m_Singleton.SolutionShower.OnNewPuzzleAnimFinished();
			}
		}
	}
	private void UpdateFinishAnim()
	{
		if (this.m_WebMeshSprite == null)
		{
			return;
		}
		float fade_speed = 1f;
		Color color = this.m_WebMeshSprite.GetColor();
		// Alpha falls one unit per second, so a full fade takes one second; the game mode is told
		// in the frame that reaches zero.
		color.a -= fade_speed * Time.deltaTime;
		if (color.a < 0f)
		{
			this.m_State = BricksBoardVis.EState.idle;
			color.a = 0f;
		}
		this.m_WebMeshSprite.SetColor(color);
		if (this.m_State == BricksBoardVis.EState.idle)
		{
			BricksGameModeManager.m_Singleton.GameMode.OnFinishedPuzzleAnimEnded();
		}
	}
	private void UpdateGameState()
	{
		this.UpdateGravityFields();
	}
	private void UpdateGravityFields()
	{
		// Expired fields are removed in place and the index is stepped back so the following field
		// is not skipped.
		for (int i = 0; i < this.m_WorkingGravityFields.Count; i++)
		{
			if (this.m_WorkingGravityFields[i].Update())
			{
				this.m_WorkingGravityFields.RemoveAt(i);
				i--;
			}
		}
		// Each vertex is rebuilt from its rest position plus every live field, so offsets never
		// accumulate between frames.
		for (int j = 0; j < this.m_Vertices.Length; j++)
		{
			this.m_Vertices[j].UpdatePosition(this.m_WorkingGravityFields);
		}
		for (int k = 0; k < this.m_Pins.Count; k++)
		{
			this.m_Pins[k].UpdatePosition(this.m_WorkingGravityFields);
		}
		this.m_Mesh.vertices = this.m_VtxPositions;
	}
	private void AddShowShake()
	{
		BricksBoardVis_gravity gravity = new BricksBoardVis_gravity(Vector3.zero);
		gravity.SetShowShakeParams();
		this.m_WorkingGravityFields.Add(gravity);
	}
	public void OnBoardTouched(Vector2 screen_touch_pos)
	{
		if (this.m_State != BricksBoardVis.EState.game)
		{
			return;
		}
		Camera cam = GameCameraLogic.m_Singleton.GetCamera();
		Ray ray = cam.ScreenPointToRay(new Vector3(screen_touch_pos.x, screen_touch_pos.y, 0f));
		// The ray's origin with its height set to zero is used as the web point for the shake.
		Vector3 origin = ray.origin;
		origin.y = 0f;
		this.CreateTouchShakeOnPos(origin);
	}
	public void OnBrickRechedSlot(Vector3 position)
	{
		this.CreateTouchShakeOnPos(position);
	}
	private void CreateTouchShakeOnPos(Vector3 web_touch_pos)
	{
		this.m_WorkingGravityFields.Add(new BricksBoardVis_gravity(web_touch_pos));
		if (this.m_DropManager != null)
		{
			this.m_DropManager.OnVisShaken(web_touch_pos);
		}
	}
	public override bool HandleObjectClicked(TDClickManager.CTouch touch_info)
	{
		if (TDLevelManager.m_Singleton.CannonManager != null)
		{
			// Any click on the board fires universal cannon 0 when a cannon manager exists; the
			// click is reported as handled either way.
			TDLevelManager.m_Singleton.CannonManager.GetCannon(CannonBase.EShootOrientation.UNIVERSAL, 0).ShotUniversalBrickToBoard();
		}
		return true;
	}
	public void AddPin(BricksBoardVis_vertex_pin pin)
	{
		this.m_Pins.Add(pin);
	}
	public void RemovePin(BricksBoardVis_vertex_pin pin)
	{
		this.m_Pins.Remove(pin);
	}
	public void StartFinishedPuzzleAnim()
	{
		if (this.m_DropManager != null)
		{
			this.m_DropManager.StopDropping();
		}
		this.m_State = BricksBoardVis.EState.finish_anim;
		if (this.m_FastMatForGameState != null)
		{
			this.m_WebMeshSprite.SetOriginalMaterial();
		}
		TDLevelManager.m_Singleton.CannonManager.StartPuzzleFinishedAnim();
	}
	public float GetBoardAlpha()
	{
		if (this.m_WebMeshSprite != null)
		{
			return this.m_WebMeshSprite.GetColor().a;
		}
		return 1f;
	}
	public bool IsAnimating()
	{
		// Only game and the closing shake count as not animating; idle counts as animating too.
		return this.m_State != BricksBoardVis.EState.game && this.m_State != BricksBoardVis.EState.new_puzzle_anim_shake;
	}
	public void StartNewPuzzleAnim(float resize_speed_mul)
	{
		// The multiplier is stored and stays in effect for later calls to the parameterless
		// overload.
		this.m_NewAnimResizeMultipl = resize_speed_mul;
		this.StartNewPuzzleAnim();
	}
	public void StartNewPuzzleAnim()
	{
		this.m_State = BricksBoardVis.EState.new_puzzle_ani_resize;
		// Scale zero is the starting point that UpdateNewPuzzleResizeState grows from.
		base.transform.localScale = Vector3.zero;
		if (TDLevelManager.m_Singleton.CannonManager != null)
		{
			TDLevelManager.m_Singleton.CannonManager.StartNewPuzzleAnim();
		}
	}
	private enum EState
	{
		game,
		finish_anim,
		new_puzzle_ani_resize,
		new_puzzle_anim_shake,
		idle
	}
}
