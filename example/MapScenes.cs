// The map scenes Room1, Room2 and Library: a hut for each level the level table puts in the room, the map's HUD
// (counters, buttons, info windows, pop-ups) and the shop window prefab the HUD instantiates.
using System.Collections.Generic;
using UnityEngine;

public static class MapScenes
{
	// the crystal huts and their timers, the emblem huts and the levels of their runes, the minigame huts' saved dates
	static readonly Dictionary<int, EPeriodicTimers> c_CrystalHuts = new Dictionary<int, EPeriodicTimers> { { 1005, EPeriodicTimers.Room1_Crystal1 } };
	static readonly Dictionary<int, int[]> c_EmblemRunes = new Dictionary<int, int[]> { { 1004, new[] { 1001, 1002, 1003 } } };
	static readonly Dictionary<int, GameSaveManager.ESavedIntsTypes> c_MinigameDates = new Dictionary<int, GameSaveManager.ESavedIntsTypes>
	{
		{ 1006, GameSaveManager.ESavedIntsTypes.Library_book1_Date },
		{ 98001, GameSaveManager.ESavedIntsTypes.Library_minigame1_v1_Date },
		{ 98002, GameSaveManager.ESavedIntsTypes.Library_minigame2_v1_Date },
		{ 98003, GameSaveManager.ESavedIntsTypes.Library_minigame3_v1_Date },
	};

	static ShopWindow s_ShopPrefab;

	public static void Register()
	{
		s_ShopPrefab = Build.Prefab("Shop Window", BuildShop).GetComponent<ShopWindow>();
		Resources.Register("RunesManager", Build.Prefab("RunesManager", BuildRunesManager));
		Application.RegisterScene("Room1", () => BuildRoom(0, false));
		Application.RegisterScene("Room2", () => BuildRoom(1, false));
		Application.RegisterScene("Library", () => BuildRoom(CampaignManager.c_LibraryRoomIdx, true));
	}

	// built inactive, then woken at once, as a loaded Unity scene is
	static void BuildRoom(int room_idx, bool is_library)
	{
		Host.AddServices();
		GameObject scene = Build.Obj("Map");
		scene.SetActive(false);
		Transform root = scene.transform;

		Build.Obj("Main Camera", root, 0f, 10f, 0f).AddComponent<Camera>().tag = "MainCamera";
		Build.Obj("HUD Camera", root, 0f, 10f, 0f).AddComponent<Camera>().gameObject.AddComponent<HUDCameraLogic>();
		Build.Obj("Room Manager", root).AddComponent<RoomManager>().m_IsLibrary = is_library;

		SpriteText mana = Build.Text("Mana Counter", root, "", -5.5f, 4.3f);
		mana.gameObject.AddComponent<MomManaCounter>().m_TextSprite = mana;
		SpriteText crystals = Build.Text("Crystals Counter", root, "", -4f, 4.3f);
		crystals.gameObject.AddComponent<MomCrystalsCounter>().m_TextSprite = crystals;

		BuildHUD(root, is_library);
		BuildPopUps(root);

		// the intro levels (900, 901) have no hut
		List<CampaignLvl> levels = CampaignManager.GetPointer().GetLevelsInRoom(room_idx).FindAll(l => l.m_LevelId >= 1000);
		float x = -(levels.Count - 1) * 1.2f;
		foreach (CampaignLvl lvl in levels)
		{
			if (is_library)
				BuildMinigameHut(root, lvl, x);
			else if (c_CrystalHuts.ContainsKey(lvl.m_LevelId))
				BuildCrystalHut(root, lvl.m_LevelId, x);
			else
				BuildLevelHut(root, lvl.m_LevelId, x);
			x += 2.4f;
		}
		MapScenesAnims.Add(root, room_idx, is_library);
		scene.SetActive(true);
	}

	static UIInteractivePanel Panel(string name, Transform parent, bool shown)
	{
		UIInteractivePanel panel = Build.Obj(name, parent).AddComponent<UIInteractivePanel>();
		panel.m_Shown = shown;
		return panel;
	}

