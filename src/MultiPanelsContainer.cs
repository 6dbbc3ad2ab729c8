using UnityEngine;

// the steps of an end-of-level window's animation: the first panel comes in, later ones on request
public class MultiPanelsContainer : MonoBehaviour
{
	public UIPanelBase[] m_Panels = new UIPanelBase[0];

	private int m_PanelToBringIn = -1;
	private float m_TimeToBringIn;

	public void BringIn()
	{
		BringIn(0, 0f);
	}

	public void BringIn(int panel_idx, float delay)
	{
		m_PanelToBringIn = panel_idx;
		m_TimeToBringIn = delay;
		BringInPanelIfTime(0f);
	}

	// back to the first step: the later ones dismissed
	public void BringInBack()
	{
		m_PanelToBringIn = -1;
		for (int i = 1; i < m_Panels.Length; i++)
			m_Panels[i].Dismiss();
		if (m_Panels.Length > 0)
			m_Panels[0].StartTransition(UIPanelManager.SHOW_MODE.BringInBack);
	}

	void Update()
	{
		BringInPanelIfTime(TimeManagerTD.GetPointer().GetRealTimeDelta());
	}

	private void BringInPanelIfTime(float delta_time)
	{
		if (m_PanelToBringIn < 0)
			return;
		m_TimeToBringIn -= delta_time;
		if (m_TimeToBringIn > 0f)
			return;
		if (m_PanelToBringIn < m_Panels.Length)
			m_Panels[m_PanelToBringIn].BringIn();
		m_PanelToBringIn = -1;
	}
}
