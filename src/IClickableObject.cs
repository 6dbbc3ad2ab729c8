using UnityEngine;

// a scene object TDClickManager reports touches to (its collider is what the touch hits)
public class IClickableObject : MonoBehaviour
{
	// true: only whole clicks are reported, no mouse down / drag
	protected internal bool m_ReactOnlyToClicks = false;
	private bool m_Clickable = true;

	public virtual void Start()
	{
	}

	public virtual void OnDestroy()
	{
	}

	public virtual bool HandleObjectClicked(TDClickManager.CTouch touch_info)
	{
		return false;
	}

	public virtual bool HandleMouseDown(TDClickManager.CTouch touch_info)
	{
		return false;
	}

	public virtual bool HandleMouseDrag(TDClickManager.CTouch touch_info)
	{
		return false;
	}

	public void SetClickable(bool clickable)
	{
		m_Clickable = clickable;
	}

	public bool IsClickable()
	{
		return m_Clickable;
	}
}
