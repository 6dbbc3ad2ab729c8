using UnityEngine;

// the map camera: a drag on the screen moves it over the map; a tutorial can send it over a point instead
public class CameraMoverOnTouch : MonoBehaviour
{
	public static CameraMoverOnTouch m_Singleton = null;

	private bool m_MovingToScriptedPoint = false;
	private Vector3 m_ScriptedPoint;
	private float m_ScriptedSpeed;
	private Vector3 m_LastTouchPos;

	//---------------------------------------------
	void Awake()
	{
		m_Singleton = this;
	}
	//---------------------------------------------
	void OnDestroy()
	{
		if (m_Singleton == this)
			m_Singleton = null;
	}
	//---------------------------------------------
	public void Enable()
	{
		enabled = true;
	}
	//---------------------------------------------
	// speed in world units a second; touches don't move the camera meanwhile
	public void MoveToScriptedPoint(Vector3 position, float speed)
	{
		m_ScriptedPoint = new Vector3(position.x, transform.position.y, position.z);
		m_ScriptedSpeed = speed;
		m_MovingToScriptedPoint = true;
	}
	//---------------------------------------------
	void Update()
	{
		if (m_MovingToScriptedPoint)
		{
			Vector3 to_point = m_ScriptedPoint - transform.position;
			float step = m_ScriptedSpeed * Time.deltaTime;
			if (to_point.magnitude <= step)
			{
				transform.position = m_ScriptedPoint;
				m_MovingToScriptedPoint = false;
			}
			else
				transform.position = transform.position + to_point.normalized * step;
			return;
		}

		Camera cam = (Camera)GetComponent(typeof(Camera));
		if (Input.GetMouseButtonDown(0))
			m_LastTouchPos = Input.mousePosition;
		else if (Input.GetMouseButton(0))
		{
			Vector3 delta = cam.ScreenToWorldPoint(m_LastTouchPos) - cam.ScreenToWorldPoint(Input.mousePosition);
			delta.y = 0.0f;
			transform.position = transform.position + delta;
			m_LastTouchPos = Input.mousePosition;
		}
	}
}
