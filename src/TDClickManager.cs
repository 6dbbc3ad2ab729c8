using UnityEngine;

// turns the screen's touches into calls on the IClickableObject the touch hits
public class TDClickManager : MonoBehaviour
{
	public class CTouch
	{
		public Vector2 position;
		// a handler clears it to swallow the touch: no click is reported when it ends
		public bool report_touch = true;
	}

	public static TDClickManager m_Singleton = null;

	private IClickableObject m_UnprocessedListner;
	private IClickableObject m_PressedObject;
	private CTouch m_Touch;

	void Awake()
	{
		m_Singleton = this;
	}

	void OnDestroy()
	{
		if (m_Singleton == this)
			m_Singleton = null;
	}

	// told of the clicks no object handled
	public void SetUnprocessedListner(IClickableObject listner)
	{
		m_UnprocessedListner = listner;
	}

	void Update()
	{
		// while the game is paused, or a victory or defeat panel is up, the touches belong to the panels
		if (Time.timeScale == 0f || (HUDSettingsPanelLogic.m_Singleton != null && HUDSettingsPanelLogic.m_Singleton.MainPanelDisplayed))
			m_Touch = null;
		else if (Input.GetMouseButtonDown(0))
		{
			m_Touch = new CTouch();
			m_Touch.position = new Vector2(Input.mousePosition.x, Input.mousePosition.y);
			m_PressedObject = GetObjectAt(m_Touch.position);
			if (m_PressedObject != null && !m_PressedObject.m_ReactOnlyToClicks)
				m_PressedObject.HandleMouseDown(m_Touch);
		}
		else if (Input.GetMouseButton(0) && m_Touch != null)
		{
			m_Touch.position = new Vector2(Input.mousePosition.x, Input.mousePosition.y);
			IClickableObject touched_object = GetObjectAt(m_Touch.position);
			if (touched_object != null && !touched_object.m_ReactOnlyToClicks)
				touched_object.HandleMouseDrag(m_Touch);
		}
		else if (Input.GetMouseButtonUp(0) && m_Touch != null)
		{
			m_Touch.position = new Vector2(Input.mousePosition.x, Input.mousePosition.y);
			if (m_Touch.report_touch)
				ReportClick(m_Touch);
			m_Touch = null;
			m_PressedObject = null;
		}
	}

	// a click is a touch that starts and ends on the same object
	private void ReportClick(CTouch touch)
	{
		IClickableObject clicked_object = GetObjectAt(touch.position);
		bool processed = false;
		if (clicked_object != null && clicked_object == m_PressedObject)
			processed = clicked_object.HandleObjectClicked(touch);

		if (!processed && m_UnprocessedListner != null)
			m_UnprocessedListner.HandleObjectClicked(touch);
	}

	private IClickableObject GetObjectAt(Vector2 screen_pos)
	{
		if (GameCameraLogic.m_Singleton == null)
			return null;

		Ray ray = GameCameraLogic.m_Singleton.GetCamera().ScreenPointToRay(new Vector3(screen_pos.x, screen_pos.y, 0f));
		RaycastHit hit;
		if (!Physics.Raycast(ray, out hit))
			return null;

		IClickableObject clickable = (IClickableObject)hit.collider.GetComponent(typeof(IClickableObject));
		if (clickable == null || !clickable.enabled || !clickable.IsClickable())
			return null;
		return clickable;
	}
}
