/*
 * Drives a campaign map hut button for one level, deriving its look from the campaign manager's
 * playable and won state for m_LevelId and for each rune's own level. Start runs once, caches the
 * button's blink effect and calls SetNormalVisualization, which feeds into
 * InitializeVisualization. Other entry points call Start first when needed, so the cached blink
 * exists before they use it. A click either opens the level info window with this hut or starts
 * the level directly.
 */
using UnityEngine;

public class MoMHut : MomHutBase
{
	/// <summary>
	/// Must be set in the inspector; with -1, Start logs an error and returns before marking the
	/// hut started, so every later Start call repeats the check.
	/// </summary>
	public int m_LevelId = -1;
	public bool m_ShowLevelInfoWindow = true;
	public UIButton m_Visualization = null;
	public MoMHut_rune[] m_Runes = null;
	/// <summary>
	/// One entry per rune, filled by InitializeVisualization. An entry is null when that rune has
	/// no BlinkEffect in its children, so loops over this array check each element.
	/// </summary>
	private BlinkEffect [] m_RunesBlinks = null;
	private BlinkEffect m_BlinkEffect = null;
	public BlinkEffect Blink
	{
		get { return m_BlinkEffect; }
	}
	/// <summary>
	/// Guards Start so the blink lookup and first visualization happen only once, even though
	/// SetPreEmblemDestroyedVisualization and SetClickable may call Start before Unity does.
	/// </summary>
	private bool m_Started = false;

