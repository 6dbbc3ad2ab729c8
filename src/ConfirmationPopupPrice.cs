using UnityEngine;

// asks to pay a price in mana or crystals; when the player has not enough, yes opens the shop and the question
// comes back when the shop closes
public class ConfirmationPopupPrice : MonoBehaviour, ShopWindow_listner
{
	public static ConfirmationPopupPrice m_Singleton = null;

	public UIPanelBase m_Panel;
	public SpriteText m_PriceText;
	public SpriteText m_MessageText;
	public Renderer m_ManaIcon;
	public Renderer m_CrystalIcon;
	public UIButton m_YesButton;

	public Color m_EnoughColor = Color.green;
	public Color m_NotEnoughColor = Color.red;

	private int m_Price;
	private bool m_IsPriceInMana;
	private bool m_TakePrice;
	private ConfirmationPopUpListner m_Listner;

	void Awake()
	{
		m_Singleton = this;
	}

	void OnDestroy()
	{
		if (m_Singleton == this)
			m_Singleton = null;
	}

	public void Display(int price, bool is_price_in_mana, ConfirmationPopUpListner listner)
	{
		Display(price, is_price_in_mana, listner, false);
	}

	// take_price: the price is taken here on yes; else the listener spends it
	public void Display(int price, bool is_price_in_mana, ConfirmationPopUpListner listner, bool take_price)
	{
		m_Price = price;
		m_IsPriceInMana = is_price_in_mana;
		m_TakePrice = take_price;
		m_Listner = listner;
		Show();
	}

	private GameSaveManager.ESavedIntsTypes GetResource()
	{
		return m_IsPriceInMana ? GameSaveManager.ESavedIntsTypes.ManaAmount : GameSaveManager.ESavedIntsTypes.CrystalsAmount;
	}

	private bool HasEnough()
	{
		return GameSaveManager.GetPointer().GetIntToSave(GetResource()) >= m_Price;
	}

	private void Show()
	{
		bool enough = HasEnough();
		m_PriceText.Text = m_Price.ToString();
		m_PriceText.Color = enough ? m_EnoughColor : m_NotEnoughColor;
		string text_id = enough ? "pay_price_id" : (m_IsPriceInMana ? "not_enough_mana_id" : "not_enough_crystals_id");
		m_MessageText.Text = LocalizationSystem.m_Singleton.GetLocalizedString(text_id);
		m_ManaIcon.enabled = m_IsPriceInMana;
		m_CrystalIcon.enabled = !m_IsPriceInMana;
		m_YesButton.controlIsEnabled = enough || ShopWindow.m_Singleton != null;
		m_Panel.BringIn();
	}

	public void OnYesClicked()
	{
		if (!HasEnough())
		{
			m_Panel.Dismiss();
			ShopWindow.m_Singleton.ShowWindowWithTab(m_IsPriceInMana ? ShopWindow.ETabs.ManaTab : ShopWindow.ETabs.RubiesTab, this);
			return;
		}
		if (m_TakePrice)
		{
			GameSaveManager save = GameSaveManager.GetPointer();
			save.SetIntToSave(GetResource(), save.GetIntToSave(GetResource()) - m_Price);
		}
		Finish(ConfirmationPopUp.EConfirmationPopUpResult.Confirm);
	}

	public void OnNoClicked()
	{
		Finish(ConfirmationPopUp.EConfirmationPopUpResult.Cancel);
	}

	public void OnShopWindowClosed()
	{
		Show();
	}

	private void Finish(ConfirmationPopUp.EConfirmationPopUpResult result)
	{
		m_Panel.Dismiss();
		ConfirmationPopUpListner listner = m_Listner;
		m_Listner = null;
		if (listner != null)
			listner.OnPopUpFinished(result);
	}
}
