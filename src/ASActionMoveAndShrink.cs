/*
 * Moves an object toward m_MovePlace while scaling and rotating it over m_MoveTime seconds.
 * StartAction picks the target, from the served transform if none is assigned, and applies the
 * optional show, detach and rotation steps. It then captures the start position and scale. Each
 * UpdateAction computes progress t in [0, 1] from the action's own elapsed time and interpolates
 * from those captured values. The action finishes on the first frame where t would pass 1.
 */
using UnityEngine;

public class ASActionMoveAndShrink : ASActionBase 
{
	public Transform m_ObjectToManipulate;
	public ASActionObjectServer m_SpriteToManipulate_server;
	public Transform m_MovePlace;
	/// <summary>
	/// By default a factor applied to the start scale; with m_ShringMulIsAbsoluteSize it is the
	/// final uniform scale.
	/// </summary>
	public float m_ShrinkToSizeMultipl = 0.1f;
	public bool m_ShringMulIsAbsoluteSize;
	private float m_CurrTime = 0.0f;
	public float m_MoveTime = 1.0f;

	private Vector3 m_StartPosition = Vector3.zero;
	private Vector3 m_StartSize = Vector3.zero;
	public bool m_EnableRendOnStart = false;
	public bool m_DisableRendOnEnd = false;
	public bool m_DetachFromParentOnStart = false;
	public bool m_SetNewObectsRotationOnStart = false;
	public Vector3 m_NewObectsRotationOnStart = Vector3.zero;
	public float m_RotateByDegreese = 0.0f;
	/// <summary>
	/// Tracks how much of m_RotateByDegreese has already been applied, so each frame rotates only
	/// by the difference.
	/// </summary>
	private float m_AppliedRotation = 0.0f;
	public bool m_RotateByX = false;
	public bool m_RotateByZ = false;

	// methods
	
	//---------------------------------------------
	protected override void StartAction(float time_since_anim_start)
	{
		base.StartAction(time_since_anim_start);

		// The server is used only when no transform was assigned directly.
		if (m_ObjectToManipulate == null)
			m_ObjectToManipulate = m_SpriteToManipulate_server.ServedTransform;

		if (m_EnableRendOnStart)
			HUDButtonsManager.SetRendered(m_ObjectToManipulate.transform, true);

		if (m_DetachFromParentOnStart)
			m_ObjectToManipulate.transform.parent = null;
		if (m_SetNewObectsRotationOnStart)
			m_ObjectToManipulate.transform.rotation = Quaternion.Euler(m_NewObectsRotationOnStart);

		// The start values are captured after the detach and rotation steps, so interpolation
		// begins from the object's state after those changes.
		m_StartPosition = m_ObjectToManipulate.transform.position;
		m_StartSize = m_ObjectToManipulate.transform.localScale;
	}
	//---------------------------------------------
	public override void UpdateAction(float delta_time, float time_since_anim_start)
	{
		m_CurrTime += delta_time;
		// Example: m_MoveTime 1 and 0.5 seconds elapsed gives t = 0.5; any value past 1 is clamped
		// and marks the last frame.
		float t = m_CurrTime / m_MoveTime;
		bool finished = false;
		if (t > 1.0f)
		{
			t = 1.0f;
			finished = true;
		}

		// The target position is read every frame, so a moving m_MovePlace is followed.
		Vector3 pos = Vector3.Lerp (m_StartPosition, m_MovePlace.transform.position, t);
		// Example: with the default 0.1 at t = 0.5, mul is 0.55, and the scale is 55% of the start
		// scale.
		float mul = Mathf.Lerp(1.0f, m_ShrinkToSizeMultipl, t);
		Vector3 new_size = mul * m_StartSize;
		if (m_ShringMulIsAbsoluteSize)
		{
			// Absolute mode blends the start scale toward (m, m, m) instead of multiplying it.
			new_size = Vector3.Lerp(m_StartSize, new Vector3(m_ShrinkToSizeMultipl, m_ShrinkToSizeMultipl, m_ShrinkToSizeMultipl), t);
		}

		m_ObjectToManipulate.transform.position = pos;
		m_ObjectToManipulate.transform.localScale = new_size;

		// Example: 90 degrees at t = 0.5 is 45 applied in total; if 30 was applied before, this
		// frame rotates by 15.
		float new_rotation = m_RotateByDegreese*t;
		float delta_rot = new_rotation - m_AppliedRotation;
		m_AppliedRotation = new_rotation;

		// Only one axis is used: X, otherwise Z, and Y when neither flag is set.
		if (m_RotateByX)
			m_ObjectToManipulate.transform.Rotate(new Vector3(delta_rot, 0.0f, 0.0f));
		else if (m_RotateByZ)
			m_ObjectToManipulate.transform.Rotate(new Vector3(0.0f, 0.0f, delta_rot));
		else
			m_ObjectToManipulate.transform.Rotate(new Vector3(0.0f, delta_rot, 0.0f));

		if (finished)
		{
			if (m_DisableRendOnEnd)
				HUDButtonsManager.SetRendered(m_ObjectToManipulate.transform, false);

			FinishAction(time_since_anim_start);
		}
	}
}
