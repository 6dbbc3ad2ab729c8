/*
 * Moves a creature from its spawn point to a clicked star and removes it once it arrives.
 * JumpToStar flags the star and starts flying. Each frame Update then steps the creature toward
 * the star in the XZ plane and scales it by how far along the path it is. On arrival it reports
 * the catch, fades out, and destroys itself when the fade callback fires.
 */
using UnityEngine;

public class HeroMinigameFurry : MonoBehaviour, AlphaFadeSprite_listner {
	private const float c_JumpSpeed = 15;
	
	private enum EState {
		Idle,
		Flying,
		Vanishing,
	}
	private EState m_State = EState.Idle;
	
	private HeroMinigameStar m_TargetStar;
	public BrickAnimManager m_AnimManager;
	public AlphaFadeSprite m_AlphaFadeEffect;
	
	private ScalarInterpolator m_SizeInterpolator = new ScalarInterpolator();
	private Vector3 m_StartSize = Vector3.one;
	
	private void Start () {
		
      	// The scale curve runs over path progress 0 to 1: normal size at both ends and 1.5 times
      	// at the halfway point.
      	m_SizeInterpolator.AddPoint(1.0f, 0.0f);
      	m_SizeInterpolator.AddPoint(1.5f, 0.5f);
		m_SizeInterpolator.AddPoint(1.0f, 1.0f);
		
      	m_StartSize = transform.localScale;
      	
	}

	public void JumpToStar (HeroMinigameStar star) {
		star.OnFurryStartFlyingTowards();
		m_TargetStar = star;
		m_AnimManager.StartMovingAnimWithCallback();
		m_State = EState.Flying;
	}
	
	
	private void Update () {
		if (m_State == EState.Idle) {
			return;
		}
		
		if (m_State == EState.Vanishing) {
			return;
		}
		
		float v = Time.deltaTime * c_JumpSpeed;
		
		Vector3 dir = m_TargetStar.transform.position - transform.position;
		dir.y = 0;
		float left_dist = dir.magnitude;
		Vector3 dir_n = dir.normalized;
		
		float total_dist = (m_TargetStar.transform.position - HeroMinigameFurryManager.m_Singleton.m_FurryPlace.transform.position ).magnitude;
		
		// If this frame's step would overshoot, it is clamped to the remaining distance so the
		// creature lands on the star; the switch to Vanishing stops later frames from moving it.
		if (v > left_dist) {
			v = left_dist;
			//DISABLE STAR
			m_TargetStar.OnEatenByFurry();
			
			m_AlphaFadeEffect.SetListner(this);
			m_AlphaFadeEffect.FadeOutAlpha(true);
			
			m_State = EState.Vanishing;
		}
		
		// Progress is measured against the distance from the spawn point, e.g. a total of 4 with 1
		// left gives 0.75.
		float tim_k = 1 - left_dist / total_dist;
		float size_k = m_SizeInterpolator.GetPoint(tim_k);
		transform.localScale = m_StartSize * size_k;
		
		transform.position += dir_n * v;
		
	}
	
	//implement AlphaFadeSprite_listner
	public void OnFadeFinished (bool fade_in) {
		Destroy(gameObject);
	}
}
