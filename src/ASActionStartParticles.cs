using UnityEngine;

// starts a particle system of the scene
public class ASActionStartParticles : ASActionBase 
{
	public ParticleSystem m_ParticleSystem;

	// methods
	
	//---------------------------------------------
	protected override void StartAction(float time_since_anim_start)
	{
		base.StartAction(time_since_anim_start);

		m_ParticleSystem.Play();

		FinishAction(time_since_anim_start);
	}
}
