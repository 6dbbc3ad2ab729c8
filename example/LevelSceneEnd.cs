// The end of a level in the level scene: the HUD's settings button, the pause, victory, time-up and defeat panels
// (HUDSettingsPanelLogic), the sound switch on the pause panel, and the map's yes/no and price pop-ups.
using UnityEngine;

public static class LevelSceneEnd
{
	static BoardVisDropsManagerDrop s_TearPrefab;

	public static void Add(Transform root)
	{
		Build.Obj("HUD", root).AddComponent<HUDLogic>();
		HUDSettingsButtonLogic settings = Build.Obj("Settings Button", root).AddComponent<HUDSettingsButtonLogic>();
		Build.Button("Settings", root, settings, "OnButtonClick", -6.5f, 5.3f);

		MapScenes.BuildPopUps(root);

		HUDSettingsPanelLogic logic = Build.Obj("End Panels", root).AddComponent<HUDSettingsPanelLogic>();
		Transform t = logic.transform;
		logic.m_SureSprite = Build.Text("Sure Text", root.Find("Confirmation PopUp"), "", 0f, 0f);
		logic.m_PauseLoopedSound = Build.Clip("pause loop", 4f);
		logic.m_WinSound = Build.Clip("win", 2f);
		logic.m_LooseSound = Build.Clip("loose", 2f);
		logic.m_TimeIsUpSound = Build.Clip("time is up", 2f);

		// pause: the counters, continue, restart, quit, the sound switch
		Transform p = Panel("Pause Panel", t).transform;
		logic.m_PausePanel = p.GetComponent<UIPanel>();
		Build.Text("Pause Text", p, "Paused", 0f, 2.5f);
		logic.m_ManaCounterText = Build.Text("Pause Mana", p, "", -1f, 1.5f);
		logic.m_CrystalCounterText = Build.Text("Pause Crystals", p, "", 1f, 1.5f);
		Build.Button("Pause Continue", p, logic, "OnContinueClicked", 0f, 0.5f);
		logic.m_RestartLevelButton = Build.Button("Pause Restart", p, logic, "OnRestartClicked", 0f, -0.5f);
		logic.m_ExitFromPauseButton = Build.Button("Pause Quit", p, logic, "OnQuitClicked", 0f, -1.5f);
		logic.m_ExitFromPauseButtonPlaceCrystal = Build.Obj("Pause Quit Place", p, 0f, 0f, -0.5f).transform;
		// the switch is Active while the sounds are off
		UIStateToggleBtn sound = Build.Button<UIStateToggleBtn>("Sound Off", p, null, "OnClicked", 2f, -1.5f);
		sound.scriptWithMethodToInvoke = sound.gameObject.AddComponent<HUDSoundButton>();

		// victory: the award (mana or crystals), the bonus, continue
		p = Panel("Win Panel", t).transform;
		logic.m_WinPanel = p.GetComponent<UIPanel>();
		Build.Text("Win Text", p, "Well done!", 0f, 2.5f);
		// the award alone, or the award with the bonus in it
		UIPanel award = Panel("Win Award", p);
		UIPanel bonus = Panel("Win Award And Bonus", p);
		logic.m_WinManaMessage = new[] { Build.Text("Win Award Amount", award.transform, "", 0f, 1.5f), Build.Text("Win Award Total", bonus.transform, "", 0f, 1.5f) };
		logic.m_WinManaSymbol = new[] { Build.Sprite("Win Mana Symbol", award.transform, 0.8f, 1.5f), Build.Sprite("Win Total Mana Symbol", bonus.transform, 0.8f, 1.5f) };
		logic.m_WinCrystalSymbol = new[] { Build.Sprite("Win Crystal Symbol", award.transform, 0.8f, 1.5f), Build.Sprite("Win Total Crystal Symbol", bonus.transform, 0.8f, 1.5f) };
		Build.Text("Win Bonus Text", bonus.transform, "Bonus", -0.8f, 0.8f);
		logic.m_WinBonusMessage = Build.Text("Win Bonus Amount", bonus.transform, "", 0f, 0.8f);
		logic.m_WinWindowAnimationsNoBonus = Animations("Win Animations", p, award);
		logic.m_WinWindowAnimationsBonus = Animations("Win Animations Bonus", p, bonus);
		logic.m_WinWindowSoundPlayer = Build.Obj("Win Sounds", p).AddComponent<RandomSoundPlayer>();
		logic.m_WinWindowSoundPlayer.m_Sounds = new[] { Build.Clip("cheer 1", 1f), Build.Clip("cheer 2", 1f) };
		Build.Button("Win Continue", p, logic, "OnContinueFromVictoryOrDefeat", 0f, -1.5f);

		// time up: the award earned, then "multiplied" when bought twice or three times over; continue
		p = Panel("Time Up Panel", t).transform;
		logic.m_TimeIsUpPanel = p.GetComponent<UIPanel>();
		Build.Text("Time Up Text", p, "Time is up!", 0f, 2.5f);
		award = Panel("Time Up Award", p);
		logic.m_WinManaMessageTimeUp = Build.Text("Time Up Award Amount", award.transform, "", 0f, 1.5f);
		logic.m_TimeIsUpPanelManaSymbol = Build.Visible("Time Up Mana Symbol", award.transform, 0.8f, 0f, 1.5f).transform;
		logic.m_TimeIsUpPanelCrystalSymbol = Build.Visible("Time Up Crystal Symbol", award.transform, 0.8f, 0f, 1.5f).transform;
		UIPanel multiplied = Panel("Time Up Multiplied", p);
		Build.Text("Time Up Multiplied Text", multiplied.transform, "Award multiplied!", 0f, 0.8f);
		logic.m_TimeUpWindowAnimations = Animations("Time Up Animations", p, award, multiplied);
		logic.m_TimeUpWindowDoubleScoreButton = Build.Button("Double Score", p, logic, "OnBuyDoubleScoreClicked", -1f, -0.5f);
		Build.Text("Double Score Price", logic.m_TimeUpWindowDoubleScoreButton.transform, "x2 for 3 crystals", 0f, -0.5f);
		logic.m_TimeUpWindowTrippleScoreButton = Build.Button("Triple Score", p, logic, "OnTripleScoreClicked", 1f, -0.5f);
		Build.Text("Triple Score Price", logic.m_TimeUpWindowTrippleScoreButton.transform, "x3 for 5 crystals", 0f, -0.5f);
		Build.Button("Time Up Continue", p, logic, "OnContinueFromVictoryOrDefeat", 0f, -2f);

		// defeat: extra time for crystals, restart, continue to the map; tears falling
		p = Panel("Defeat Panel", t).transform;
		logic.m_LoosePanel = p.GetComponent<UIPanel>();
		Build.Text("Defeat Text", p, "Out of time!", 0f, 2.5f);
		logic.m_DefeatWindowExtraTimeToBuy = Build.Text("Extra Time To Buy", p, "", -0.5f, 1.5f);
		logic.m_DefeatWindowExtraTimeCost = Build.Text("Extra Time Cost", p, "", 0.5f, 1.5f);
		Build.Visible("Extra Time Crystal Symbol", p, 1f, 0f, 1.5f);
		Build.Button("Buy Extra Time", p, logic, "OnBuyExtraTimeClicked", 0f, 0.5f);
		Build.Button("Defeat Restart", p, logic, "OnRestartClicked", -1f, -1.5f);
		Build.Button("Defeat Continue", p, logic, "OnContinueFromVictoryOrDefeat", 1f, -1.5f);
		logic.m_DefeatTears = Build.Obj("Tears", p).AddComponent<BoardVisDropsManager>();
		logic.m_DefeatTears.m_PossibleDropPlacesParent = Build.Obj("Tear Places", p, 0f, 0f, 5f).transform;
		for (int i = 0; i < 3; i++)
			Build.Obj("Tear Place", logic.m_DefeatTears.m_PossibleDropPlacesParent, -4f + 4f * i);
		if (s_TearPrefab == null)
			s_TearPrefab = Build.Prefab("Tear", go =>
			{
				go.AddComponent<Renderer>();
				go.AddComponent<BoardVisDropsManagerDrop>();
			}).GetComponent<BoardVisDropsManagerDrop>();
		logic.m_DefeatTears.m_DropPrefab = s_TearPrefab;
	}

	// a panel the scene holds hidden
	static UIPanel Panel(string name, Transform parent)
	{
		UIPanel panel = Build.Obj(name, parent).AddComponent<UIPanel>();
		panel.m_Shown = false;
		return panel;
	}

	static MultiPanelsContainer Animations(string name, Transform parent, params UIPanelBase[] panels)
	{
		MultiPanelsContainer container = Build.Obj(name, parent).AddComponent<MultiPanelsContainer>();
		container.m_Panels = panels;
		return container;
	}
}
