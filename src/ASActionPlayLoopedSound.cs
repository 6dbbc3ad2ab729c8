/*
 * Plays a looped sound when started and stops it after m_FinishAfterTime seconds of the action's
 * own time. ASActionFinishAllLoopedSounds can cut it short through FinishOnNextFrame.
 */
using UnityEngine;

public class ASActionPlayLoopedSound : ASActionBase 
{
	public AudioClip m_SoundToPlay;
	public float m_FinishAfterTime = 1.0f;
	private float m_CurrTime;
	private AudioSource m_CreatedSound;
	
	//---------------------------------------------
	protected override void StartAction(float time_since_anim_start)
	{
		base.StartAction(time_since_anim_start);

		// The returned AudioSource is kept because stopping needs the same handle.
		m_CreatedSound = GameSoundManager.GetPointer().PlaySound2DLooped(m_SoundToPlay, 0, false, false);
	}
	//---------------------------------------------
	public override void UpdateAction(float delta_time, float time_since_anim_start)
	{
		m_CurrTime += delta_time;
		if (m_CurrTime >= m_FinishAfterTime)
		{
			GameSoundManager.GetPointer().StopSound2DLooped(m_CreatedSound);
			FinishAction(time_since_anim_start);
		}
	}
	//---------------------------------------------
	public void FinishOnNextFrame()
	{
		// Pushes the timer past the threshold so the next UpdateAction stops the sound and
		// finishes. Example: a limit of 1.0 sets the timer to 2.0.
		m_CurrTime = m_FinishAfterTime + 1.0f;
	}
}
