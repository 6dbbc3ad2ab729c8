/*
 * Counts down a level's time limit and shows it as minutes and seconds, hidden until EnableTimer
 * sets the start value. It registers with the mode presenter as the first item and ticks only once
 * the HUD reports the level started. A difficulty multiplier sets how fast it ticks. Under 5 s it
 * pulses and loops a tick sound. At zero it tells the game mode manager once and disables itself,
 * while Freeze, the stop-clock effect and the victory or defeat calls halt it.
 */
using UnityEngine;

public class BricksTimer : MonoBehaviour 
{
	public static BricksTimer m_Singleton = null;
	private void Awake()
	{
		m_Singleton = this;
	}
	private void Start()
	{
		if (m_TextSprite==null)
		{
			Debug.LogError("Something missing");
		}

		Hide();
	}
	private void OnDestroy()
	{
		m_Singleton = null;
	}
	private void Hide()
	{
		this.enabled = false;
		HUDButtonsManager.SetRendered(transform, false);
	}

	public SpriteText m_TextSprite;
	public PingPongResizer m_Resizer;

	float m_TimeLeft = 0f;
	float m_TotalAvailableTimeOnLevel = 0f;
	bool m_Frozen = false;
	/// <summary>
	/// Below this many seconds the pulse and tick sound are on.
	/// </summary>
	const float m_ResizingStartTime = 5.0f;

	public AudioClip m_TickSound;
	AudioSource m_CreatedSound;

	bool m_TimerEnabledOnLevel = false;
	public float TimeLeft
	{
		get { return m_TimeLeft; }
	}
	public float TotalAvailableTimeOnLevel
	{
		get { return m_TotalAvailableTimeOnLevel; }
	}

	/// <summary>
	/// Scales how fast time drains: above 1 the clock runs faster, below 1 slower.
	/// </summary>
	float m_TimeMultiplayer = 1f;

	void ScaleDifficulty()
	{

		if (GameVersionManager.GetPointer().IsDebugOptionEnabled(GameVersionManager.EDebugOptions.DIFFICULTY_SCALING_OFF))
		{
			return;
		}

		if (CampaignManager.GetPointer().GetActiveRoomIdx()==0)
		{
			return;
		}

		// Only the two timed puzzle modes, outside room 0 and without the debug switch, change the
		// multiplier.
		if (BricksGameModeManager.m_Singleton.GameModeName != BricksGameModeManager.EGameMode.SOLVE_X_PUZZLES_IN_X_SECONDS && 
			BricksGameModeManager.m_Singleton.GameModeName != BricksGameModeManager.EGameMode.SOLVE_X_PUZZLES_IN_X_SECONDS_RANDOM)
		{
			return;
		}


		float LOSE3_MULT = 0.91f;
		float LOSE2_MULT = 0.95f;
		float LOSE1_MULT = 0.98f;
		float WIN1_MULT = 1.02f;
		float WIN2_MULT = 1.05f;
		float WIN3_MULT = 1.09f;

		if (CampaignManager.GetPointer().GetActiveRoomIdx() > 5)
		{
			WIN1_MULT = 1.03f;
			WIN2_MULT = 1.07f;
			WIN3_MULT = 1.1f;
		}

		int def_in_row = GameSaveManager.GetPointer().GetIntToSave(GameSaveManager.ESavedIntsTypes.DefeatsInARow);
		int vict_in_row = GameSaveManager.GetPointer().GetIntToSave(GameSaveManager.ESavedIntsTypes.VictoriesInARow);

		if (vict_in_row > 1)
		{
			if (vict_in_row==2)
			{
				m_TimeMultiplayer = WIN1_MULT;
			}
			else if (vict_in_row==3)
			{
				m_TimeMultiplayer = WIN2_MULT;
			}
			else
			{
				m_TimeMultiplayer = WIN3_MULT;
			}
		}

		// Checked after victories, so a defeat streak overrides a win streak. Example: 3 straight
		// wins in room 7 give 1.07, and 3 or more defeats give 0.91.
		if (def_in_row > 0)
		{
			if (def_in_row==1)
			{
				m_TimeMultiplayer = LOSE1_MULT;
			}
			else if (def_in_row==2)
			{
				m_TimeMultiplayer = LOSE2_MULT;
			}
			else
			{
				m_TimeMultiplayer = LOSE3_MULT;
			}
		}

		InformationExchanger.GetPointer().Log("Difficulty time multipl "+m_TimeMultiplayer.ToString());
	}


