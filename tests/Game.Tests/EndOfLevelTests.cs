using UnityEngine;
using Xunit;
using S = GameSaveManager.ESavedIntsTypes;

// the end of a level: the victory, defeat, time-up and pause panels, their pop-ups, and the sound switch
public class EndOfLevelTests : GameTest
{
	static int Saved(S what) { return GameSaveManager.GetPointer().GetIntToSave(what); }
	static void Save(S what, int val) { GameSaveManager.GetPointer().SetIntToSave(what, val); }
	static bool Shown(string name) { GameObject go = Host.Find(name); return go != null && Host.Shown().Contains(go); }
	static string Text(string name) { return Host.Find(name).GetComponent<SpriteText>().Text; }

	static void StartLevel(int id)
	{
		Host.Load("Level" + id);
		Host.Wait(5f);
	}

	[Fact]
	public void Victory_GrantsTheAwardOnce_ContinueGoesToTheMap()
	{
		StartLevel(1001);
		TDLevelManager.m_Singleton.Victory();
		Host.Wait(1f);
		Assert.Equal("+10", Text("Win Award Amount"));
		Assert.True(Shown("Win Mana Symbol"));
		Assert.False(Shown("Win Bonus Amount"));
		Assert.Equal(10, Saved(S.ManaAmount));
		Assert.True(CampaignManager.GetPointer().GetLevelWithId(1001).IsWon());
		// behind the panel a cannon takes no touch
		CannonBase cannon = TDLevelManager.m_Singleton.CannonManager.GetCannons()[0][0];
		int bricks = cannon.Bricks.Count;
		Host.Tap("Cannon(Clone)", 1);
		Assert.Equal(bricks, cannon.Bricks.Count);

		Host.Tap("Win Continue");
		Assert.Equal("Room1", Application.loadedLevelName);
		Assert.Equal(10, Saved(S.ManaAmount));
		Restart();
		Assert.Equal(10, Saved(S.ManaAmount));
		Assert.True(CampaignManager.GetPointer().GetLevelWithId(1001).IsWon());
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void VictoryAwards_CrystalsBonusAndTheIntroLevels()
	{
		// level 2002 gives crystals
		StartLevel(2002);
		TDLevelManager.m_Singleton.Victory();
		Host.Wait(1f);
		Assert.Equal("+2", Text("Win Award Amount"));
		Assert.True(Shown("Win Crystal Symbol"));
		Assert.False(Shown("Win Mana Symbol"));
		Assert.Equal(2, Saved(S.CrystalsAmount));
		Assert.Equal(0, Saved(S.ManaAmount));

		// the timed level 1002 adds the bonus for the time left (all of it, more than 70% left)
		StartLevel(1002);
		TDLevelManager.m_Singleton.Victory();
		Host.Wait(1f);
		Assert.Equal("+30", Text("Win Award Total"));
		Assert.Equal("+15", Text("Win Bonus Amount"));
		Assert.True(Shown("Win Bonus Amount"));
		Assert.False(Shown("Win Award Amount"));
		Assert.Equal(30, Saved(S.ManaAmount));

		// the intro: 900 goes on to 901, 901 to the map
		StartLevel(900);
		TDLevelManager.m_Singleton.Victory();
		Host.Tap("Win Continue");
		Assert.Equal("Level901", Application.loadedLevelName);
		Host.Wait(3f);
		TDLevelManager.m_Singleton.Victory();
		Host.Tap("Win Continue");
		Assert.Equal("Room1", Application.loadedLevelName);
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void Defeat_ExtraTimeBoughtWithCrystals_RefusedWithout()
	{
		StartLevel(1002);
		TDLevelManager.m_Singleton.Defeat();
		Host.Wait(1f);
		Assert.True(Shown("Defeat Text"));
		Assert.Equal("+60", Text("Extra Time To Buy"));
		Assert.Equal("3", Text("Extra Time Cost"));
		float time_left = BricksTimer.m_Singleton.TimeLeft;

		// not enough crystals: the price pop-up says so, nothing changes, the panel stays for another try
		Save(S.CrystalsAmount, 2);
		Host.Tap("Buy Extra Time");
		Assert.Equal("Not enough crystals. Get more in the shop?", Text("Price PopUp Text"));
		Host.Tap("Price PopUp No");
		Assert.False(Shown("Price PopUp Text"));
		Assert.True(Shown("Defeat Text"));
		Assert.Equal(2, Saved(S.CrystalsAmount));
		Assert.Equal(time_left, BricksTimer.m_Singleton.TimeLeft);

		// enough: spent and saved, the time added, the level goes on
		Save(S.CrystalsAmount, 5);
		Host.Tap("Buy Extra Time");
		Assert.False(Shown("Defeat Text"));
		Assert.Equal(2, Saved(S.CrystalsAmount));
		Assert.Equal(time_left + 61f, BricksTimer.m_Singleton.TimeLeft, 1);
		Host.Wait(2f);
		Assert.Equal(time_left + 59f, BricksTimer.m_Singleton.TimeLeft, 0.2f);
		Restart();
		Assert.Equal(2, Saved(S.CrystalsAmount));
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void TimeUp_AwardMultipliedWhenPaid_ContinueGrantsIt()
	{
		StartLevel(98003);
		BricksManaCounter.m_Singleton.AddMana(4);
		TDLevelManager.m_Singleton.Defeat();
		Host.Wait(0.5f);
		Assert.Equal("+4", Text("Time Up Award Amount"));
		Assert.True(Shown("Time Up Mana Symbol"));

		// x2 for 3 crystals: refused with 2, the price pop-up says so
		Save(S.CrystalsAmount, 2);
		Host.Tap("Double Score");
		Assert.Equal("Not enough crystals. Get more in the shop?", Text("Price PopUp Text"));
		Host.Tap("Price PopUp No");
		Assert.Equal(0, Saved(S.ManaAmount));
		Assert.Equal(2, Saved(S.CrystalsAmount));

		// paid: the award once more now, the buttons gone, the multiplied step a moment later
		Save(S.CrystalsAmount, 3);
		Host.Tap("Double Score");
		Assert.Equal(0, Saved(S.CrystalsAmount));
		Assert.Equal(4, Saved(S.ManaAmount));
		Assert.Equal("+8", Text("Time Up Award Amount"));
		Assert.False(Shown("Double Score"));
		Save(S.CrystalsAmount, 3);
		Host.Tap("Double Score");
		Assert.Equal(3, Saved(S.CrystalsAmount));
		Assert.False(Shown("Time Up Multiplied Text"));
		Host.Wait(1.5f);
		Assert.True(Shown("Time Up Multiplied Text"));

		// continue grants the award and marks the level done
		Host.Tap("Time Up Continue");
		Assert.Equal(8, Saved(S.ManaAmount));
		Assert.True(CampaignManager.GetPointer().GetLevelWithId(98003).IsWon());
		Assert.Equal("Library", Application.loadedLevelName);
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void Pause_ContinueRestartAndQuit_AskFirst()
	{
		StartLevel(1001);
		Host.Tap("Settings");
		Assert.True(Shown("Pause Text"));
		Assert.Equal(0f, Time.timeScale);
		Host.Tap("Pause Continue");
		Assert.False(Shown("Pause Text"));
		Assert.Equal(1f, Time.timeScale);

		// restart: no keeps the level, yes loads it again
		TDLevelManager level = TDLevelManager.m_Singleton;
		Host.Tap("Settings");
		Host.Tap("Pause Restart");
		Assert.Equal("Restart the level?", Text("PopUp Text"));
		Host.Tap("PopUp No");
		Assert.True(Shown("Pause Text"));
		Host.Tap("Pause Restart");
		Host.Tap("PopUp Yes");
		Assert.NotSame(level, TDLevelManager.m_Singleton);
		Assert.Equal("Level1001", Application.loadedLevelName);
		Assert.Equal(1f, Time.timeScale);

		// quit: no keeps the level, yes goes to the map
		Host.Wait(3f);
		Host.Tap("Settings");
		Host.Tap("Pause Quit");
		Assert.Equal("Quit the level?", Text("PopUp Text"));
		Host.Tap("PopUp No");
		Assert.Equal("Level1001", Application.loadedLevelName);
		Host.Tap("Pause Quit");
		Host.Tap("PopUp Yes");
		Assert.Equal("Room1", Application.loadedLevelName);
		Assert.Equal(1f, Time.timeScale);

		// a level that costs mana asks for its price, taken on yes
		Save(S.ManaAmount, 7);
		StartLevel(1002);
		Host.Tap("Settings");
		Host.Tap("Pause Restart");
		Assert.Equal("5", Text("Price PopUp Price"));
		Host.Tap("Price PopUp Yes");
		Assert.Equal(2, Saved(S.ManaAmount));
		Assert.Equal("Level1002", Application.loadedLevelName);
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void SoundSwitch_IsSavedForTheNextRun()
	{
		StartLevel(1001);
		Host.Tap("Settings");
		Host.Tap("Sound Off");
		Assert.False(GameSoundManager.GetPointer().IsSoundOn());
		Host.Wait(0.2f);

		Restart();
		StartLevel(1001);
		Assert.False(GameSoundManager.GetPointer().IsSoundOn());
		Assert.Equal("Active", Host.Find("Sound Off").GetComponent<UIStateToggleBtn>().StateName);
		Host.Tap("Settings");
		Host.Tap("Sound Off");
		Assert.True(GameSoundManager.GetPointer().IsSoundOn());
		Assert.Empty(Engine.Exceptions);
	}
}
