/*
 * Moves an object ballistically for m_EffectTime seconds, with m_Gravity accelerating m_Speed. It
 * also spins the object at a constant Euler rate. Timing counts from the action's own start.
 */
using UnityEngine;

public class ASActionMoveWithSpeed : ASActionBase 
{
	public Transform m_ObjectToManipulate;
	public Vector3 m_Speed = Vector3.left;
	public Vector3 m_RotationSpeed = Vector3.left;
	/// <summary>
	/// An acceleration added to m_Speed each second; downward pull needs negative components.
	/// </summary>
	public Vector3 m_Gravity = Vector3.left; // think with negative values

	public float m_EffectTime = 1.0f;
	private float m_CurrTime = 0.0f;

	// methods
	
	//---------------------------------------------
	protected override void StartAction(float time_since_anim_start)
	{
		base.StartAction(time_since_anim_start);
	}
	//---------------------------------------------
	public override void UpdateAction(float delta_time, float time_since_anim_start)
	{
		m_CurrTime += delta_time;
		// The time check comes before moving, so the frame that passes m_EffectTime finishes
		// without moving.
		if (m_CurrTime > m_EffectTime)
		{
			FinishAction(time_since_anim_start);
			return;
		}

		// m_Speed itself is overwritten, so the configured starting speed does not survive a run.
		Vector3 new_speed = m_Speed + m_Gravity * delta_time;
		// Displacement uses the average of the old and new speed. Example: speed (0,5,0), gravity
		// (0,-10,0) and dt 0.1 give a new speed of (0,4,0) and a 0.45 step.
		Vector3 delt_pos = ((m_Speed + new_speed) * 0.5f) * delta_time;
		m_Speed = new_speed;

		Vector3 rotation_delta = m_RotationSpeed * delta_time;
		m_ObjectToManipulate.transform.position = delt_pos + m_ObjectToManipulate.transform.position;

		// Rotation is accumulated in local Euler angles and rebuilt into a quaternion each frame.
		Vector3 rot_euler = m_ObjectToManipulate.transform.localRotation.eulerAngles;
		rot_euler += rotation_delta;
		m_ObjectToManipulate.transform.localRotation = Quaternion.Euler(rot_euler);
	}
}
