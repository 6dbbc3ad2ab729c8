/*
 * Like the current-level rune server, but looks up the level by m_LevelId in the campaign. It
 * builds the icon from that level's reward rune index.
 */
using UnityEngine;

public class ASActionObjectServer_RuneById : ASActionObjectServer 
{
	public Transform m_RunePlace;
	public int m_LevelId;
	private RuneIcon m_CreatedIcon;
	
	//---------------------------------------------
	override public PackedSprite ServedSprite { get{ return m_CreatedIcon.RuneSprite; } }
	override public Transform    ServedTransform { get{ return m_CreatedIcon.RuneSprite.transform; } }
	//---------------------------------------------
	void Start () 
	{
		// The level is looked up by the configured id rather than the level that is currently
		// loaded.
		LevelInfo li = CampaignManager.GetPointer().GetLevelWithId(m_LevelId);
		int idx = li.m_RuneToWinIdx;
		
		// A level without a reward rune logs an error and leaves m_CreatedIcon unset.
		if (idx <= 0)
		{
			Debug.LogError("Cannot serve rune icon - no icon on this level"); 
			return;
		}
		
		m_CreatedIcon = RunesManager.GetPointer().CreateRuneIcon(idx, m_RunePlace.position, m_RunePlace.rotation);
		m_CreatedIcon.RuneSprite.gameObject.layer = m_RunePlace.gameObject.layer;
		m_CreatedIcon.RuneSprite.transform.localScale = m_RunePlace.localScale;
		HUDButtonsManager.SetRendered(m_CreatedIcon.transform, false);
	}
}