	static void BuildHUD(Transform root, bool is_library)
	{
		MomHUDLogic hud = Build.Obj("Map HUD", root).AddComponent<MomHUDLogic>();
		Transform t = hud.transform;
		hud.m_ShopPrefab = s_ShopPrefab;
		hud.m_MapExitPanel = Panel("Map Buttons", t, true);
		hud.m_LBAchPanel = Panel("Leaderboards Panel", t, true);
		hud.m_QuitQuestionPanel = Panel("Quit Question Panel", t, false);
		Transform buttons = hud.m_MapExitPanel.transform;
		Build.Button("Shop Button", buttons, hud, "OnShopButtonClicked", 1.5f, -4.3f);
		Build.Button("Village Button", buttons, hud, "OnVilligeButtonClicked", 4.5f, -4.3f);
		Build.Button("Exit Button", buttons, hud, "OnExitButtonClicked", 6f, -4.3f);
		hud.m_LibraryButtons = is_library ? new UIButton[0] : new[] { Build.Button("Library Button", buttons, hud, "OnLibraryClicked", 3f, -4.3f) };

		hud.m_LevelInfoWindow = Panel("Level Window", t, false);
		MomLevelInfoWindowLogic level = hud.m_LevelInfoWindow.gameObject.AddComponent<MomLevelInfoWindowLogic>();
		Transform w = level.transform;
		level.m_ManaCostText = Build.Text("Level Mana Cost", w, "", 0f, 1f);
		level.m_ManaCostResizer = level.m_ManaCostText.gameObject.AddComponent<PingPongResizer>();
		level.m_EmblemSymbol = Build.Sprite("Level Emblem", w, -1f, 2f);
		level.m_RuneIconPlace = Build.Obj("Level Rune Place", w, 1f, 0f, 2f).transform;
		Build.Button("Level Play", w, level, "OnPlayClicked", -1f, -1f);
		Build.Button("Level Exit", w, level, "OnExitClicked", 1f, -1f);

		hud.m_CrystalInfoWindow = Panel("Crystal Window", t, false);
		MomCrystalInfoWindowLogic crystal = hud.m_CrystalInfoWindow.gameObject.AddComponent<MomCrystalInfoWindowLogic>();
		w = crystal.transform;
		crystal.m_PlayButton = Build.Button("Crystal Play", w, crystal, "OnPlayClicked", -1f, -1f);
		crystal.m_PlayButtonResizer = crystal.m_PlayButton.gameObject.AddComponent<PingPongResizer>();
		crystal.m_SpeedUpButton = Build.Button("Crystal Speed Up", w, crystal, "OnSpeedUpClicked", 0f, -2f);
		crystal.m_SpeedUpPriceText = Build.Text("Crystal Speed Up Price", crystal.m_SpeedUpButton.transform, "", 0f, -0.5f);
		Build.Button("Crystal Exit", w, crystal, "OnExitClicked", 1f, -1f);
		crystal.m_TimeTillRechargeText = Build.Text("Crystal Next Charge", w, "", 0f, 0f);
		crystal.m_CrystalChargedText = Build.Text("Crystal Charged", w, "Ready to play", 0f, 0.5f);
		crystal.m_CrystalFullyChargedText = Build.Text("Crystal Fully Charged", w, "Fully charged", 0f, 0.5f);
		crystal.m_ChargesCenter = Build.Obj("Crystal Charges", w, 0f, 0f, 1.5f).transform;
		crystal.m_InactiveChargeSprites = new PackedSprite[3];
		crystal.m_ActiveChargeSprites = new PackedSprite[3];
		for (int i = 0; i < 3; i++)
		{
			crystal.m_InactiveChargeSprites[i] = Build.Sprite("Charge Slot", w);
			crystal.m_ActiveChargeSprites[i] = Build.Sprite("Charge", w);
		}

		hud.m_MinigameInfoWindow = Panel("Minigame Window", t, false);
		MomMinigameInfoWindowLogic minigame = hud.m_MinigameInfoWindow.gameObject.AddComponent<MomMinigameInfoWindowLogic>();
		w = minigame.transform;
		minigame.m_PlayButton = Build.Button("Minigame Play", w, minigame, "OnPlayClicked", -1f, -1f);
		minigame.m_PlayButtonResizer = minigame.m_PlayButton.gameObject.AddComponent<PingPongResizer>();
		minigame.m_SpeedUpButton = Build.Button("Minigame Speed Up", w, minigame, "OnSpeedUpClicked", 0f, -2f);
		minigame.m_SpeedUpPriceText = Build.Text("Minigame Speed Up Price", minigame.m_SpeedUpButton.transform, "", 0f, -0.5f);
		Build.Button("Minigame Exit", w, minigame, "OnExitClicked", 1f, -1f);
		minigame.m_TimeTillRechargeText = Build.Text("Minigame Time Left", w, "", 0f, 0f);
		minigame.m_CrystalRechargingText = Build.Text("Minigame Resting", w, "Resting", 0f, 0.5f);
		minigame.m_CrystalChargedText = Build.Text("Minigame Ready", w, "Ready to play", 0f, 0.5f);
		minigame.m_DecorationIconPlace = Build.Obj("Minigame Icon Place", w, 0f, 0f, 2f).transform;

		hud.m_ChallengeInfoWindow = Panel("Challenge Window", t, false);
		MomChallengeInfoWindowLogic challenge = hud.m_ChallengeInfoWindow.gameObject.AddComponent<MomChallengeInfoWindowLogic>();
		w = challenge.transform;
		challenge.m_PlayButton = Build.Button("Challenge Play", w, challenge, "OnPlayClicked", -1f, -1f);
		challenge.m_PlayButtonResizer = challenge.m_PlayButton.gameObject.AddComponent<PingPongResizer>();
		challenge.m_SpeedUpButton = Build.Button("Challenge Speed Up", w, challenge, "OnSpeedUpClicked", 0f, -2f);
		challenge.m_SpeedUpPriceText = Build.Text("Challenge Speed Up Price", challenge.m_SpeedUpButton.transform, "", 0f, -0.5f);
		Build.Button("Challenge Exit", w, challenge, "OnExitClicked", 1f, -1f);
		challenge.m_TimeTillRechargeText = Build.Text("Challenge Time Left", w, "", 0f, 0f);
		challenge.m_CrystalRechargingText = Build.Text("Challenge Resting", w, "Resting", 0f, 0.5f);
		challenge.m_CrystalChargedText = Build.Text("Challenge Ready", w, "Ready to play", 0f, 0.5f);
		challenge.m_DecorationIconPlace = Build.Obj("Challenge Icon Place", w, 0f, 0f, 2.5f).transform;
		challenge.m_RewardControls = new MomPuzzleRewardControl[3];
		for (int i = 0; i < 3; i++)
		{
			MomPuzzleRewardControl row = Build.Obj("Reward Row", w, -2f + 2f * i, 0f, 1.5f).AddComponent<MomPuzzleRewardControl>();
			row.m_NumPuzzlesText = Build.Text("Reward Puzzles", row.transform, "", 0f, 0.3f);
			row.m_NumRewardText = Build.Text("Reward Amount", row.transform, "", 0f, 0f);
			row.m_ManaSymbol = Build.Visible("Reward Mana", row.transform, 0.5f).transform;
			row.m_CrystalSymbol = Build.Visible("Reward Crystal", row.transform, 0.5f).transform;
			challenge.m_RewardControls[i] = row;
		}

		hud.m_BuyMinigameOrBookWindow = Panel("Unlock Window", t, false);
		MomUnlockMinigameWindowLogic unlock = hud.m_BuyMinigameOrBookWindow.gameObject.AddComponent<MomUnlockMinigameWindowLogic>();
		w = unlock.transform;
		unlock.m_PriceText = Build.Text("Unlock Price", w, "", 0f, 0.5f);
		unlock.m_ManaIcon = Build.Visible("Unlock Mana Icon", w, 0.7f, 0f, 0.5f).renderer;
		unlock.m_CrystalIcon = Build.Visible("Unlock Crystal Icon", w, 0.7f, 0f, 0.5f).renderer;
		Build.Button("Unlock Buy", w, unlock, "OnBuyClicked", -1f, -1f);
		Build.Button("Unlock Exit", w, unlock, "OnExitClicked", 1f, -1f);
	}

