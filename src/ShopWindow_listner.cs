public interface ShopWindow_listner
{
	void OnShopWindowClosed();
}
