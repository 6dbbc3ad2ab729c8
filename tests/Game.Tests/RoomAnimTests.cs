using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class RoomAnimTests : GameTest
{
	static GameSaveManager Save { get { return GameSaveManager.GetPointer(); } }

	static void Win(params int[] level_ids)
	{
		foreach (int id in level_ids)
			CampaignManager.GetPointer().SetIsWonForLevel(id, true);
	}

	static bool Shown(string name)
	{
		return Host.Shown().Exists(go => go.name == name);
	}

	[Fact]
	public void TutorialPointsWhileItsConditionHoldsAndOnlyOnce()
	{
		Host.Load("Room1");
		Host.Wait(0.5f);
		Assert.False(Shown("Tap Pointer Hand"));
		Host.Wait(1f);
		Assert.Equal(Host.ScreenPoint(Host.Find("Hut 1001")).x, Host.ScreenPoint(Host.Find("Tap Pointer Hand")).x);

		// 1001 won: no pointer at it; the crystal hut's tutorial waits for the room's animation, points with its text
		// and saves its flag
		Win(1001);
		Host.Load("Room1");
		Host.Wait(0.8f);
		Assert.False(Shown("Tap Pointer Hand"));
		Host.Wait(1.2f);
		Assert.Equal(Host.ScreenPoint(Host.Find("Hut 1005")).x, Host.ScreenPoint(Host.Find("Tap Pointer Hand")).x);
		Assert.Equal("The crystal hut gives crystals. Tap it!", Host.Find("Tap Pointer Text").GetComponent<SpriteText>().Text);
		Assert.Equal(1, Save.GetIntToSave(GameSaveManager.ESavedIntsTypes.Roo2_Crystal_Tutorial_Displayed));

		Restart();
		Host.Load("Room1");
		Host.Wait(3f);
		Assert.False(Shown("Tap Pointer Hand"));
	}

	[Fact]
	public void SequenceShowsTheNextHutInItsTimingAndIsNotReplayed()
	{
		Win(1001);
		Host.Load("Room1");
		GameObject hut = Host.Find("Hut 1002");
		Assert.False(hut.renderer.enabled);
		Host.Wait(0.4f);
		Assert.False(hut.renderer.enabled);
		Host.Wait(0.4f);
		Assert.True(hut.renderer.enabled);
		Assert.InRange(hut.transform.localScale.x, 0.1f, 0.9f);
		Assert.False(RoomsAnimManager.m_Singleton.AreAnimsFinished());
		Host.Wait(0.4f);
		Assert.Equal(1f, hut.transform.localScale.x);
		Assert.True(hut.GetComponent<UIButton>().controlIsEnabled);
		Assert.True(RoomsAnimManager.m_Singleton.AreAnimsFinished());
		// (the sequences of hut 1002 and of 1001's rune)
		Assert.Equal(1 | 1 << 4, Save.GetIntToSave(GameSaveManager.ESavedIntsTypes.RoomAnims1));

		Restart();
		Host.Load("Room1");
		Assert.True(Host.Find("Hut 1002").renderer.enabled);
		Assert.Equal(0, RoomsAnimManager.m_Singleton.NumAnimsStartedThisVisit);
	}

	static List<CampaignLvl> NotWonRuneLevels()
	{
		return CampaignManager.GetPointer().GetLevelsInRoom(0).FindAll(l => l.m_RuneToWinIdx > 0 && !l.IsWon());
	}

	[Fact]
	public void AVisitWithNothingElseToPlayRestartsAWonLevelWhoseRuneFliesAgainWhenWon()
	{
		Win(1001, 1002, 1003);
		Host.Load("Room1");
		Host.Wait(2f);
		Assert.Empty(NotWonRuneLevels());
		Host.Load("Room1");
		Host.Wait(2f);
		Restart();
		CampaignLvl lvl = Assert.Single(NotWonRuneLevels());

		Win(lvl.m_LevelId);
		Host.Load("Room1");
		Host.Wait(0.5f);
		Assert.True(Shown("Rune Icon " + lvl.m_RuneToWinIdx + " Sprite"));
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void LibraryShowsAMinigameThenUnlocksItOnTheNextVisit()
	{
		Save.SetIntToSave(GameSaveManager.ESavedIntsTypes.CrystalsAmount, 10);
		Host.Load("Library");
		Assert.False(Host.Find("Hut 98001").renderer.enabled);
		Host.Wait(1.2f);
		Assert.True(Shown("Hut 98001"));
		Host.Tap("Hut 98001");
		Host.Tap("Unlock Buy");
		Assert.False(Shown("Hut 98001 Price"));

		Host.Load("Library");
		Assert.True(Shown("Hut 98001 Price"));
		Assert.True(Shown("Hut 98001"));
		Host.Wait(0.6f);
		Assert.False(Shown("Hut 98001 Price"));
		Assert.True(Host.Find("Sparks(Clone)").GetComponent<ParticleSystem>().isPlaying);
		Assert.Equal(3, Save.GetIntToSave(GameSaveManager.ESavedIntsTypes.LibraryAnims));
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void WinningTheRoomsLastLevelMovesToTheNextRoom()
	{
		Win(1001, 1002, 1003, 1004);
		Host.Load("Room1");
		Host.Wait(1.05f);
		Assert.Equal(4, Save.GetIntToSave(GameSaveManager.ESavedIntsTypes.CrystalsAmount));
		Assert.False(Shown("Room Exit"));
		Host.Wait(0.6f);
		Assert.True(Shown("Room Exit"));
		Assert.True(Camera.main.orthographicSize < 5f);
		Host.Wait(1.5f);
		Assert.Equal("Room2", Application.loadedLevelName);
		Assert.Equal(1, CampaignManager.GetPointer().GetActiveRoomIdx());

		// the last room: the main menu, with the finished game's info
		Win(2001, 2002);
		Host.Load("Room2");
		Host.Wait(3.5f);
		Assert.Equal("MainMenu", Application.loadedLevelName);
		Assert.True(InformationExchanger.GetPointer().m_ShowEndGamePopup);
		Assert.Empty(Engine.Exceptions);
	}
}
