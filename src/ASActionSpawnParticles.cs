using UnityEngine;

// spawns a particle effect (a prefab that removes itself once played) at a place and starts it
public class ASActionSpawnParticles : ASActionBase 
{
	public ParticleSystem m_EffectPrefab;
	public Transform m_EffectPos;

	// methods
	
	//---------------------------------------------
	protected override void StartAction(float time_since_anim_start)
	{
		base.StartAction(time_since_anim_start);

		ParticleSystem effect = (ParticleSystem)Instantiate(m_EffectPrefab, m_EffectPos.position, m_EffectPos.rotation);
		effect.Play();

		FinishAction(time_since_anim_start);
	}
}
