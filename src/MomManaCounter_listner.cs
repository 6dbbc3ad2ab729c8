public interface MomManaCounter_listner
{
	void OnManaAmountChanged();
}
