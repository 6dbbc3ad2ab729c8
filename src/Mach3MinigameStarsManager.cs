/*
 * Runs the match-three round. StartGame sizes the board and builds its visual, and Update keeps
 * every cell filled. It either pulls the nearest piece above an empty cell down into it or, when
 * nothing is above, spawns a random piece over the column. Clicking a piece on a settled board
 * collects it and every connected piece of the same type, then grants mana and plays a sound
 * scaled by how much of the board was cleared. m_Board records which piece owns each cell, and the
 * pieces write to it as they move or are collected.
 */
using UnityEngine;
using System;

public class Mach3MinigameStarsManager : MonoBehaviour {
	private bool m_GameStarted = false;
	
	private float m_TotalGameTime = 0;
	private float m_CurrGameTime = 0;
	
	public Mach3MinigameStar m_RedStarPrefab;
	public Mach3MinigameStar m_BlueStarPrefab;
	public Mach3MinigameStar m_GreenStarPrefab;
	
	public const float c_PointSize = 1.4f;
	private Mach3MinigameStar[,] m_Board;
	
	public CatchFurryManaRewardInfo m_ManaRewardInfoPrefab;
	public AudioClip m_TheBestSound;
	public AudioClip m_AlmostTheBestSound;
	public AudioClip[] m_NormalSounds;
	
	public Transform[] m_BoardVisualizationsByIdx;
	private int m_NumPointsX = 4; // x*z
	private int m_NumPointsZ = 4; // x*z
	private int m_MoneyIdx = 1;
	
	public static Mach3MinigameStarsManager m_Singleton = null;
 	void Awake () {
		m_Singleton = this;
	}
	
	void OnDestroy () {
		m_Singleton = null;
	}
	
	private void Start () {
	}
	
	public void StartGame (float total_game_time, int board_size_idx, int money_idx) {	
		InitializeBoard(board_size_idx);
		m_TotalGameTime = total_game_time;
		m_GameStarted = true;
		
		m_MoneyIdx = money_idx;
	}
	
