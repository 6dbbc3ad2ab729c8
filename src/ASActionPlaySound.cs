/*
 * Instant action that plays a one-shot sound with the configured priority and time-scale setting.
 * It can also release the current music clip.
 */
using UnityEngine;

public class ASActionPlaySound : ASActionBase 
{
	public AudioClip m_Sound;
	public int m_Prioirity;
	public bool m_TimeScaleDependant = true;
	public bool m_ReleaseMusicClip = false;

	//---------------------------------------------
	protected override void StartAction(float time_since_anim_start)
	{
		base.StartAction(time_since_anim_start);
	
		GameSoundManager.GetPointer().PlaySound2DOnce(m_Sound, m_Prioirity, m_TimeScaleDependant, false);
		// The music release runs after the sound has been requested.
		if (m_ReleaseMusicClip)
			GameMusicManager.GetPointer().ReleaseMusicClip();
		FinishAction(time_since_anim_start);
	}
}
