using UnityEngine;

// a HUD whose bottom panels are shown by a mask of panel flags
public class HUDLogicBase : MonoBehaviour
{
	protected int m_ActiveBottomPanelsMask = 0;

	protected virtual void Awake()
	{
	}

	protected virtual void Start()
	{
	}

	public virtual void Update()
	{
	}

	protected virtual void OnDestroy()
	{
	}

	public virtual void SetActivePanels(int new_panels_mask)
	{
		m_ActiveBottomPanelsMask = new_panels_mask;
	}

	public virtual void SetActivePanelsToStartPanels()
	{
		SetActivePanels(0);
	}

	protected void ShowBottomPanelIfNeeded(int new_panels_mask, int panel_flag, UIInteractivePanel panel)
	{
		if (panel == null)
			return;
		if ((new_panels_mask & panel_flag) != 0 && (m_ActiveBottomPanelsMask & panel_flag) == 0)
			panel.BringIn();
	}

	protected void HideBottomPanelIfNeeded(int new_panels_mask, int panel_flag, UIInteractivePanel panel)
	{
		if (panel == null)
			return;
		if ((new_panels_mask & panel_flag) == 0 && (m_ActiveBottomPanelsMask & panel_flag) != 0)
			panel.Dismiss();
	}
}
