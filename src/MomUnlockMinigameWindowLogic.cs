using UnityEngine;

// buys a locked minigame hut for good, for crystals or mana as its level says
public class MomUnlockMinigameWindowLogic : MonoBehaviour, ConfirmationPopUpListner
{
	public static MomUnlockMinigameWindowLogic m_Singleton = null;

	public SpriteText m_PriceText;
	public Renderer m_ManaIcon;
	public Renderer m_CrystalIcon;

	public Color m_CanAffordColor = Color.green;
	public Color m_CannotAffordColor = Color.red;

	private MomMinigameHut m_SelectedHut;
	private int m_DisplayedLevelId = -1;
	private int m_Price;
	private bool m_IsPriceInCrystals;

	void Awake()
	{
		m_Singleton = this;
	}

	void OnDestroy()
	{
		if (m_Singleton == this)
			m_Singleton = null;
	}

	public void SetLevel(int level_id, MomMinigameHut hut)
	{
		m_SelectedHut = hut;
		m_DisplayedLevelId = level_id;
		CampaignLvl level = CampaignManager.GetPointer().GetLevelWithId(level_id);
		m_Price = level.m_UnlockCost;
		m_IsPriceInCrystals = level.m_UnlockType == CampaignLvl.EUnlockType.UnlockForCrystals;

		m_PriceText.Text = m_Price.ToString();
		m_PriceText.Color = CanAfford() ? m_CanAffordColor : m_CannotAffordColor;
		m_ManaIcon.enabled = !m_IsPriceInCrystals;
		m_CrystalIcon.enabled = m_IsPriceInCrystals;

		MomHUDLogic.m_Singleton.SetActivePanels((int)MomHUDLogic.PanelFlags.BuyMinigameOrBookWindow);
	}

	private bool CanAfford()
	{
		if (m_IsPriceInCrystals)
			return MomCrystalsCounter.m_Singleton.CrystalsAmount >= m_Price;
		return MomManaCounter.m_Singleton.ManaAmount >= m_Price;
	}

	public void OnBuyClicked()
	{
		if (!CanAfford())
		{
			MomHUDLogic.m_Singleton.SetActivePanels(0);
			ConfirmationPopupPrice.m_Singleton.Display(m_Price, !m_IsPriceInCrystals, this, false);
			return;
		}

		if (m_IsPriceInCrystals)
			MomCrystalsCounter.m_Singleton.CrystalsAmount -= m_Price;
		else
			MomManaCounter.m_Singleton.ManaAmount -= m_Price;
		m_SelectedHut.OnPurcheased();
		OnExitClicked();
	}

	public void OnExitClicked()
	{
		MomHUDLogic.m_Singleton.SetActivePanelsToStartPanels();
	}

	public void OnPopUpFinished(ConfirmationPopUp.EConfirmationPopUpResult result)
	{
		if (result == ConfirmationPopUp.EConfirmationPopUpResult.Confirm)
		{
			OnBuyClicked();
		}
		else
		{
			SetLevel(m_DisplayedLevelId, m_SelectedHut);
		}
	}
}
