/*
 * Spawns stars for the furries to catch and pays mana for each one caught. After StartGame, Update
 * spawns a star whenever the countdown passes zero. The star's type comes from the active furry
 * count, its speed from the start settings and its difficulty from a chance that grows with
 * elapsed game time, while the spawn interval shrinks as time passes. Collection callbacks compute
 * the mana, add it to BricksManaCounter, spawn a reward display and play a sound chosen by combo.
 */
using UnityEngine;
using System.Collections.Generic;

public class CatchStarStarsGenerator : MonoBehaviour
{
    public CatchStarStar m_GreenStarPrefab;
    public CatchStarStar m_RedStarPrefab;
    public CatchStarStar m_BlueStarPrefab;

    public AudioClip m_AlmostTheBestSound;
    public AudioClip m_TheBestSound;
    public AudioClip[] m_NormalSounds;

	/// <summary>
	/// Starts at 0, so the first star spawns on the first update after StartGame.
	/// </summary>
	private float m_TimeTillNextGen;

    private bool m_GameStarted = false;

    private float m_CurrGameTime = 0.0f;

    public CatchFurryManaRewardInfo m_ManaRewardInfoPrefab;

    private int m_SetCombo = 1;

    private List<CatchStarStar> m_CreatedStars = new List<CatchStarStar>(3);

    private float m_GenInterval = 1.0f;
    private float m_GenIntervalDecOverTime = 1.0f;
    private int m_MoneyIdx = 1;
    private float m_TotalGameTime = 1.0f;
    private float m_SpeedMin = 3.0f;

    public static CatchStarStarsGenerator m_Singleton = null;

    void Awake()
	{
		m_Singleton = this;
	}

	void OnDestroy()
	{
		m_Singleton = null;
	}

    void Start()
    {

    }

    void Update()
    {
        if (m_GameStarted == false)
            return;

        m_CurrGameTime += Time.deltaTime;

        m_TimeTillNextGen -= Time.deltaTime;

        if (m_TimeTillNextGen < 0.0f)
		{
            GenerateNewStar();

            // Example: interval 1.0 and decrease 0.5 at half the game time gives 0.75 seconds,
            // jittered to between 0.675 and 0.825.
            float interval = m_GenInterval - GetGameTimeRatio() * m_GenIntervalDecOverTime;
            m_TimeTillNextGen = Random.Range(0.9f * interval, 1.1f * interval);
		}
    }

    public void StartGame(float gen_interv, float gen_interv_dec_over_time, int money_idx, float game_time, float speed)
    {
        m_GenInterval = gen_interv;
        m_GenIntervalDecOverTime = gen_interv_dec_over_time;
        m_MoneyIdx = money_idx;
        m_SpeedMin = speed;
        m_TotalGameTime = game_time;

        m_GameStarted = true;
    }

    private void GenerateNewStar()
    {
        // With 1 type only green stars come; an index of 2 or above gives blue.
        int furry_type_idx = Random.Range(0, CatchStarFurryManager.m_Singleton.NumDifferentFurries);
        if (furry_type_idx == 0)
            GenerateNewStar(m_GreenStarPrefab);
        else if (furry_type_idx == 1)
            GenerateNewStar(m_RedStarPrefab);
        else
            GenerateNewStar(m_BlueStarPrefab);
    }

    private void GenerateNewStar(CatchStarStar prefab)
    {
        CatchStarStar new_star = (CatchStarStar)Instantiate(prefab);

        new_star.Initialize(GetRandomSpeedForCurrSetCombo(), GetRandomDifficultyForCurrTime());
        m_CreatedStars.Add(new_star);
	}

    public void OnComboLost()
    {
        m_SetCombo = 1;
    }

    /// <summary>
    /// Elapsed over total game time, clamped to 1 so the interval and difficulty stop changing once
    /// the game time has passed.
    /// </summary>
    private float GetGameTimeRatio()
    {
        float game_time_ratio = m_CurrGameTime / m_TotalGameTime;
        if (game_time_ratio > 1.0f)
            game_time_ratio = 1.0f;

        return game_time_ratio;
    }

    /// <summary>
    /// Two separate rolls. At full time 20% give 3, and half of the rest give 2, so 3, 2 and 1 come
    /// out 20%, 40% and 40%; at the start every star is difficulty 1.
    /// </summary>
    private int GetRandomDifficultyForCurrTime()
	{
        float time_ratio = GetGameTimeRatio();

        float diff_3_chance = 0.2f * time_ratio;
        float diff_2_chance = 0.5f * time_ratio;

        if (Random.Range(0.0f, 1.0f) < diff_3_chance)
            return 3;

        if (Random.Range(0.0f, 1.0f) < diff_2_chance)
            return 2;

        return 1;
	}

    private float GetRandomSpeedForCurrSetCombo()
    {
        return m_SpeedMin;
    }

    public void OnStarOutOfBoudaries(CatchStarStar star)
    {
        m_CreatedStars.Remove(star);
    }

	public void OnStarCollected(CatchStarStar star, int combo_idx, int star_difficulty)
    {
        m_SetCombo++;
        m_CreatedStars.Remove(star);

        // Example: a furry's second star at difficulty 3 with money index 1 pays 2 × 3 × 1 = 6
        // mana.
        int mana_amount = combo_idx * star_difficulty * m_MoneyIdx;

        BricksManaCounter.m_Singleton.AddMana(mana_amount);

        Vector3 pos = star.transform.position;
        // The reward display appears at the star's spot, raised to height 3.
        pos.y = 3.0f;

        CatchFurryManaRewardInfo new_mana_info = (CatchFurryManaRewardInfo)Instantiate(m_ManaRewardInfoPrefab, pos, Quaternion.identity);
        new_mana_info.Initialize(mana_amount, combo_idx);

        // A combo of 3 or more plays the best sound, 2 the next one, and 1 draws on the normal
        // set.
        if (combo_idx >= 3)
            GameSoundManager.GetPointer().PlaySound2DOnce(m_TheBestSound, (int)SoundManager.SoundType.MINIGAMES, true, false);
        else if (combo_idx >= 2)
            GameSoundManager.GetPointer().PlaySound2DOnce(m_AlmostTheBestSound, (int)SoundManager.SoundType.MINIGAMES, true, false);
        else
            GameSoundManager.GetPointer().PlaySound2DOnce(m_NormalSounds, (int)SoundManager.SoundType.MINIGAMES, true, false);
    }

}
