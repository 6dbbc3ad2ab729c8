using UnityEngine;

// the level's restart button; in the purchasable restarts mode each restart of the board spends one of a limited number,
// shown on its tablet
public class HUDRestartButton : MonoBehaviour
{
	public static HUDRestartButton m_Singleton = null;

	public Transform m_Tablet;
	public SpriteText m_RestartsText;

	private UIButton m_Button;
	private bool m_PurcheasableRestartsMode = false;
	private int m_RestartsLeft = 0;
	private int m_TotalRestartsOnLevel = 0;

	public int NumRestartsLeft
	{
		get { return m_RestartsLeft; }
	}

	public int TotalRestartsOnLevel
	{
		get { return m_TotalRestartsOnLevel; }
	}

	void Awake()
	{
		m_Singleton = this;
	}

	void Start()
	{
		m_Button = (UIButton)GetComponent(typeof(UIButton));
		if (!m_PurcheasableRestartsMode)
			HUDButtonsManager.SetRendered(m_Tablet, false);
	}

	void OnDestroy()
	{
		if (m_Singleton == this)
			m_Singleton = null;
	}

	// with no restart left the button can't be used
	void Update()
	{
		if (m_PurcheasableRestartsMode && m_RestartsLeft <= 0)
			m_Button.controlIsEnabled = false;
	}

	public void EnablePurcheasableRestartsMode(int start_repeats)
	{
		m_PurcheasableRestartsMode = true;
		m_RestartsLeft = start_repeats;
		m_TotalRestartsOnLevel = start_repeats;
		HUDButtonsManager.SetRendered(m_Tablet, true);
		UpdateVisualization();
	}

	public void AddRestarts(int num)
	{
		m_RestartsLeft += num;
		m_TotalRestartsOnLevel += num;
		UpdateVisualization();
	}

	// EZ GUI handler of the restart button
	public void OnRestartClicked()
	{
		if (m_PurcheasableRestartsMode)
		{
			if (m_RestartsLeft <= 0)
				return;
			--m_RestartsLeft;
			UpdateVisualization();
		}
		HUDButtonsManager.m_Singleton.OnRestartClicked();
	}

	private void UpdateVisualization()
	{
		m_RestartsText.Text = m_RestartsLeft.ToString();
	}
}
