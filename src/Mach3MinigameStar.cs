/*
 * A match-three piece that scales up, slides in -Z to its assigned cell and then rests until it is
 * collected. Its cell is stored both here and in Mach3MinigameStarsManager's board, and
 * Initialize, ChangeStarPlace and OnCollected keep the two in step. When collected it hides its
 * sprite, plays a particle effect, frees its cell, and destroys itself once the effect stops.
 */
using UnityEngine;

public class Mach3MinigameStar : IClickableObject {
	private enum EState {
		Falling_Resize,
		Falling_Fall,
		Stay,
		Collected,
	};
	private EState m_State = EState.Falling_Resize;
	private const float c_FallingResizeTime = 0.1f;
	public ParticleSystem m_DestroyFx;
	public PackedSprite m_Sprite;
	private Vector3 m_StartSize = Vector3.zero;
	private Point2 m_StarPlace;
	private float m_CurrStateTime = 0;
	public BricksBrick.EBrickTypes m_Tpe = BricksBrick.EBrickTypes.UNDEFINED;
	private bool m_Started = false;

	public Point2 StarPlace {
		get { return m_StarPlace; }
	}
	
	/// <summary>
	/// Guarded so that Initialize can run it right after instantiation without Unity's later call
	/// repeating it.
	/// </summary>
	public override void Start() {
		if (m_Started) {
			return;
		}
		m_Started = true;
		base.Start ();
		m_ReactOnlyToClicks = true;
		m_StartSize = m_Sprite.transform.localScale;
		m_Sprite.transform.localScale = Vector3.zero;
	}
	
	/// <summary>
	/// Clicks are ignored while any cell is empty or any piece is still moving.
	/// </summary>
	public override bool HandleObjectClicked(TDClickManager.CTouch touch_info) {
		if (Mach3MinigameStarsManager.m_Singleton.IsBoardBusy()) {
			return false;
		}
		Mach3MinigameStarsManager.m_Singleton.OnStarClicked(this);
		return true;
	}
	
	/// <summary>
	/// Returns false for a piece that is already collected, so the manager's flood fill counts each
	/// piece once.
	/// </summary>
	public bool OnCollected() {
		if (m_State == EState.Collected) {
			return false;
		}
		m_DestroyFx.Play();
		m_Sprite.renderer.enabled = false;
		m_State = EState.Collected;
		
		Mach3MinigameStarsManager.m_Singleton.OnStarDestroyed(this);
		return true;
	}
	
	public void Initialize(Point2 place) {
		if (!m_Started) {
			Start();
		}
		m_StarPlace = place;
		Mach3MinigameStarsManager.m_Singleton.SetStarOnPos(m_StarPlace.x, m_StarPlace.z, this);
	}
	
	public void ChangeStarPlace(Point2 place) {
		// A resting piece given a lower cell starts falling again; the old cell is cleared before
		// the new one is claimed.
		if (m_State == EState.Stay) {
			m_State = EState.Falling_Fall;
			m_CurrStateTime = 0;
		}
		Mach3MinigameStarsManager.m_Singleton.SetStarOnPos(m_StarPlace.x, m_StarPlace.z, null);
		Mach3MinigameStarsManager.m_Singleton.SetStarOnPos(place.x, place.z, this);
		m_StarPlace = place;
	}
	
	private void Update() {
		m_CurrStateTime += Time.deltaTime;
		
		if (m_State == EState.Collected) {
			UpdateCollected();
		} 
		else if (m_State == EState.Falling_Resize) {
			UpdateFlyResize();
		}
		else if (m_State == EState.Falling_Fall) {
			UpdateFlyFall();
		}
		else if (m_State == EState.Stay) {
			UpdateStay();
		}
		else if (m_State == EState.Collected) {
			UpdateCollected();
		}
	}
	
	private void UpdateFlyResize() {
		float t = m_CurrStateTime / c_FallingResizeTime;
		if (t > 1) {
			m_State = EState.Falling_Fall;
			m_CurrStateTime = 0;
			t = 1;
		}
		m_Sprite.transform.localScale = m_StartSize * t;
	}
	
	private void UpdateFlyFall() {
		// Speed grows with time spent falling, by 30 units per second each second, e.g. 15 units
		// per second after 0.5 s.
		float k = m_CurrStateTime * 30;
		float dt = k * Time.deltaTime;
		
		Vector3 board_pos = Mach3MinigameStarsManager.m_Singleton.GetBoardSlotPos(m_StarPlace.x, m_StarPlace.z);
		Vector3 dir = board_pos - transform.position;
		dir.y = 0;
		float left_dist = dir.magnitude;
		
		// Motion is straight down in -Z toward the cell; the step is clamped to the remaining
		// distance so the piece stops on its cell and rests.
		if (left_dist < dt) {
			dt = left_dist;
			
			m_CurrStateTime = 0;
			m_State = EState.Stay;
		}
		transform.Translate(0, 0, -dt, Space.World);
	}
	
	private void UpdateStay() {
	}
	
	private void UpdateCollected() {
		if (!m_DestroyFx.isPlaying) {
			//Destroy gameobject after last particle dies
			Destroy (gameObject);
		}
	}
	
	public bool IsIdle() {
		return m_State == EState.Stay;
	}
	
	public bool IsCollected() {
		return m_State == EState.Collected;
	}
	
	/// <summary>
	/// True while the piece is within 0.9 of a cell, along Z, of the column's current spawn
	/// position.
	/// </summary>
	public bool DoesOccupyCreationPos() {
		float star_z_bottom = transform.position.z;
		float creation_z_bottom = Mach3MinigameStarsManager.m_Singleton.GetBoardSlotFallPos(m_StarPlace.x).z;
		float diff = creation_z_bottom - star_z_bottom;
		if (diff > Mach3MinigameStarsManager.c_PointSize * 0.9f) {
			return false;
		}
		return true;
	}
}
