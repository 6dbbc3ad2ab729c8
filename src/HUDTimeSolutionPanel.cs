using UnityEngine;

// the HUD panel with the solution button and the price of extra time
public class HUDTimeSolutionPanel : MonoBehaviour
{
	public static HUDTimeSolutionPanel m_Singleton = null;

	public UIButton m_SolutionButton;
	public int m_AdditionalTimeCost = 3;
	public int m_AdditionalTimeToBuy = 20;

	void Awake()
	{
		m_Singleton = this;
	}

	void Start()
	{
		HUDButtonsManager.SetRendered(transform, false);
	}

	void OnDestroy()
	{
		if (m_Singleton == this)
			m_Singleton = null;
	}

	public void SetSolutionButtonEnabled(bool enabled)
	{
		if (m_SolutionButton != null)
			m_SolutionButton.controlIsEnabled = enabled;
	}

	// shown once the level's items have been presented
	public void OnPresentingLevelItemsFinished()
	{
		HUDButtonsManager.SetRendered(transform, true);
	}

	// EZ GUI handler of the solution button
	public void OnSolutionClicked()
	{
		TDLevelManager.m_Singleton.TurnOnSolutionShower();
	}

	public int GetAdditionalTimeCost()
	{
		return m_AdditionalTimeCost;
	}

	public int GetAdditionalTimeToBuy()
	{
		return m_AdditionalTimeToBuy;
	}
}
