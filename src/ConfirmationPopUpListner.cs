public interface ConfirmationPopUpListner
{
	void OnPopUpFinished(ConfirmationPopUp.EConfirmationPopUpResult result);
}
