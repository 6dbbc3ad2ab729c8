using System;
using UnityEngine;
using Xunit;

public class MapTests : GameTest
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

	static bool Enabled(string name)
	{
		return Host.Find(name).GetComponent<UIButton>().controlIsEnabled;
	}

	[Fact]
	public void HutPlaySpendsManaAndStartsItsLevel()
	{
		CampaignManager.GetPointer().SetIsWonForLevel(1001, true);
		Save.SetIntToSave(GameSaveManager.ESavedIntsTypes.ManaAmount, 7);
		Host.Load("Room1");
		Host.Wait(1.2f);
		Assert.True(OnScreen("Hut 1001 Won"));
		Assert.False(OnScreen("Hut 1003"));

		Host.Tap("Hut 1002");
		Assert.Equal("5", Text("Level Mana Cost"));
		Assert.Equal(Color.green, Host.Find("Level Mana Cost").GetComponent<SpriteText>().Color);
		Assert.True(OnScreen("Rune Icon 2 Sprite"));
		Host.Tap("Level Play");
		Host.Wait(0.1f);

		Assert.Equal("Level1002", Application.loadedLevelName);
		Restart();
		Assert.Equal(2, Save.GetIntToSave(GameSaveManager.ESavedIntsTypes.ManaAmount));
	}

	[Fact]
	public void PlayWithoutEnoughManaAsksForTheShop()
	{
		CampaignManager.GetPointer().SetIsWonForLevel(1001, true);
		Save.SetIntToSave(GameSaveManager.ESavedIntsTypes.ManaAmount, 3);
		Save.SetIntToSave(GameSaveManager.ESavedIntsTypes.CrystalsAmount, 5);
		Host.Load("Room1");
		Host.Wait(1.2f);
		Host.Tap("Hut 1002");
		Assert.Equal(Color.red, Host.Find("Level Mana Cost").GetComponent<SpriteText>().Color);
		Host.Tap("Level Play");

		Assert.Equal("Room1", Application.loadedLevelName);
		Assert.Equal("Not enough mana. Get more in the shop?", Text("Price PopUp Text"));
		Host.Tap("Price PopUp No");
		Assert.True(OnScreen("Level Play"));
		Assert.Equal(3, Save.GetIntToSave(GameSaveManager.ESavedIntsTypes.ManaAmount));

		// yes opens the shop; with the mana bought the question comes back and yes plays
		Host.Tap("Level Play");
		Host.Tap("Price PopUp Yes");
		Host.Tap("Buy 50 Mana");
		Host.Tap("Shop Close");
		Assert.Equal("Pay this price?", Text("Price PopUp Text"));
		Host.Tap("Price PopUp Yes");
		Host.Wait(0.1f);
		Assert.Equal("Level1002", Application.loadedLevelName);
		Assert.Equal(48, Save.GetIntToSave(GameSaveManager.ESavedIntsTypes.ManaAmount));
		Assert.Equal(0, Save.GetIntToSave(GameSaveManager.ESavedIntsTypes.CrystalsAmount));
	}

	[Fact]
	public void CrystalHutChargesRefillOverTime()
	{
		CampaignManager.GetPointer().SetIsWonForLevel(1001, true);
		for (int i = 0; i < 3; i++)
		{
			Host.Load("Room1");
			Host.Tap("Hut 1005");
			Host.Tap("Crystal Play");
			Assert.Equal("Level1005", Application.loadedLevelName);
		}
		Host.Load("Room1");
		Host.Tap("Hut 1005");
		Assert.False(Enabled("Crystal Play"));
		Assert.True(OnScreen("Crystal Speed Up"));
		Assert.Contains(Text("Crystal Next Charge"), new[] { "10:00", "9:59" });

		// speed-up: refused without the crystals
		Host.Tap("Crystal Speed Up");
		Assert.Equal("Not enough crystals. Get more in the shop?", Text("Price PopUp Text"));
		Host.Tap("Price PopUp No");

		// one interval later, as the saved date says
		GameSaveManager.PeriodicTimerData data = Save.GetPeriodicTimerData(EPeriodicTimers.Room1_Crystal1);
		DateTime full = PeriodicFeatureTimer.ToDateTime(data.next_full_charged_date, data.next_full_charged_time) - TimeSpan.FromMinutes(10);
		Save.SavePeriodicTimerData(EPeriodicTimers.Room1_Crystal1, PeriodicFeatureTimer.ToDate(full), PeriodicFeatureTimer.ToTime(full));
		Host.Load("Room1");
		Host.Tap("Hut 1005");
		Assert.True(Enabled("Crystal Play"));
		Assert.Equal(1, Host.Find("Hut 1005").GetComponent<MomCrystalHut>().Timer.GetNumCharges());

		// with no charge left, the speed-up fills every charge for the crystals
		Host.Tap("Crystal Play");
		Save.SetIntToSave(GameSaveManager.ESavedIntsTypes.CrystalsAmount, 6);
		Host.Load("Room1");
		Host.Tap("Hut 1005");
		Host.Tap("Crystal Speed Up");
		Assert.True(OnScreen("Crystal Fully Charged"));
		Assert.Equal(2, Save.GetIntToSave(GameSaveManager.ESavedIntsTypes.CrystalsAmount));
	}

	[Fact]
	public void MinigameHutUnlockedThenResting()
	{
		Save.SetIntToSave(GameSaveManager.ESavedIntsTypes.CrystalsAmount, 12);
		Save.SetIntToSave(GameSaveManager.ESavedIntsTypes.ManaAmount, 50);
		Host.Load("Library");
		Host.Wait(1.2f);
		Assert.Equal("10", Text("Hut 98001 Price"));
		Assert.Equal(Color.red, Host.Find("Hut 98002 Price").GetComponent<SpriteText>().Color);

		Host.Tap("Hut 98002");
		Host.Tap("Unlock Buy");
		Assert.True(OnScreen("Price PopUp Mana"));
		Host.Tap("Price PopUp No");
		Host.Tap("Unlock Exit");

		Host.Tap("Hut 98001");
		Assert.Equal("10", Text("Unlock Price"));
		Host.Tap("Unlock Buy");
		Assert.Equal(2, Save.GetIntToSave(GameSaveManager.ESavedIntsTypes.CrystalsAmount));
		Assert.False(OnScreen("Hut 98001 Price"));
		Assert.True(CampaignManager.GetPointer().GetLevelWithId(98001).IsUnlocked());

		Host.Tap("Hut 98001");
		Host.Tap("Minigame Play");
		Assert.Equal("Level98001", Application.loadedLevelName);
		Host.Wait(0.1f);
		Restart();
		Host.Load("Library");
		Host.Tap("Hut 98001");
		Assert.False(Enabled("Minigame Play"));
		Assert.Contains(Text("Minigame Time Left"), new[] { "30:00", "29:59" });
	}

	[Fact]
	public void PriceTagsFollowTheCounters()
	{
		Save.SetIntToSave(GameSaveManager.ESavedIntsTypes.CrystalsAmount, 20);
		Save.SetIntToSave(GameSaveManager.ESavedIntsTypes.ManaAmount, 95);
		Host.Load("Library");
		Host.Wait(1.2f);
		Host.Tap("Hut 98001");
		Host.Tap("Unlock Buy");
		Assert.Equal(Color.red, Host.Find("Hut 98003 Price").GetComponent<SpriteText>().Color);
		Host.Tap("Shop Button");
		Host.Tap("Buy 50 Mana");
		Assert.Equal(Color.green, Host.Find("Hut 98002 Price").GetComponent<SpriteText>().Color);
	}

	[Fact]
	public void MapButtons()
	{
		Host.Load("Room1");
		Assert.False(OnScreen("Library Button"));
		Host.Tap("Exit Button");
		Assert.Equal("Quit to the main menu?", Text("PopUp Text"));
		Host.Tap("PopUp No");
		Assert.Equal("Room1", Application.loadedLevelName);
		Host.Tap("Village Button");
		Assert.Equal("Shop", Application.loadedLevelName);

		CampaignManager.GetPointer().SetIsWonForLevel(2001, true);
		Host.Load("Room1");
		Host.Tap("Library Button");
		Assert.Equal("Library", Application.loadedLevelName);
		Host.Tap("Exit Button");
		Assert.Equal("Room1", Application.loadedLevelName);

		CampaignManager.GetPointer().SetIsWonForLevel(2001, false);
		Save.SetIntToSave(GameSaveManager.ESavedIntsTypes.ActiveRoomIdx, 2);
		Host.Load("Room1");
		Assert.True(OnScreen("Library Button"));
		Host.Tap("Exit Button");
		Host.Tap("PopUp Yes");
		Assert.Equal("MainMenu", Application.loadedLevelName);
	}
}