	public Transform m_ExactRunePos = null;
	public Transform[] m_ObjectToHideOnWon = null;
	public Transform[] m_ObjectToShowOnWon = null;
	public int m_AnimToMarkAsUnplayed = -1;
	//===========================================================
	public override void Start()
	{
		if (m_LevelId == -1)
		{
			Debug.LogError("No level id set in the hut");
			return;
		}

		if(m_Started)
			return;

		m_Started = true;

		// Cached here because InitializeVisualization and SetClickable only null-check it; a
		// button without a BlinkEffect simply never blinks.
		m_BlinkEffect =  (BlinkEffect) m_Visualization.GetComponent(typeof(BlinkEffect));

		SetNormalVisualization();
	}
	//===========================================================
	private void InitializeVisualization(bool can_be_played, bool is_won)
	{
		// Everything starts switched off, so each branch below only turns on what its state needs.
		// A level that can't be played keeps the button disabled and unblinking.
		SetButtonState(m_Visualization, false);

		if(m_BlinkEffect != null)
		{
			m_BlinkEffect.Disable();
		}	
	
		// With no runes the array is not reallocated, and the loop below does nothing.
		if(m_Runes.Length > 0)	
			m_RunesBlinks = new BlinkEffect[m_Runes.Length];

		for(int i=0; i<m_Runes.Length; ++i)
		{
			m_RunesBlinks[i] = (BlinkEffect) m_Runes[i].m_Rune.GetComponentInChildren(typeof(BlinkEffect));
			if(m_RunesBlinks[i] != null)
			{
				m_RunesBlinks[i].Disable();
			}

			// A rune is shown only when the level it is tied to has been won; with two runes and
			// one of their levels won, one rune is visible.
			if(CampaignManager.GetPointer().GetLevelWithId(m_Runes[i].m_LevelToWin).IsWon())
			{
				m_Runes[i].m_Rune.renderer.enabled = true;
			}	
			else
			{
				m_Runes[i].m_Rune.renderer.enabled = false;
			}
		}

		if(can_be_played)
		{
			if(!is_won)
			{
				SetButtonState(m_Visualization, true);

				if(m_BlinkEffect != null)
				{
					m_BlinkEffect.Enable();
				}	

				if(m_RunesBlinks != null)
				{
					for(int i=0; i<m_RunesBlinks.Length; ++i)
					{
						if(m_RunesBlinks[i] != null)
						{
							m_RunesBlinks[i].Enable();
						}
					}
				}
			}
			else
			{
				// A won hut hides all runes, whatever the per-rune result above, and swaps the
				// hide and show object sets.
				for(int i=0; i<m_Runes.Length; ++i)
				{
					m_Runes[i].m_Rune.renderer.enabled = false;
				}

				if(m_ObjectToHideOnWon != null)
				{
					for(int i=0; i<m_ObjectToHideOnWon.Length; ++i)
					{
						m_ObjectToHideOnWon[i].renderer.enabled = false;
					}

					for(int i=0; i<m_ObjectToShowOnWon.Length; ++i)
					{
						m_ObjectToShowOnWon[i].renderer.enabled = true;
					}
				}
			}
		}
	}
	//===========================================================
	public void SetPreEmblemDestroyedVisualization()
	{
		// Start may not have run yet; calling it first makes sure m_BlinkEffect is cached before
		// the visualization is built.
		if(!m_Started)
		{
			Start();
		}

		// Builds the playable-not-won look, then turns off its button and rune blinks, so only the
		// main blink and the rune renderers from the won-level check remain. The hide and show
		// sets are then put into the opposite of the won state.
		InitializeVisualization(true, false);

		SetButtonState(m_Visualization, false);

		if(m_RunesBlinks != null)
		{
			for(int i=0; i<m_RunesBlinks.Length; ++i)
			{
				if(m_RunesBlinks[i] != null)
				{
					m_RunesBlinks[i].Disable();
				}
			}
		}

		for(int i=0; i<m_ObjectToHideOnWon.Length; ++i)
		{
			m_ObjectToHideOnWon[i].renderer.enabled = true;
		}

		for(int i=0; i<m_ObjectToShowOnWon.Length; ++i)
		{
			m_ObjectToShowOnWon[i].renderer.enabled = false;
		}
	}
	//===========================================================
	public bool CanBePlayed()
	{
		bool can_be_played =  CampaignManager.GetPointer().GetLevelWithId(m_LevelId).CanBePlayed();
		bool is_won = CampaignManager.GetPointer().GetLevelWithId(m_LevelId).IsWon();
		// True only when the level is open and not yet won; a won level counts as not playable
		// here, which also gates SetClickable.
		if(can_be_played && !is_won)
			return true;

		return false;
	}
	//===========================================================
	public void SetNormalVisualization()
	{
		bool can_be_played =  CampaignManager.GetPointer().GetLevelWithId(m_LevelId).CanBePlayed();
		bool is_won = CampaignManager.GetPointer().GetLevelWithId(m_LevelId).IsWon();
		InitializeVisualization(can_be_played, is_won);
	}
	//===========================================================
	public void OnClicked()
	{
		// The info window receives this hut so it can work with it; otherwise the level starts
		// straight away.
		if(m_ShowLevelInfoWindow)
		{
			MomLevelInfoWindowLogic.m_Singleton.SetLevel(m_LevelId, this);
		}
		else
		{
			CampaignManager.GetPointer().StartLevel(m_LevelId);
		}
	}
	//===========================================================
	private void SetButtonState(UIButton button, bool is_enabled)
	{
		// The button's Start is invoked first so it is set up before its renderer, input and
		// collider are changed; the renderer may be absent and is null-checked.
		button.Start();
		if(button.renderer != null)
		{
			button.renderer.enabled = is_enabled;
		}
		button.controlIsEnabled = is_enabled;
		button.collider.enabled = is_enabled;
	}
	//===========================================================
	public void DisableEmblemBlinksAndShowRunes()
	{
		// Stops every rune blink and shows all runes at once, whatever their levels' won state.
		for(int i=0; i<m_RunesBlinks.Length; ++i)
		{
			if(m_RunesBlinks[i] != null)
			{
				m_RunesBlinks[i].Disable();
			}
		}

		for(int i=0; i<m_Runes.Length; ++i)
		{
			m_Runes[i].m_Rune.renderer.enabled = true;
		}
	}
	//===========================================================
	public void EnableEmblemBlinks()
	{
		// Restarts only the rune blinks; rune visibility and the main blink are left as they are.
		for(int i=0; i<m_RunesBlinks.Length; ++i)
		{
			if(m_RunesBlinks[i] != null)
			{
				m_RunesBlinks[i].Enable();
			}
		}
	}
	//===========================================================
	public override void SetClickable(bool clickable)
	{
		if(m_Visualization == null)
			return;

		if(!m_Started)
		{
			Start();
		}
		// Input is toggled only for a level that is playable and not won, so won or locked huts
		// stay unclickable whatever is passed.
		if(CanBePlayed())
		{
			m_Visualization.controlIsEnabled = clickable;
			m_Visualization.collider.enabled = clickable;
		}

		if(m_BlinkEffect != null)
		{
			// Turning clickable off stops the blink but leaves the button visible. The blink is
			// restarted only for a playable hut, so a won hut's blink stays off.
			if(!clickable && m_BlinkEffect.IsEnabled())
			{
				m_BlinkEffect.DisableAndSetVisible();
			}

			if(CanBePlayed() && clickable && !m_BlinkEffect.IsEnabled())
			{
				m_BlinkEffect.Enable();
			}
		}
	}
	//===========================================================
	public UIButton GetActiveButton()
	{
		return m_Visualization;
	}
	//===========================================================
	public void OnUnselected()
	{

	}
	//===========================================================
	public bool IsEmblemLevel()
	{
		// A hut counts as an emblem level when it has at least one rune.
		return m_Runes.Length > 0;
	}
}
