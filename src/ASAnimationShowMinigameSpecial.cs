/*
 * Points a fade-in and two move-and-shrink actions at a minigame's visualization before running
 * the base animation. The second move ends at the minigame's own transform.
 */
using UnityEngine;

public class ASAnimationShowMinigameSpecial : ASAnimation 
{
	public MomMinigameHut m_MinigameToShow;
	public ASActionFadeSprite m_FadeInAction;
	public ASActionMoveAndShrink m_MoveAndShrinkToCenter; 
	public ASActionMoveAndShrink m_MoveAndShrinkToPlace;  

	//---------------------------------------------
	override public void OnAnimSequenceStart()
	{
		base.OnAnimSequenceStart();
	}
	//---------------------------------------------
	override public void StartAnimation(ASAnimation_listner listner)
	{
		// The fade targets every PackedSprite under the visualization rather than a single sprite.
		m_FadeInAction.m_SpritesToManipulateParent = m_MinigameToShow.m_Visualization;
		m_MoveAndShrinkToCenter.m_ObjectToManipulate = m_MinigameToShow.m_Visualization;
		m_MoveAndShrinkToPlace.m_ObjectToManipulate = m_MinigameToShow.m_Visualization;
		// The final move uses the hut's transform as its destination, so the visualization ends at
		// the hut's position.
		m_MoveAndShrinkToPlace.m_MovePlace = m_MinigameToShow.transform;

		base.StartAnimation(listner);
	}
}