	public static void BuildPopUps(Transform root)
	{
		UIPanel panel = Build.Obj("Confirmation PopUp", root, 0f, 2f, 0f).AddComponent<UIPanel>();
		panel.m_Shown = false;
		ConfirmationPopUp popup = panel.gameObject.AddComponent<ConfirmationPopUp>();
		popup.m_Panel = panel;
		popup.m_Text = Build.Text("PopUp Text", panel.transform, "", 0f, 0.5f);
		Build.Button("PopUp Yes", panel.transform, popup, "OnYesClicked", -1f, -1f);
		Build.Button("PopUp No", panel.transform, popup, "OnNoClicked", 1f, -1f);

		panel = Build.Obj("Price PopUp", root, 0f, 2f, 0f).AddComponent<UIPanel>();
		panel.m_Shown = false;
		ConfirmationPopupPrice price = panel.gameObject.AddComponent<ConfirmationPopupPrice>();
		price.m_Panel = panel;
		price.m_MessageText = Build.Text("Price PopUp Text", panel.transform, "", 0f, 1f);
		price.m_PriceText = Build.Text("Price PopUp Price", panel.transform, "", 0f, 0f);
		price.m_ManaIcon = Build.Visible("Price PopUp Mana", panel.transform, 0.7f).renderer;
		price.m_CrystalIcon = Build.Visible("Price PopUp Crystal", panel.transform, 0.7f).renderer;
		price.m_YesButton = Build.Button("Price PopUp Yes", panel.transform, price, "OnYesClicked", -1f, -1f);
		Build.Button("Price PopUp No", panel.transform, price, "OnNoClicked", 1f, -1f);
	}

