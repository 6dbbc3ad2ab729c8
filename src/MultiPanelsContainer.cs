using UnityEngine;

// panels brought in one after another (the steps of an end-of-level window's animation)
public class MultiPanelsContainer : MonoBehaviour
{
	public UIPanelBase[] m_Panels = new UIPanelBase[0];
	public float m_Interval = 0.5f;

	private int m_NextPanel = -1;
	private float m_TimeToNextPanel;

	public void BringIn()
	{
		BringIn(0, 0f);
	}

	// the panels from panel_idx on, the first after the delay
	public void BringIn(int panel_idx, float delay)
	{
		m_NextPanel = panel_idx;
		m_TimeToNextPanel = delay;
		if (delay <= 0f)
			BringInNextPanels(0f);
	}

	// back to the first step: the later panels dismissed
	public void BringInBack()
	{
		m_NextPanel = -1;
		for (int i = 1; i < m_Panels.Length; i++)
			m_Panels[i].Dismiss();
		if (m_Panels.Length > 0)
			m_Panels[0].StartTransition(UIPanelManager.SHOW_MODE.BringInBack);
	}

	void Update()
	{
		BringInNextPanels(TimeManagerTD.GetPointer().GetRealTimeDelta());
	}

	private void BringInNextPanels(float delta_time)
	{
		if (m_NextPanel < 0 || m_NextPanel >= m_Panels.Length)
			return;
		m_TimeToNextPanel -= delta_time;
		if (m_TimeToNextPanel > 0f)
			return;
		m_Panels[m_NextPanel].BringIn();
		m_NextPanel++;
		m_TimeToNextPanel = m_Interval;
	}
}
