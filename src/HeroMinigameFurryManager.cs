/*
 * Keeps one creature waiting at m_FurryPlace. The first is created on Start, and each star click
 * sends the waiting one to the star and creates a replacement at once.
 */
using UnityEngine;

public class HeroMinigameFurryManager : MonoBehaviour {
	public HeroMinigameFurry m_FurryPrefab;
	
	private HeroMinigameFurry m_CreatedFurry;
	
	public Transform m_FurryPlace;
	
	public static HeroMinigameFurryManager m_Singleton = null;
 	void Awake () {
		m_Singleton = this;
	}
	
	void OnDestroy () {
		m_Singleton = null;
	}
	
	void Start () {
		CreateFurry();
	}
	
	private void CreateFurry() {
		HeroMinigameFurry new_furry = (HeroMinigameFurry)Instantiate(m_FurryPrefab, m_FurryPlace.transform.position, Quaternion.identity);
		m_CreatedFurry = new_furry;
	}
	
	public void OnStarClicked (HeroMinigameStar star) {
		m_CreatedFurry.JumpToStar(star);
		CreateFurry();
	}
	
	private void Update () {
	}
}