	static UIButton HutButton(GameObject go, MonoBehaviour hut)
	{
		UIButton button = go.AddComponent<UIButton>();
		button.scriptWithMethodToInvoke = hut;
		button.methodToInvoke = "OnClicked";
		return button;
	}

	// the hut is its button; its runes and won look are children
	static void BuildLevelHut(Transform root, int level_id, float x)
	{
		GameObject go = Build.Visible("Hut " + level_id, root, x, 0f, 1f);
		go.AddComponent<BoxCollider>();
		go.AddComponent<BlinkEffect>();
		MoMHut hut = go.AddComponent<MoMHut>();
		hut.m_LevelId = level_id;
		hut.m_Visualization = HutButton(go, hut);
		int[] rune_levels;
		if (!c_EmblemRunes.TryGetValue(level_id, out rune_levels))
			rune_levels = new int[0];
		hut.m_Runes = new MoMHut_rune[rune_levels.Length];
		for (int i = 0; i < rune_levels.Length; i++)
		{
			hut.m_Runes[i] = new MoMHut_rune();
			hut.m_Runes[i].m_Rune = Build.Visible("Rune " + (i + 1), go.transform, -0.5f + 0.5f * i, 0f, -0.6f).transform;
			hut.m_Runes[i].m_Rune.gameObject.AddComponent<BlinkEffect>();
			hut.m_Runes[i].m_LevelToWin = rune_levels[i];
		}
		hut.m_ObjectToHideOnWon = new Transform[0];
		GameObject won = Build.Visible("Hut " + level_id + " Won", go.transform);
		won.renderer.enabled = false;
		hut.m_ObjectToShowOnWon = new[] { won.transform };
	}

