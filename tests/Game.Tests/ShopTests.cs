using UnityEngine;
using Xunit;

public class ShopTests : GameTest
{
	static GameSaveManager Save { get { return GameSaveManager.GetPointer(); } }

	static string Text(string name)
	{
		return Host.Find(name).GetComponent<SpriteText>().Text;
	}

	static bool OnScreen(string name)
	{
		return Host.Shown().Exists(go => go.name == name);
	}

	[Fact]
	public void ManaBoughtForCrystals()
	{
		Save.SetIntToSave(GameSaveManager.ESavedIntsTypes.CrystalsAmount, 12);
		Host.Load("Room1");
		Host.Tap("Shop Button");
		Assert.Equal(0f, Time.timeScale);
		Host.Tap("Buy 120 Mana");
		Assert.Equal("120", Text("Mana Counter"));
		Assert.Equal("2", Text("Crystals Counter"));

		Assert.False(Host.Find("Buy 120 Mana").GetComponent<UIButton>().controlIsEnabled);
		Host.Find("Mana 120").GetComponent<ShopWindowBuyManaControl>().OnClicked();
		Assert.Equal(2, Save.GetIntToSave(GameSaveManager.ESavedIntsTypes.CrystalsAmount));

		Host.Tap("Shop Close");
		Assert.False(OnScreen("Buy 50 Mana"));
		Assert.Equal(1f, Time.timeScale);
		Restart();
		Assert.Equal(120, Save.GetIntToSave(GameSaveManager.ESavedIntsTypes.ManaAmount));
		Assert.Equal(2, Save.GetIntToSave(GameSaveManager.ESavedIntsTypes.CrystalsAmount));
	}

	[Fact]
	public void CrystalsFromTheStore()
	{
		Host.Load("Room1");
		Host.Tap("Shop Button");
		Host.Tap("Crystals Tab Button");
		Assert.Equal("Connecting...", Text("Shop Info"));
		Assert.False(OnScreen("Buy 100 Crystals"));

		GameStoreManager.GetPointer().SetProductList(new[] { "com.qualavo.furries.crystals1" });
		Host.Tap("Buy 100 Crystals");
		Assert.Equal("The purchase was not completed", Text("Shop Error"));
		Assert.Equal("0", Text("Crystals Counter"));

		GameStoreManager.GetPointer().SetPurchasesPaid(true);
		Host.Tap("Buy 100 Crystals");
		Assert.Equal("Thank you for your purchase!", Text("Shop Error"));
		Assert.Equal("100", Text("Crystals Counter"));
		Host.Wait(0.1f);
		Restart();
		Assert.Equal(100, Save.GetIntToSave(GameSaveManager.ESavedIntsTypes.CrystalsAmount));
		Assert.Equal(1, Save.GetIntToSave(GameSaveManager.ESavedIntsTypes.SomethingFromStorePurcheased));
	}

	[Fact]
	public void VideoButtonOffWithoutVideo()
	{
		Host.Load("Room1");
		Host.Tap("Shop Button");
		Host.Tap("Crystals Tab Button");
		GameStoreManager.GetPointer().SetProductList(new[] { "com.qualavo.furries.crystals1" });
		Host.Wait(3f);
		Assert.True(OnScreen("Watch Video"));
		Assert.False(Host.Find("Watch Video").GetComponent<UIButton>().controlIsEnabled);
	}
}
