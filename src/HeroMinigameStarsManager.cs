/*
 * Runs the star-catching round. StartGame sets the grid size, builds the board visual and creates
 * three spawn timers, one per star colour. Update then counts each timer down, spawns stars into
 * random free cells and advances every live star. m_FreePoints tracks free cells: a cell leaves it
 * when a star spawns there and returns when UpdateStar or OnExtraTimeBought reports the star gone.
 * Each catch raises a combo that adds mana and selects a rising sound, and a star that fades out
 * uncaught resets the combo to 1.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class HeroMinigameStarsManager : MonoBehaviour {
	private bool m_GameStarted = false;
	
	private float m_TotalGameTime = 0;
	private float m_CurrGameTime = 0;
	
	/// <summary>
	/// Per-colour spawn state; the delay between spawns shrinks linearly from m_StartSpawnInterval
	/// by up to m_StartSpawnIntervalDec as the round progresses.
	/// </summary>
	private class HeroMinigameStarsManager_spawn_timer {
		public HeroMinigameStar m_StarPrefab;
		public float m_TimeTillNextSpawn;
		public float m_StartSpawnInterval = 1;
		public float m_StartSpawnIntervalDec = 1;
	}
	
	public HeroMinigameStar m_RedStarPrefab;
	public HeroMinigameStar m_BlueStarPrefab;
	public HeroMinigameStar m_GreenStarPrefab;
	
	/// <summary>
	/// After StartGame has run, indices 0, 1 and 2 hold the red, green and blue timers.
	/// </summary>
	private HeroMinigameStarsManager_spawn_timer[] m_SpawnTimers = new HeroMinigameStarsManager_spawn_timer[3];
	
	private const float c_PointSize = 1.4f;
	public Transform[] m_BoardVisualizationsByIdx;
	private List<HeroMinigameStar> m_CreatedStars = new List<HeroMinigameStar>(50);
	private int m_NumPointsX = 4; // x*z
	private int m_NumPointsZ = 4; // x*z
	private HeroMinigameStar[,] m_Stars;
	private List<Point2> m_FreePoints = new List<Point2>(16);

	public CatchFurryManaRewardInfo m_ManaRewardInfoPrefab;
	public int m_ComboVal = 1;
	
	public AudioClip[] m_CollectedSounds;
	
	private int m_EstStarsNum = 0;
	
	private int m_MoneyIdx = 1;
	
	public static HeroMinigameStarsManager m_Singleton = null;
 	void Awake () {
		m_Singleton = this;
	}
	
	void OnDestroy () {
		m_Singleton = null;
	}
	
	private void Start () {
	}
	
	public void StartGame (float total_game_time, float stars_interval_red, float starts_interval_dec_red, float stars_interval_green, float starts_interval_dec_green, float stars_interval_blue, float starts_interval_dec_blue, int board_size_idx, int money_idx) {	
		InitializeBoard(board_size_idx);
		
		m_TotalGameTime = total_game_time;
		
		m_GameStarted = true;
		
		m_MoneyIdx = money_idx;
		
		m_SpawnTimers[0] = new HeroMinigameStarsManager_spawn_timer();
		m_SpawnTimers[0].m_StarPrefab = m_RedStarPrefab;
		m_SpawnTimers[0].m_StartSpawnInterval = stars_interval_red;
		m_SpawnTimers[0].m_StartSpawnIntervalDec = starts_interval_dec_red;
		// The first spawn waits 0.5 s plus a random amount between half the interval and the full
		// interval, e.g. an interval of 2 gives 1.5 to 2.5 s.
		m_SpawnTimers[0].m_TimeTillNextSpawn = 0.5f + UnityEngine.Random.Range(m_SpawnTimers[0].m_StartSpawnInterval * 0.5f, m_SpawnTimers[0].m_StartSpawnInterval);
		
		m_SpawnTimers[1] = new HeroMinigameStarsManager_spawn_timer();
		m_SpawnTimers[1].m_StarPrefab = m_GreenStarPrefab;
		m_SpawnTimers[1].m_StartSpawnInterval = stars_interval_green;
		m_SpawnTimers[1].m_StartSpawnIntervalDec = starts_interval_dec_green;
		m_SpawnTimers[1].m_TimeTillNextSpawn = 0.5f + UnityEngine.Random.Range(m_SpawnTimers[1].m_StartSpawnInterval * 0.5f, m_SpawnTimers[1].m_StartSpawnInterval);
		
		m_SpawnTimers[2] = new HeroMinigameStarsManager_spawn_timer();
		m_SpawnTimers[2].m_StarPrefab = m_BlueStarPrefab;
		m_SpawnTimers[2].m_StartSpawnInterval = stars_interval_blue;
		m_SpawnTimers[2].m_StartSpawnIntervalDec = starts_interval_dec_blue;
		m_SpawnTimers[2].m_TimeTillNextSpawn = 0.5f + UnityEngine.Random.Range(m_SpawnTimers[2].m_StartSpawnInterval * 0.5f, m_SpawnTimers[2].m_StartSpawnInterval);
		
		// Estimates the stars in the round from each colour's average interval, which is the start
		// value minus half the decrease. For example, 60 s with interval 2 and decrease 1 gives 40
		// stars for that colour. OnStarCought uses this estimate to scale the catch sound.
		m_EstStarsNum = (int)(total_game_time / (stars_interval_red - 0.5f * starts_interval_dec_red));
		m_EstStarsNum += (int)(total_game_time / (stars_interval_green - 0.5f * starts_interval_dec_green));
		m_EstStarsNum += (int)(total_game_time / (stars_interval_blue - 0.5f * starts_interval_dec_blue));
	}
	
	private void InitializeBoard (int board_size_idx) {
		// Indices 1 to 3 give 3x3, 4x3 and 4x4 grids; any other value keeps the current size, and
		// the visual is taken at index minus one.
		if (board_size_idx == 1) {
			m_NumPointsX = 3;
			m_NumPointsZ = 3;
		}
		else if (board_size_idx == 2) {
			m_NumPointsX = 4;
			m_NumPointsZ = 3;
		}
		else if (board_size_idx == 3) {
			m_NumPointsX = 4;
			m_NumPointsZ = 4;
		}
		CreateBoardVis(board_size_idx);
		
		m_Stars = new HeroMinigameStar[m_NumPointsX, m_NumPointsZ];
		for (int x = 0; x < m_NumPointsX; x++) {
			for (int z = 0; z < m_NumPointsZ; z++) {
				m_FreePoints.Add(new Point2(x, z));
			}
		}
	}
	
	private void CreateBoardVis (int size_idx) {
		Transform t = (Transform)Instantiate(m_BoardVisualizationsByIdx[size_idx - 1], Vector3.zero, Quaternion.identity);
		BricksBoardVis vis = (BricksBoardVis) t.GetComponentInChildren(typeof(BricksBoardVis));
		vis.Start();
		vis.StartNewPuzzleAnim(2);
	}
	
	private float GetCurrTimeRatio () {
		// Fraction of the round elapsed, capped at 1 so the intervals stop shrinking once the set
		// time has passed.
		float ratio = m_CurrGameTime / m_TotalGameTime;
		if (ratio > 1) {
			ratio = 1;
		}
		return ratio;
	}
	
	private void SpawnStar (HeroMinigameStarsManager_spawn_timer timer) {
		// With no free cell the spawn is skipped; the caller still resets the timer, so that spawn
		// is lost.
		if (m_FreePoints.Count == 0) {
			return;
		}
		int point_idx = UnityEngine.Random.Range(0, m_FreePoints.Count);
		Point2 point_pos = m_FreePoints[point_idx];
		m_FreePoints.RemoveAt(point_idx);
		
		Vector3 create_pos = GetPointPos(point_pos.x, point_pos.z);
		
		HeroMinigameStar star_prefab = timer.m_StarPrefab;
		HeroMinigameStar new_star = (HeroMinigameStar) Instantiate(star_prefab, create_pos, Quaternion.identity);
		new_star.Initialize(point_pos);
		
		m_CreatedStars.Add(new_star);
		
		if (BricksGameModeManager.m_Singleton.Tutorial != null) {
			BricksGameModeManager.m_Singleton.Tutorial.OnHeroStartCreated(create_pos);
		}
	}
	
	private void Update () {
		if (!m_GameStarted) {
			return;
		}
		m_CurrGameTime += Time.deltaTime;
		
		for (int i = 0; i < m_SpawnTimers.Length; i++) {
			m_SpawnTimers[i].m_TimeTillNextSpawn -= Time.deltaTime;
			if (m_SpawnTimers[i].m_TimeTillNextSpawn < 0) {
				SpawnStar(m_SpawnTimers[i]);
				// The next delay shrinks with elapsed time, e.g. interval 2 and decrease 1 halfway
				// through the round give 1.5 s.
				m_SpawnTimers[i].m_TimeTillNextSpawn = m_SpawnTimers[i].m_StartSpawnInterval - GetCurrTimeRatio() * m_SpawnTimers[i].m_StartSpawnIntervalDec;
			}
		}
		
		// Stars that report themselves gone give their cell back and are removed; i is stepped
		// back so the element shifted into slot i is not skipped.
		for (int i = 0; i < m_CreatedStars.Count; i++) {
			if (m_CreatedStars[i].UpdateStar()) {
				m_FreePoints.Add(m_CreatedStars[i].StarPlace);
				m_CreatedStars.RemoveAt(i);
				i--;
			}
		}
	}
	
	/// <summary>
	/// Clears every star the creature is not flying toward and returns their cells.
	/// </summary>
	public void OnTimeBought () {
		for (int i = 0; i < m_CreatedStars.Count; i++) {
			if (m_CreatedStars[i].OnExtraTimeBought()) {
				m_FreePoints.Add(m_CreatedStars[i].StarPlace);
				m_CreatedStars.RemoveAt(i);
				i--;
			}
		}
	}
	
	public Vector3 GetPointPos(int x, int z) {
		// Cells are centred on the origin at height 1, e.g. 4 columns 1.4 apart run from x = -2.1
		// to 2.1.
		float start_x = -c_PointSize * m_NumPointsX * 0.5f + c_PointSize * 0.5f;
		float start_z = -c_PointSize * m_NumPointsZ  * 0.5f + c_PointSize * 0.5f;
		Vector3 pos = new Vector3(start_x + x * c_PointSize, 1, start_z + z * c_PointSize);
		return pos;
	}
	
	public void OnStarCought (HeroMinigameStar star) {
		int mana_val = star.m_ManaValue * m_MoneyIdx;
		
		// Adds one extra mana per 30 combo catches, capped at 3, on top of the star value times
		// m_MoneyIdx.
		int combo_rew = m_ComboVal / 30;
		if (combo_rew > 3) {
			combo_rew = 3;
		}
		
		mana_val += combo_rew;
		
		BricksManaCounter.m_Singleton.AddMana(mana_val);
		
		
		Vector3 info_pos = star.transform.position;
		info_pos.y = 3;
		CatchFurryManaRewardInfo new_reward_info = (CatchFurryManaRewardInfo) Instantiate(m_ManaRewardInfoPrefab, info_pos, Quaternion.identity);
		new_reward_info.Initialize(mana_val, m_ComboVal);
		
		m_ComboVal++;
		// The combo's share of the expected star count picks the sound, clamped to the last clip
		// once the combo passes the estimate.
		float k = (float)m_ComboVal / (float) m_EstStarsNum;
		int sound_idx = (int)Mathf.Lerp(0, m_CollectedSounds.Length - 1, k);
		if (sound_idx > m_CollectedSounds.Length - 1) {
			sound_idx = m_CollectedSounds.Length - 1;
		}
		GameSoundManager.GetPointer().PlaySound2DOnce(m_CollectedSounds[sound_idx], (int)SoundManager.SoundType.MINIGAMES, true, false);
		
		if (BricksGameModeManager.m_Singleton.Tutorial != null) {
			BricksGameModeManager.m_Singleton.Tutorial.OnHeroStarCollected();
		}
	}
	
	/// <summary>
	/// Called when a star fades out uncaught, which ends the combo run.
	/// </summary>
	public void OnStarVanished () {
		m_ComboVal = 1;
	}
}