	static void BuildCrystalHut(Transform root, int level_id, float x)
	{
		GameObject go = Build.Visible("Hut " + level_id, root, x, 0f, 1f);
		go.AddComponent<BoxCollider>();
		MomCrystalHut hut = go.AddComponent<MomCrystalHut>();
		hut.m_LevelId = level_id;
		hut.m_TimerId = c_CrystalHuts[level_id];
		hut.m_Button = HutButton(go, hut);
		hut.m_BlinkEffect = Build.Visible("Hut " + level_id + " Glow", go.transform).AddComponent<BlinkAlphaEffect>();
	}

	// the hut stands at its place, its art (its button) on it; the price tablet and the window decoration stand beside it
	static void BuildMinigameHut(Transform root, CampaignLvl lvl, float x)
	{
		int level_id = lvl.m_LevelId;
		MomMinigameHut hut = Build.Obj("Hut " + level_id + " Place", root, x, 0f, 1f).AddComponent<MomMinigameHut>();
		GameObject go = Build.Sprite("Hut " + level_id, hut.transform).gameObject;
		go.AddComponent<BoxCollider>();
		hut.m_LevelId = level_id;
		hut.m_DateSaveInt = c_MinigameDates[level_id];
		hut.m_TimeSaveInt = (GameSaveManager.ESavedIntsTypes)System.Enum.Parse(typeof(GameSaveManager.ESavedIntsTypes), hut.m_DateSaveInt.ToString().Replace("_Date", "_Time"));
		hut.m_UseIntervalInMinutes = 30;
		hut.m_Button = HutButton(go, hut);
		hut.m_Visualization = go.transform;
		hut.m_BlinkEffect = Build.Visible("Hut " + level_id + " Glow", go.transform).AddComponent<BlinkAlphaEffect>();
		hut.m_WindowTopDecoration = Build.Visible("Hut " + level_id + " Icon", root, x, 0f, 2f).transform;

		MomPriceTag tag = Build.Obj("Hut " + level_id + " Price Tag", root, x, 0f, 0f).AddComponent<MomPriceTag>();
		tag.m_Background = Build.Sprite("Price Tablet", tag.transform);
		tag.m_PriceText = Build.Text("Hut " + level_id + " Price", tag.transform);
		tag.m_ManaVis = Build.Sprite("Price Mana", tag.transform, 0.5f);
		tag.m_CrystalVis = Build.Sprite("Price Crystal", tag.transform, 0.5f);
		hut.m_PriceTablet = tag;
	}

	static void BuildRunesManager(GameObject root)
	{
		RunesManager runes = root.AddComponent<RunesManager>();
		runes.m_RuneIconPrefabs = new RuneIcon[3];
		for (int i = 0; i < 3; i++)
		{
			string name = "Rune Icon " + (i + 1);
			runes.m_RuneIconPrefabs[i] = Build.Prefab(name, icon => icon.AddComponent<RuneIcon>().m_RuneSprite = Build.Sprite(name + " Sprite", icon.transform)).GetComponent<RuneIcon>();
		}
	}

