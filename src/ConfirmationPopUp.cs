using UnityEngine;

// a yes/no question
public class ConfirmationPopUp : MonoBehaviour
{
	public enum EConfirmationPopUpResult
	{
		Confirm,
		Cancel,
		// the yes, as each caller names it
		Success = Confirm,
		MM_IdQuit_Yes = Confirm,
		MM_1ResourceConfirm_Yes = Confirm,
	}

	public static ConfirmationPopUp m_Singleton = null;

	public UIPanelBase m_Panel;
	public SpriteText m_Text;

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

	public void Display(string text_id, ConfirmationPopUpListner listner)
	{
		m_Listner = listner;
		m_Text.Text = LocalizationSystem.m_Singleton.GetLocalizedString(text_id);
		m_Panel.BringIn();
	}

	public void OnYesClicked()
	{
		Finish(EConfirmationPopUpResult.Confirm);
	}

	public void OnNoClicked()
	{
		Finish(EConfirmationPopUpResult.Cancel);
	}

	private void Finish(EConfirmationPopUpResult result)
	{
		m_Panel.Dismiss();
		ConfirmationPopUpListner listner = m_Listner;
		m_Listner = null;
		if (listner != null)
			listner.OnPopUpFinished(result);
	}
}
