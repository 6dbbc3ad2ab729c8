// told when a tutorial's texts have all been shown
public interface TutorialTextDisplayControlListner
{
	void OnAllTextsFinished();
}
