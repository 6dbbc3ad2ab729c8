/*
 * A clickable star that grows in, stays for m_StayTime and then fades out, driven by
 * HeroMinigameStarsManager calling UpdateStar each frame. A true return tells the manager the star
 * is gone and its cell is free. A click routes to the creature manager, which flags the star
 * through OnFurryStartFlyingTowards. From then on the star ignores clicks, stops fading and is not
 * cleared by bought time. When the creature reaches it, OnEatenByFurry plays the effect and
 * reports the catch, and the star waits for the effect to finish.
 */
using UnityEngine;

public class HeroMinigameStar : IClickableObject {
	public int m_ManaValue = 1;
	
	private enum EState {
		BringIn,
		Stay,
		BringOut,
		Collected,
	}
	private EState m_State = EState.BringIn;
	
	private const float c_BringInTime = 0.3f;
	private const float c_BringOutTime = 0.3f;
	
	private bool m_FurryFlyingTowards = false;
	
	public float m_StayTime = 1;
	
	private Vector3 m_StartSize = Vector3.zero;
	
	public ParticleSystem m_DestroyFx;
	public PackedSprite m_Sprite;
	public Material m_SpriteVtxColorMat;
	
	private Point2 m_StarPlace;
	
	private float m_CurrStateTime;
	
	private bool m_Started = false;
	
	public Point2 StarPlace {
		get { return m_StarPlace; }
	}
	
	/// <summary>
	/// Guarded by m_Started because Initialize may run Start first, right after instantiation; the
	/// prefab scale is stored and then zeroed for the grow-in.
	/// </summary>
	public override void Start() {
		if (m_Started) {
			return;
		}
		m_Started = true;
		base.Start ();
		m_ReactOnlyToClicks = true;
		if (m_SpriteVtxColorMat != null) {
			m_Sprite.renderer.material = m_SpriteVtxColorMat;
		}
		m_StartSize = m_Sprite.transform.localScale;
		m_Sprite.transform.localScale = Vector3.zero;
	}
	
	public override bool HandleObjectClicked (TDClickManager.CTouch touch_info)	{
		if (m_FurryFlyingTowards) {
			return false;
		}
		HeroMinigameFurryManager.m_Singleton.OnStarClicked(this);
		return true;
	}
	
	public void OnFurryStartFlyingTowards () {
		m_FurryFlyingTowards = true;
	}
	
	public void OnEatenByFurry () {
		m_DestroyFx.Play();
		m_Sprite.renderer.enabled = false;
		m_State = EState.Collected;
		
		HeroMinigameStarsManager.m_Singleton.OnStarCought(this);
	}
	
	public void Initialize (Point2 place) {
		if (!m_Started) {
			Start();
		}
		m_StarPlace = place;
	}
	
	public bool UpdateStar () {
		m_CurrStateTime += Time.deltaTime;
		
		if (m_State == EState.Collected) {
			return UpdateCollected();
		}  
		else if (m_State == EState.BringIn) {
			return UpdateBringIn();
		}
		else if (m_State == EState.Stay) {
			return UpdateStay();
		}
		else if (m_State == EState.BringOut) {
			return UpdateBringOut();
		}
		else if (m_State == EState.Collected) {
			return UpdateCollected();
		}
		
		return false;
	}
	
	public bool OnExtraTimeBought () {
		if (m_FurryFlyingTowards)
			return false;
		
		Destroy(gameObject);
		return true;
	}
	
	private bool UpdateBringIn () {
		// Scale grows linearly over 0.3 s, e.g. 0.15 s in gives half size.
		float alpha = m_CurrStateTime / c_BringInTime;
		if (alpha > 1) {
			m_State = EState.Stay;
			m_CurrStateTime = 0;
			alpha = 1;
		}
		m_Sprite.transform.localScale = m_StartSize * alpha;
		
		return false;
	}
	
	private bool UpdateStay () {
		if (m_CurrStateTime > m_StayTime) {
			m_CurrStateTime = 0;
			m_State = EState.BringOut;
		}
		return false;
	}
	
	private bool UpdateBringOut () {
		if (m_FurryFlyingTowards) {
			return false;
		}
		
		// The fade runs from 1 to 0 over 0.3 s; once it drops below 0 the manager's combo is reset
		// and the star is destroyed.
		float alpha = 1 - m_CurrStateTime / c_BringOutTime;
		if (alpha < 0) {
			m_State = EState.Stay;
			m_CurrStateTime = 0;
			alpha = 0;
			
			HeroMinigameStarsManager.m_Singleton.OnStarVanished();
			Destroy(gameObject);
			return true;
		}
		
		HUDButtonsManager.SetAlpha(m_Sprite, alpha);
		
		return false;
	}
	
	private bool UpdateCollected () {
		if (!m_DestroyFx.isPlaying) {
			Destroy(gameObject);
			return true;
		}
		return false;
	}
}