	public void EnableTimer(float start_time)
	{
		this.enabled = true;
		m_TimerEnabledOnLevel =  true;
		HUDButtonsManager.SetRendered(transform, true);
		m_StopClockEffectSymbol.renderer.enabled = false;

		m_TimeLeft = start_time;
		m_TotalAvailableTimeOnLevel = start_time;

		// Priority 0 puts the timer first, on the left of the presented row.
		BricksModePresenter.m_Singleton.AddItemToPresent(0, 2f, transform, Vector3.zero);

		UpdateVisualization();
		// Runs after the display is set, so the shown start time is unscaled; the multiplier acts
		// only on draining.
		ScaleDifficulty();
		
	}

	public bool IsPresentOnLevel()
	{
		return this.enabled;
	}

	public void Freeze()
	{
		m_Frozen = true;
		SetLittleTimeEffectOnOff(false);
	}
	public void Unfreeze()
	{
		m_Frozen = false;
		if (m_TimeLeft < m_ResizingStartTime)
		{
			SetLittleTimeEffectOnOff(true);
		}
	}
	public bool m_StopClockEffectActive = false;
	public PackedSprite m_StopClockEffectSymbol;
	public void ActiveteStopClockEffect()
	{
		m_StopClockEffectActive = true;
		SetLittleTimeEffectOnOff(false);
		// A large value, and Update returns early while the effect is active, so time no longer
		// runs out.
		m_TimeLeft = 1000000;
		m_TextSprite.renderer.enabled = false;
		m_StopClockEffectSymbol.renderer.enabled = true;
		if (BricksGameModeManager.m_Singleton.Tutorial)
		{
			BricksGameModeManager.m_Singleton.Tutorial.OnClockStopped();
		}
	}
	public void IncreaseTime(float increase_by, bool bought_time)
	{
		m_TimeLeft += increase_by;
		if (!bought_time)
		{
			// Bought time raises the remaining time but not the level's total.
			m_TotalAvailableTimeOnLevel += increase_by;
		}

		if (m_Resizer.IsEnabled() && m_TimeLeft > m_ResizingStartTime)
		{
			SetLittleTimeEffectOnOff(false);
		}

		UpdateVisualization();
	}

	void Update()
	{
		if (!HUDButtonsManager.m_Singleton.HasLevelStarted())
		{
			return;
		}

		if (m_Frozen)
		{
			return;
		}
		if (m_StopClockEffectActive)
		{
			return;
		}
		int t_prev = (int)m_TimeLeft;
		m_TimeLeft -= Time.deltaTime*m_TimeMultiplayer;
		// Redraws only when the whole-second part changes, for example from 5.02 to 4.99.
		if (t_prev != (int)m_TimeLeft)
		{
			UpdateVisualization();
		}

		if (m_TimeLeft < m_ResizingStartTime && !m_Resizer.IsEnabled())
		{
			SetLittleTimeEffectOnOff(true);
		}

		// Disabling right after the call keeps OnTimeEnded from firing again on later frames.
		if (m_TimeLeft<=0)
		{
			BricksGameModeManager.m_Singleton.OnTimeEnded();
			this.enabled = false;
		}
	}
	private void UpdateVisualization()
	{
		// Example: 125.7 s truncates to 125, shown as "2:05".
		int seconds_int = (int)m_TimeLeft;

		int minutes = seconds_int/60;
		int seconds = seconds_int%60;
		string minutes_string = minutes.ToString();
		string seconds_string = GetNumberIn2DigitsForm(seconds);
		m_TextSprite.Text = minutes_string+":"+seconds_string;
	}
	private string GetNumberIn2DigitsForm(int number)
	{
		if (number==0)
		{
			return "00";
		}
		else if (number<10)
		{
			return "0"+number.ToString();
		}
		else
		{
			return number.ToString();
		}
	}
	private void SetLittleTimeEffectOnOff(bool on)
	{
		if (on)
		{
			// The warning turns on only when the timer was enabled for this level.
			if (! m_TimerEnabledOnLevel)
			{
				return;
			}
			m_Resizer.Enable();
			// The looped sound is created once and kept, so turning the effect off can stop it.
			if (m_CreatedSound==null && m_TickSound!=null)
			{
				m_CreatedSound = GameSoundManager.GetPointer().PlaySound2DLooped(m_TickSound, 1, true, false);
			}
		}
		else
		{
			m_Resizer.Disable();
			if (m_CreatedSound!=null)
			{
				GameSoundManager.GetPointer().StopSound2DLooped(m_CreatedSound);
				m_CreatedSound = null;
			}
		}
	}
	public void OnPreVictory()
	{
		this.enabled=false;
		SetLittleTimeEffectOnOff(false);
	}
	/// <summary>
	/// Restarts the countdown only if the level used the timer.
	/// </summary>
	public void OnRessurect()
	{
		if (m_TimerEnabledOnLevel)
		{
			this.enabled=true;
			UpdateVisualization();
		}
	}
	public void OnDefeat()
	{
		OnPreVictory();
	}
}