	static void BuildShop(GameObject root)
	{
		root.AddComponent<EZScreenPlacement>();
		ShopWindow shop = root.AddComponent<ShopWindow>();
		UIPanel panel = Build.Obj("Shop Panel", root.transform).AddComponent<UIPanel>();
		panel.m_Shown = false;
		shop.m_Panel = panel;
		Transform p = panel.transform;
		shop.m_ManaAmountText = Build.Text("Shop Mana", p, "", -5.5f, 3.5f);
		shop.m_CrystalsAmountText = Build.Text("Shop Crystals", p, "", -4f, 3.5f);
		shop.m_ErrorMessage = Build.Text("Shop Error", p, "", 0f, -2.5f);
		shop.m_ErrorMessage.Color = Color.red;
		shop.m_ErrorMessage.renderer.enabled = false;
		shop.m_InfoMessage = Build.Text("Shop Info", p, "", 0f, 0f);
		shop.m_InfoMessage.renderer.enabled = false;
		shop.m_ErrorMessagePosWithVideoAds = Build.Obj("Shop Error Place", p, 0f, 0f, -3f).transform;
		shop.m_MessageWindow = Build.Obj("Shop Message", p).AddComponent<ShopMessageWindow>();
		Build.Text("Shop Please Wait", shop.m_MessageWindow.transform, "Please wait...", 0f, 1f).renderer.enabled = false;
		Build.Button("Shop Close", p, shop, "Hide", 5.5f, 3.5f);

		ShopWindowTab mana_tab = Tab("Mana", p, ShopWindow.ETabs.ManaTab, -1f);
		mana_tab.m_BuyControls = new ShopWindowBuyControl[] { ManaControl(mana_tab.m_Panel.transform, 50, 5, -2f), ManaControl(mana_tab.m_Panel.transform, 120, 10, 2f) };

		ShopWindowTab crystals_tab = Tab("Crystals", p, ShopWindow.ETabs.RubiesTab, 1f);
		Transform cp = crystals_tab.m_Panel.transform;
		ShopWindowBuyCrystalsControl crystals = Build.Obj("Crystals 100", cp).AddComponent<ShopWindowBuyCrystalsControl>();
		crystals.m_AmountToBuyText = Build.Text("Crystals Amount", crystals.transform, "", 0f, 0.5f);
		crystals.m_Button = Build.Button("Buy 100 Crystals", crystals.transform, crystals, "OnClicked");
		crystals.m_PlaceWithVideoAds = Build.Obj("Crystals Place With Video", cp, -2f).transform;
		crystals.m_PlaceWithoutVideoAds = Build.Obj("Crystals Place", cp).transform;
		ShopWindowVideoAdsButton video = Build.Obj("Video Ad", cp, 2f).AddComponent<ShopWindowVideoAdsButton>();
		video.m_AmountToBuy = 5;
		video.m_AmountToBuyText = Build.Text("Video Crystals", video.transform, "", 0f, 0.5f);
		video.m_Button = Build.Button("Watch Video", video.transform, video, "OnClicked");
		video.m_Resizer = video.m_Button.gameObject.AddComponent<PingPongResizer>();
		video.m_TabExclamationMark = Build.Visible("Video Exclamation", crystals_tab.m_ToggleButton.transform, 0.5f).AddComponent<BlinkEffect>();
		crystals_tab.m_BuyControls = new ShopWindowBuyControl[] { crystals, video };
		shop.m_Tabs = new[] { mana_tab, crystals_tab };
	}

	static ShopWindowTab Tab(string name, Transform parent, ShopWindow.ETabs type, float x)
	{
		ShopWindowTab tab = Build.Obj(name + " Tab", parent).AddComponent<ShopWindowTab>();
		tab.m_TabType = type;
		tab.m_ToggleButton = Build.Button<UIStateToggleBtn>(name + " Tab Button", tab.transform, tab, "OnTabButtonClicked", x, 2.5f);
		tab.m_ToggleButton.states = new[] { "OFF", "ON" };
		tab.m_Panel = Build.Obj(name + " Tab Panel", tab.transform).AddComponent<UIPanel>();
		tab.m_Panel.m_Shown = false;
		return tab;
	}

	static ShopWindowBuyManaControl ManaControl(Transform parent, int amount, int cost, float x)
	{
		ShopWindowBuyManaControl control = Build.Obj("Mana " + amount, parent, x).AddComponent<ShopWindowBuyManaControl>();
		control.m_AmountToBuy = amount;
		control.m_Cost = cost;
		control.m_AmountToBuyText = Build.Text("Mana Amount", control.transform, "", 0f, 0.5f);
		control.m_CostText = Build.Text("Mana Price", control.transform, "", 0f, -0.5f);
		control.m_Button = Build.Button("Buy " + amount + " Mana", control.transform, control, "OnClicked");
		return control;
	}
}
