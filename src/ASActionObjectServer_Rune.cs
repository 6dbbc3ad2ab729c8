/*
 * Creates an icon for the current level's reward rune at m_RunePlace and serves its sprite to
 * actions. The icon takes the marker's layer and scale and starts hidden.
 */
using UnityEngine;

public class ASActionObjectServer_Rune : ASActionObjectServer 
{
	public Transform m_RunePlace;
	private RuneIcon m_CreatedIcon;

	//---------------------------------------------
	override public PackedSprite ServedSprite { get{ return m_CreatedIcon.RuneSprite; } }
	override public Transform    ServedTransform { get{ return m_CreatedIcon.RuneSprite.transform; } }
	//---------------------------------------------
	void Start () 
	{
		// Only a positive rune index creates an icon; otherwise m_CreatedIcon stays unset.
		if (TDLevelManager.m_Singleton.Level.m_RuneToWinIdx > 0)
		{
			m_CreatedIcon = RunesManager.GetPointer().CreateRuneIcon(TDLevelManager.m_Singleton.Level.m_RuneToWinIdx, m_RunePlace.position, m_RunePlace.rotation);
			// The marker's layer and local scale are applied to the sprite, so the placement is
			// set up in the scene.
			m_CreatedIcon.RuneSprite.gameObject.layer = m_RunePlace.gameObject.layer;
			m_CreatedIcon.RuneSprite.transform.localScale = m_RunePlace.localScale;
			// Starts hidden; an action such as ASActionMoveAndShrink with m_EnableRendOnStart can
			// show it.
			HUDButtonsManager.SetRendered(m_CreatedIcon.transform, false);
		}
	}
	//---------------------------------------------
	void Update () 
	{
	
	}
}
