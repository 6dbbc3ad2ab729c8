/*
 * Instant action that starts sprite animation m_AnimIdx and finishes at once, without waiting for
 * the sprite animation.
 */
using UnityEngine;

public class ASActionPlaySpriteAnim : ASActionBase 
{
	public int m_AnimIdx;
	public PackedSprite m_SpriteToManipulate;

	// methods
	
	//---------------------------------------------
	protected override void StartAction(float time_since_anim_start)
	{
		base.StartAction(time_since_anim_start);

		m_SpriteToManipulate.PlayAnim(m_AnimIdx);

		FinishAction(time_since_anim_start);
	}
}