	private void InitializeBoard (int board_size_idx) {
		// Indices 1 to 5 give boards from 3x3 up to 7x5; any other value keeps the current size,
		// and the visual is taken at index minus one.
		if (board_size_idx == 1) {
			m_NumPointsX = 3;
			m_NumPointsZ = 3;
		}
		else if (board_size_idx == 2) {
			m_NumPointsX = 4;
			m_NumPointsZ = 3;
		}
		else if (board_size_idx == 3) {
			m_NumPointsX = 5;
			m_NumPointsZ = 4;
		}
		else if (board_size_idx == 4) {
			m_NumPointsX = 6;
			m_NumPointsZ = 4;
		}
		else if (board_size_idx == 5) {
			m_NumPointsX = 7;
			m_NumPointsZ = 5;
		}
			
		CreateBoardVis(board_size_idx);
		
		m_Board = new Mach3MinigameStar[m_NumPointsX, m_NumPointsZ];
		for (int x = 0; x < m_NumPointsX; x++) {
			for (int z = 0; z < m_NumPointsZ; z++) {
				m_Board[x, z] = null;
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
		float ratio = m_CurrGameTime / m_TotalGameTime;
		if (ratio > 1) {
			ratio = 1;
		}
		return ratio;
	}
	
	private void SpawnStar (int pos_x, int pos_z) {
		if (m_Board[pos_x, pos_z] != null)
		{
			Debug.LogError("There already is a star on this spot");
			return;
		}
		
		Mach3MinigameStar star_prefab = GetRandomStarPrefab();
		Vector3 create_pos = GetBoardSlotFallPos(pos_x);
		Mach3MinigameStar star = (Mach3MinigameStar) Instantiate(star_prefab, create_pos, Quaternion.identity);
		star.Initialize(new Point2(pos_x, pos_z));
	}
	
	public void SetStarOnPos (int x, int z, Mach3MinigameStar star) {
		m_Board[x, z] = star;
	}
	
	private Mach3MinigameStar GetRandomStarPrefab () {
		// The three types have equal chances: 0 to 99 gives green, 100 to 199 red and 200 to 299
		// blue.
		int rand = UnityEngine.Random.Range(0, 300);
		if (rand < 100) {
			return m_GreenStarPrefab;
		}
		if (rand < 200) {
			return m_RedStarPrefab;
		}
		return m_BlueStarPrefab;
	}
	
	private void Update () {
		if (!m_GameStarted) {
			return;
		}
		m_CurrGameTime += Time.deltaTime;
		
		for (int x = 0; x < m_NumPointsX; x++) {
			for (int z = 0; z < m_NumPointsZ; z++) {
				// Scanning upward from z = 0, an empty cell pulls down the first piece above it.
				// After a move the rest of that column waits for a later frame. Only when nothing
				// is left above does the cell get a new piece, and then the scan goes on, so
				// several empty cells can be refilled in one frame.
				if (m_Board[x, z] == null) {
					bool sp_moved = false;
					for (int nz = z + 1; nz < m_NumPointsZ; nz++) {
						if (m_Board[x, nz] != null) {
							m_Board[x, nz].ChangeStarPlace(new Point2(x, z));
							sp_moved = true;
							break;
						}
					}
					
					if (sp_moved) {
						break;
					}
					
					SpawnStar(x, z);
				}
			}
		}
	}
	
	public void OnTimeBought () {
	}
	
	public Vector3 GetBoardSlotPos (int x, int z) {
		// Cells are centred on the origin 1.4 apart, e.g. 5 columns span x = -2.8 to 2.8.
		float start_x = -c_PointSize * m_NumPointsX * 0.5f + c_PointSize * 0.5f;
		float start_z = -c_PointSize * m_NumPointsZ  * 0.5f + c_PointSize * 0.5f;
		Vector3 pos = new Vector3(start_x + x * c_PointSize, 1, start_z + z * c_PointSize);
		return pos;
	}
	
	public Vector3 GetBoardSlotFallPos (int x) {
		// The spawn point starts one board height above row 0 and is raised to one cell above the
		// highest piece in the column, so a new piece starts above all of them.
		Vector3 fall_pos = GetBoardSlotPos(x, 0);
		fall_pos.z += c_PointSize * m_NumPointsZ;
		
		float max_free_z = fall_pos.z;
		
		for (int z = 0; z < m_NumPointsZ; z++) {
			if (m_Board[x, z] != null) {
				float existing_z = m_Board[x, z].transform.position.z;
				if (existing_z + c_PointSize > max_free_z) {
					max_free_z = existing_z + c_PointSize;
				}
			}
		}
		
		fall_pos.z = max_free_z;
		return fall_pos;
	}
	
	public void OnStarClicked (Mach3MinigameStar star) {
		
		if (BricksGameModeManager.m_Singleton.Tutorial != null) {
			BricksGameModeManager.m_Singleton.Tutorial.OnCannonFired(CannonBase.EShootOrientation.UNIVERSAL, 0);
		}
		
		int collected_num = CollectAllStarsAroundStar(star, star.m_Tpe);
		
		// The reward grows faster than the count: 1 piece gives 0, 4 give 2 + 1 = 3 and 7 give 3 +
		// 2 = 5, each times m_MoneyIdx.
		int mana_val = m_MoneyIdx *(collected_num / 2 + (collected_num - 1) / 3);
		
		BricksManaCounter.m_Singleton.AddMana(mana_val);
		
		Vector3 info_pos = star.transform.position;
		info_pos.y = 3;
		CatchFurryManaRewardInfo new_reward_info = (CatchFurryManaRewardInfo) Instantiate(m_ManaRewardInfoPrefab, info_pos, Quaternion.identity);
		new_reward_info.Initialize(mana_val, collected_num);
		
		int max_num = m_NumPointsX * m_NumPointsZ;
		// The share of the board cleared picks the sound: 70% or more, 50% or more, or otherwise
		// the normal sound set.
		float rat = (float)collected_num / (float)max_num;
		if (rat >= 0.7f) {
			GameSoundManager.GetPointer().PlaySound2DOnce(m_TheBestSound, (int)SoundManager.SoundType.MINIGAMES, true, false);
		}
		else if (rat >= 0.5f) {
			GameSoundManager.GetPointer().PlaySound2DOnce(m_AlmostTheBestSound, (int)SoundManager.SoundType.MINIGAMES, true, false);
		}
		else {
			GameSoundManager.GetPointer().PlaySound2DOnce(m_NormalSounds, (int)SoundManager.SoundType.MINIGAMES, true, false);
		}
	}
	
	/// <summary>
	/// Depth-first flood fill over the four neighbours, stopping at empty cells, other types and
	/// pieces already collected. OnCollected clears the piece's board cell, but star_pos is read
	/// before that so its neighbours are still found.
	/// </summary>
	private int CollectAllStarsAroundStar (Mach3MinigameStar star, BricksBrick.EBrickTypes collected_tpe) {
		if (star == null) {
			return 0;
		}
		if (star.IsCollected()) {
			return 0;
		}
		if (star.m_Tpe != collected_tpe) {
			return 0;
		}
		
		int score = 0;
		
		Point2 star_pos = star.StarPlace;
		
		if (star.OnCollected()) {
			score += 1;
		}
		
		if (star_pos.x > 0) {
			score += CollectAllStarsAroundStar(m_Board[star_pos.x - 1, star_pos.z], collected_tpe);
		}
		
		if (star_pos.z > 0) {
			score += CollectAllStarsAroundStar(m_Board[star_pos.x, star_pos.z - 1], collected_tpe);
		}
		
		if (star_pos.x < m_NumPointsX - 1) {
			score += CollectAllStarsAroundStar(m_Board[star_pos.x + 1, star_pos.z], collected_tpe);
		}
		
		if (star_pos.z < m_NumPointsZ - 1) {
			score += CollectAllStarsAroundStar(m_Board[star_pos.x, star_pos.z + 1], collected_tpe);
		}
		
		return score;
	}
	
	public bool IsBoardBusy () {
		// The board counts as busy before StartGame has built it, and while any cell is empty or
		// any piece is still growing or falling.
		if (m_Board == null) {
			return true;
		}
		for (int x = 0; x < m_NumPointsX; x++) {
			for (int z = 0; z < m_NumPointsZ; z++) {
				if (m_Board[x, z] == null) {
					return true;
				}
				if (!m_Board[x, z].IsIdle()) {
					return true;
				}
			}
		}
		return false;
	}
	
	/// <summary>
	/// Frees the cell so that Update refills it on the next frame.
	/// </summary>
	public void OnStarDestroyed (Mach3MinigameStar star) {
		m_Board[star.StarPlace.x, star.StarPlace.z] = null;
	}
}
