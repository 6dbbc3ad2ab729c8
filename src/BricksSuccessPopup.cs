using UnityEngine;

/// <summary>
/// Brings in a result panel in one of three layouts: a solved message with optional puzzle
/// progress, a mana gain, or a count of solved puzzles. Some entry points also arm a 1 s countdown,
/// after which Update launches the flying extra-time or extra-restarts popup. Every layout shares
/// the panel transition and an optional show sound delayed by 0.6 s.
/// </summary>
public class BricksSuccessPopup : MonoBehaviour 
{
	public static BricksSuccessPopup m_Singleton = null;
	private void Awake()
	{
		m_Singleton = this;
	}
	public SpriteText m_MainText;
	public SpriteText m_SubText;

	public PackedSprite m_ManaSymbol;
	public SpriteText m_ManaAmountText;
	public PackedSprite m_PuzzleSymbol;

	UIPanel m_Panel;

	/// <summary>
	/// The 2.0 defaults are replaced by 1.0 in each method that arms a countdown.
	/// </summary>
	float m_ShowTimeMessageIn = 2.0f;
	int m_ExtraTimeToShow = 0;

	float m_ShowRestartsMessageIn = 2.0f;
	int m_ExtraRestartsToShow = 0;

	public AudioClip m_ShowSound;



	private void Start()
	{
		m_Panel = (UIPanel)GetComponent(typeof(UIPanel));

		if (m_Panel==null || m_MainText==null || m_SubText==null)
		{
			Debug.LogError("Something missing");
		}

		this.enabled = false;

	}
	private void OnDestroy()
	{
		m_Singleton = null;
	}
	private void Update()
	{
		// Counts down only while an amount is pending and the timer is still positive. Once it
		// drops below zero the condition fails, so each popup fires once per arming.
		if (m_ExtraTimeToShow > 0 && m_ShowTimeMessageIn > 0f)
		{
			m_ShowTimeMessageIn -= Time.deltaTime;
			if (m_ShowTimeMessageIn < 0f)
			{
				BricksExtraTimePopup.m_Singleton.Show(m_ExtraTimeToShow);
				// Disabling here also stops the other countdown if both were armed.
				this.enabled = false;
			}
		}
		if (m_ExtraRestartsToShow > 0 && m_ShowRestartsMessageIn > 0f)
		{
			m_ShowRestartsMessageIn -= Time.deltaTime;
			if (m_ShowRestartsMessageIn < 0f)
			{
				BricksExtraRestartsPopup.m_Singleton.Show(m_ExtraRestartsToShow);
				this.enabled = false;
			}
		}
	}
	
	public bool IsTransitioning()
	{
		return m_Panel.IsTransitioning;
	}

	public void ShowSolvedPuzzlesNumMessage(int num_solved, int extra_time)
	{
		ShowPuzzlePartsHideRest();
		m_ManaAmountText.Text = num_solved.ToString();

		if (extra_time > 0)
		{
			m_ShowTimeMessageIn = 1.0f;
			m_ExtraTimeToShow = extra_time;
			this.enabled = true;
		}
		else
		{
			// With no extra time, disabling cancels any countdown still pending from an earlier
			// call.
			this.enabled = false;
		}

		PerformCommonShowActions();
	}
	public void ShowManaGainedMessage(int mana_amount, int extra_time)
	{
		ShowManaPartsHideRest();
		m_ManaAmountText.Text = "+"+mana_amount.ToString();
		
		if (extra_time > 0)
		{
			m_ShowTimeMessageIn = 1.0f;
			m_ExtraTimeToShow = extra_time;
			this.enabled = true;
		}
		else
		{
			this.enabled = false;
		}

		PerformCommonShowActions();
	}
	public void ShowSolvedWithExtraTime(int extra_time)
	{
		// ShowSolvedMessage disables the component, so the countdown must be armed and re-enabled
		// after it.
		ShowSolvedMessage();

		m_ShowTimeMessageIn = 1.0f;
		m_ExtraTimeToShow = extra_time;
		this.enabled = true;
	}

	public void ShowSolvedWithExtraRestarts(int extra_restarts)
	{
		ShowSolvedMessage();

		m_ShowRestartsMessageIn = 1.0f;
		m_ExtraRestartsToShow = extra_restarts;
		this.enabled = true;
	}
	public void ShowSolvedMessage()
	{
		m_MainText.renderer.enabled = true;

		m_MainText.Text = LocalizationSystem.m_Singleton.GetLocalizedString("solved_id");
		m_MainText.Color = new Color(0.3372549019607843f, 0.8784313725490196f, 0f);

		// The progress line appears only for levels with more than one puzzle.
		if (BricksPuzzleCounter.m_Singleton.GetPuzzlesNum() > 1)
		{
			m_SubText.renderer.enabled = true;

			m_SubText.Text = BricksPuzzleCounter.m_Singleton.GetCurrentPuzzle().ToString()+"/"+BricksPuzzleCounter.m_Singleton.GetPuzzlesNum();
			m_SubText.Color = Color.yellow;
		}
		else
		{
			m_SubText.renderer.enabled = false;
		}



		this.enabled = false;

		PerformCommonShowActions();
		// Runs after the shared show steps and leaves only the title and progress text visible.
		HideManaParts();
	}
	private void PerformCommonShowActions()
	{
		m_Panel.BringIn();
		
		if (m_ShowSound!=null)
		{
			// Needs a DelayedPlaySound component on the same object whenever a show sound is
			// assigned.
			DelayedPlaySound delayed_play_sound = (DelayedPlaySound)GetComponent(typeof(DelayedPlaySound));
			delayed_play_sound.PlaySoundOnceDelayed(0.6f, m_ShowSound, 0, true); 
		}
	}
	private void HideManaParts()
	{
		m_ManaSymbol.renderer.enabled = false;
		m_ManaAmountText.renderer.enabled = false;
		m_PuzzleSymbol.renderer.enabled = false;
	}
	private void ShowPuzzlePartsHideRest()
	{
		m_PuzzleSymbol.renderer.enabled = true;
		m_ManaAmountText.renderer.enabled = true;
		m_ManaSymbol.renderer.enabled = false;
		m_MainText.renderer.enabled = false;
		m_SubText.renderer.enabled = false;
	}
	private void ShowManaPartsHideRest()
	{
		m_ManaSymbol.renderer.enabled = true;
		m_ManaAmountText.renderer.enabled = true;
		m_PuzzleSymbol.renderer.enabled = false;
		m_MainText.renderer.enabled = false;
		m_SubText.renderer.enabled = false;
	}
}
