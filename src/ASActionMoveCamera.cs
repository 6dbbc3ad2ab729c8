/*
 * Zooms the main orthographic camera in by m_ZoomMax while sliding it horizontally toward
 * m_MoveToPlace. StartAction captures the camera's size and position and derives the target size
 * and shrink rate. It also derives a unit direction on the XZ plane. UpdateAction shrinks the size
 * at a constant rate and offsets the position by an amount tied to that shrink. It finishes after
 * m_MoveTime.
 */
using UnityEngine;

public class ASActionMoveCamera : ASActionBase 
{
	public float m_ZoomMax = 2.0f;
	public Transform m_MoveToPlace;
	public float m_MoveTime = 1.0f;
	
	private float m_StartOrthoSize = 1.0f;
	private float m_DestOrthoSize = 1.0f;
	private float m_CurrOrthoSize = 1.0f;
	private float m_SizeChangeSpeed = 1.0f; // per second
	
	private Vector3 m_StartPosition = Vector3.zero;
	private Vector3 m_MoveDir = Vector3.zero;
	private float m_MoveDist = 0.0f;
	private float m_CurrTime = 0.0f;
	
	private Camera m_Camera;

	//---------------------------------------------
	protected override void StartAction(float time_since_anim_start)
	{
		base.StartAction(time_since_anim_start);

		m_Camera = Camera.mainCamera;
		
		m_StartOrthoSize = m_Camera.orthographicSize;
		m_StartPosition = m_Camera.transform.position;
		
		m_CurrOrthoSize = m_StartOrthoSize;
		// Example: a size of 5 with m_ZoomMax 2 gives a target of 2.5.
		m_DestOrthoSize = m_StartOrthoSize / m_ZoomMax;
		// The rate is chosen so the target size is reached in m_MoveTime seconds; in the example
		// above over 1 second, it is 2.5 units per second.
		m_SizeChangeSpeed = (m_StartOrthoSize - m_DestOrthoSize) / m_MoveTime;
		
		m_MoveDir = m_MoveToPlace.transform.position - m_StartPosition;
		// The height is dropped before normalizing, so the camera keeps its Y and m_MoveDist is
		// the horizontal distance.
		m_MoveDir.y = 0.0f;
		m_MoveDist = m_MoveDir.magnitude;
		m_MoveDir.Normalize();
	}
	//---------------------------------------------
	public override void UpdateAction(float delta_time, float time_since_anim_start)
	{
		// Advances by Unity's Time.deltaTime, not the delta_time argument.
		m_CurrTime	+= Time.deltaTime;
		
		bool finished = false;
		if (m_CurrTime > m_MoveTime)
		{
			m_CurrTime = m_MoveTime;
			finished = true;
		}
		
		m_CurrOrthoSize -= m_SizeChangeSpeed * Time.deltaTime;
		if (m_CurrOrthoSize < m_DestOrthoSize)
		{
			m_CurrOrthoSize = m_DestOrthoSize;
		}
		
		m_Camera.orthographicSize = m_CurrOrthoSize;
		
		// The travel is twice the size already lost, capped by the full distance. Example: the
		// size drops from 5 to 4, giving 2 units of travel.
		float pos_change = 2.0f*(m_StartOrthoSize - m_CurrOrthoSize);
		if (pos_change > m_MoveDist)
			pos_change = m_MoveDist;
		
		// A second cap keeps travel no further than a linear share of the distance by elapsed
		// time; the smaller of the two caps is used.
		float t = m_MoveDist*(m_CurrTime/ m_MoveTime);
		if (pos_change > t)
			pos_change = t;
		
		m_Camera.transform.position = m_StartPosition	+ m_MoveDir * pos_change;
		
		if (finished)
			FinishAction(time_since_anim_start);   
	}
}
