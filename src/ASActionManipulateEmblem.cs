/*
 * Instant action that turns a hut's emblem blinking on, off, or both.
 */
using UnityEngine;

public class ASActionManipulateEmblem : ASActionBase 
{
	public MoMHut m_HutToManipulate;
	public bool m_DisableEmblemAnim;
	public bool m_EnableEmblemAnim = true;

	// methods
	
	//---------------------------------------------
	protected override void StartAction(float time_since_anim_start)
	{
		base.StartAction(time_since_anim_start);

		if (m_EnableEmblemAnim)
			m_HutToManipulate.EnableEmblemBlinks();

		// If both flags are set, blinking is enabled first and then disabled with the runes shown,
		// so disabling wins.
		if (m_DisableEmblemAnim)
			m_HutToManipulate.DisableEmblemBlinksAndShowRunes();

		FinishAction(time_since_anim_start);
	}
}
