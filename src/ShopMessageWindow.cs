using UnityEngine;

// the shop's "please wait" while the store answers
public class ShopMessageWindow : MonoBehaviour
{
	public void Show()
	{
		HUDButtonsManager.SetRendered(transform, true);
	}

	public void Hide()
	{
		HUDButtonsManager.SetRendered(transform, false);
	}
}
