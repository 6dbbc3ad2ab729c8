public interface MomCrystalsCounter_listner
{
	void OnCrystalsAmountChanged();
}
