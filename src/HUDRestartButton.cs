using UnityEngine;

// the level's restart button; in the purchasable restarts mode each restart of the board spends one of a limited number,
// shown on its tablet; with none left the button buys more for crystals
public class HUDRestartButton : MonoBehaviour, ConfirmationPopUpListner
{
	public static HUDRestartButton m_Singleton = null;

	public Transform m_Tablet;
	public SpriteText m_RestartsText;
	public int m_RestartsPrice;
	public int m_RestartsToBuy;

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
		if (!m_PurcheasableRestartsMode)
			HUDButtonsManager.SetRendered(m_Tablet, false);
	}

	void OnDestroy()
	{
		if (m_Singleton == this)
			m_Singleton = null;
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
			{
				BuyRestarts();
				return;
			}
			--m_RestartsLeft;
			UpdateVisualization();
		}
		HUDButtonsManager.m_Singleton.OnRestartClicked();
	}

	// the board restarts on one of the bought restarts
	private void BuyRestarts()
	{
		GameSaveManager save = GameSaveManager.GetPointer();
		int crystals_count = save.GetIntToSave(GameSaveManager.ESavedIntsTypes.CrystalsAmount);
		if (crystals_count >= m_RestartsPrice)
		{
			save.SetIntToSave(GameSaveManager.ESavedIntsTypes.CrystalsAmount, crystals_count - m_RestartsPrice);
			AddRestarts(m_RestartsToBuy);
			OnRestartClicked();
		}
		else
			ConfirmationPopupPrice.m_Singleton.Display(m_RestartsPrice, false, this);
	}

	public void OnPopUpFinished(ConfirmationPopUp.EConfirmationPopUpResult result)
	{
		if (result == ConfirmationPopUp.EConfirmationPopUpResult.Confirm)
			OnRestartClicked();
	}

	private void UpdateVisualization()
	{
		m_RestartsText.Text = m_RestartsLeft.ToString();
	}
}
