// The map scenes' scripted parts, as a Unity scene holds them: the room's animation sequences (a hut's button shown
// once the level before it is won; a rune flown to the emblem once its level is won, and one of them to be won again;
// the room's last level won: the room cleared and the way to the next room; in the Library a minigame shown, then
// unlocked, and another one brought in) and the tutorials with their tap pointer. MapScenes' room builder calls Add.
using UnityEngine;
using Cond = ASActionBase.ASActionBase_start_time_cond;

public static class MapScenesAnims
{
	static TapPointer s_TapPointerPrefab;
	static ParticleSystem s_SparksPrefab;

	public static void Add(Transform root, int room_idx, bool is_library)
	{
		if (s_TapPointerPrefab == null)
		{
			s_TapPointerPrefab = Build.Prefab("Tap Pointer", BuildTapPointer).GetComponent<TapPointer>();
			s_SparksPrefab = Build.Prefab("Sparks", go => { go.AddComponent<ParticleSystem>(); go.AddComponent<SelfDestroyer>(); }).GetComponent<ParticleSystem>();
		}
		root.Find("Main Camera").gameObject.AddComponent<CameraMoverOnTouch>();

		RoomsAnimManager anims = Build.Obj("Room Anims", root).AddComponent<RoomsAnimManager>();
		MomTutorialsManager tutorials = Build.Obj("Tutorials", root).AddComponent<MomTutorialsManager>();
		tutorials.m_TapPointerPrefab = s_TapPointerPrefab;
		tutorials.m_ClickableObjectsToDisablePrefab = root;

		if (is_library)
		{
			anims.m_PlayedAnimsSaveInt = GameSaveManager.ESavedIntsTypes.LibraryAnims;
			MomMinigameHut minigame = root.Find("Hut 98001 Place").GetComponent<MomMinigameHut>();
			AddMinigameAnims(anims, minigame);
			AddMinigameSpecialAnim(anims, root, root.Find("Hut 98003 Place").GetComponent<MomMinigameHut>());
			HutTutorial(tutorials, "Minigame Tutorial", minigame.transform, 98001, GameSaveManager.ESavedIntsTypes.Roo2_Minigame_Tutorial_Displayed, "minigame_tutorial_id").m_TextPos = TapPointer.EMessagePinPos.Top;
			return;
		}

		anims.m_PlayedAnimsSaveInt = GameSaveManager.ESavedIntsTypes.RoomAnims1 + room_idx;
		MoMHut last = null;
		// (the scene is built inactive)
		foreach (MoMHut hut in root.GetComponentsInChildren(typeof(MoMHut), true))
		{
			int required = CampaignManager.GetPointer().GetLevelWithId(hut.m_LevelId).m_RequiredLevelId;
			if (required > 0)
				AddShowHutAnim(anims, hut, required);
			if (last == null || hut.m_LevelId > last.m_LevelId)
				last = hut;
		}
		AddRoomClearedAnim(anims, root, last, room_idx);
		// (the room's emblem is its last hut)
		if (last.IsEmblemLevel())
			AddRuneAnims(anims, root, last);

		if (room_idx == 0)
		{
			Room1ClickFirstLevelTutorial first = Build.Obj("First Level Tutorial", tutorials.transform).AddComponent<Room1ClickFirstLevelTutorial>();
			first.m_FirstLevelHut = Hut<MoMHut>(root, 1001);
			first.m_Delay = 1f;
			MomCrystalHut crystal = (MomCrystalHut)root.GetComponentsInChildren(typeof(MomCrystalHut), true)[0];
			HutTutorial(tutorials, "Crystal Hut Tutorial", crystal.transform, crystal.m_LevelId, GameSaveManager.ESavedIntsTypes.Roo2_Crystal_Tutorial_Displayed, "crystal_hut_tutorial_id");
		}
		else
		{
			RoomClickHUTTutorial library = HutTutorial(tutorials, "Library Tutorial", root.Find("Map HUD").Find("Map Buttons").Find("Library Button"), 2001, GameSaveManager.ESavedIntsTypes.Roo2_Library_Tutorial_Displayed, "library_tutorial_id");
			library.m_PlayTutorialOnLevelWon = true;
			library.m_TextPos = TapPointer.EMessagePinPos.Top;
		}
	}

	static void BuildTapPointer(GameObject root)
	{
		TapPointer pointer = root.AddComponent<TapPointer>();
		pointer.m_Hand = Build.Visible("Tap Pointer Hand", root.transform).transform;
		pointer.m_Text = Build.Text("Tap Pointer Text", root.transform);
	}

	static T Hut<T>(Transform root, int level_id) where T : Component
	{
		return root.Find("Hut " + level_id).GetComponent<T>();
	}

	// points at a hut once the room's animations have ended, once
	static RoomClickHUTTutorial HutTutorial(MomTutorialsManager tutorials, string name, Transform hut, int level_id, GameSaveManager.ESavedIntsTypes displayed_save_int, string text_id)
	{
		RoomClickHUTTutorial t = Build.Obj(name, tutorials.transform).AddComponent<RoomClickHUTTutorial>();
		t.m_TransformToClick = hut;
		t.m_LevelId = level_id;
		t.m_IntToSaveToSet = displayed_save_int;
		t.m_TutorialTextId = text_id;
		t.m_Delay = 1f;
		t.m_ShowOnlyWhenAnimsFinished = true;
		return t;
	}

	// a sequence of one animation of type T, started when its conditions hold
	static T Sequence<T>(RoomsAnimManager anims, string name, int won_id, int unlocked_id) where T : ASAnimation
	{
		RoomsAnimManagerStartCondition cond = Build.Obj(name, anims.transform).AddComponent<RoomsAnimManagerStartCondition>();
		cond.m_Sequence = cond.gameObject.AddComponent<ASAnimationSequence>();
		cond.m_LevelWonId = won_id;
		cond.m_LevelUnlockedId = unlocked_id;
		T anim = Build.Obj(name + " Animation", cond.transform).AddComponent<T>();
		cond.m_Sequence.m_Animations = new ASAnimation[] { anim };

		RoomsAnimManagerStartCondition[] all = anims.m_AnimsToStart;
		System.Array.Resize(ref all, all.Length + 1);
		all[all.Length - 1] = cond;
		anims.m_AnimsToStart = all;
		return anim;
	}

	static T Action<T>(ASAnimation anim, Cond cond, float time, ASActionBase reference) where T : ASActionBase
	{
		T action = Build.Obj(typeof(T).Name, anim.transform).AddComponent<T>();
		action.m_StartCondiotion = cond;
		action.m_StartCondTime = time;
		action.m_TimeReferenceAction = reference;
		return action;
	}

	static ASActionMarkAnimAsPlayed MarkPlayed(ASAnimation anim, ASActionBase after)
	{
		ASActionMarkAnimAsPlayed mark = Action<ASActionMarkAnimAsPlayed>(anim, Cond.since_action_end, 0f, after);
		mark.m_AnimToDisable = anim.transform.parent.GetComponent<ASAnimationSequence>();
		return mark;
	}

	static void AddShowHutAnim(RoomsAnimManager anims, MoMHut hut, int after_level_id)
	{
		ASAnimationShowLevelButton anim = Sequence<ASAnimationShowLevelButton>(anims, "Show " + hut.name, after_level_id, 0);
		anim.m_ButtonToShow = hut;
		anim.m_HideAction = Action<ASActionHideMoMButton>(anim, Cond.since_anim_start, 0f, null);
		anim.m_ShowAction = Action<ASActionShowMomButtonWithAnim>(anim, Cond.since_action_end, 0.5f, anim.m_HideAction);
		anim.m_ShowAction.m_SoundStart = Build.Clip("Hut Shown");
		MarkPlayed(anim, anim.m_ShowAction);
	}

	// the last hut shakes and sparkles, crystals are given, the room's exit shows and opens, the cloud drifting over it
	// is blown away, the camera goes to the exit, and on to the next room (after Room2, the last room, the main menu
	// with the finished game's info)
	static void AddRoomClearedAnim(RoomsAnimManager anims, Transform root, MoMHut last, int room_idx)
	{
		ASAnimation anim = Sequence<ASAnimation>(anims, "Room Cleared", last.m_LevelId, 0);
		PackedSprite exit = Build.Sprite("Room Exit", root, 6f, 2f);
		exit.renderer.enabled = false;
		MoverXYZ cloud = Build.Visible("Exit Cloud", root, 6f, 0f, 2f).AddComponent<MoverXYZ>();
		cloud.m_Speed = new Vector3(0.1f, 0f, 0f);

		ASActionShakeObject shake = Action<ASActionShakeObject>(anim, Cond.since_anim_start, 0.5f, null);
		shake.m_ObjectToShake = last.transform;
		ASActionStartParticles sparks = Action<ASActionStartParticles>(anim, Cond.since_action_start, 0f, shake);
		sparks.m_ParticleSystem = Build.Obj("Hut Sparks", last.transform).AddComponent<ParticleSystem>();
		ASActionPlaySound sound = Action<ASActionPlaySound>(anim, Cond.since_action_start, 0f, shake);
		sound.m_Sound = Build.Clip("Room Cleared", 1.5f);
		Action<ASActionIncreaseCrystals>(anim, Cond.since_action_end, 0f, shake);
		ASActionFadeSprite fade = Action<ASActionFadeSprite>(anim, Cond.since_action_end, 0.2f, shake);
		fade.m_SpriteToManipulate = exit;
		fade.m_EnableSprRendOnStart = true;
		fade.m_AlphaAnimation = new[] { new ScalarInterpolator_point { val = 0f, t = 0f }, new ScalarInterpolator_point { val = 1f, t = 1f } };
		Action<ASActionPlaySpriteAnim>(anim, Cond.since_action_end, 0f, fade).m_SpriteToManipulate = exit;
		ASActionDisableMover stop = Action<ASActionDisableMover>(anim, Cond.since_action_start, 0f, fade);
		stop.m_MoverToDisable = cloud;
		ASActionMoveWithSpeed blow = Action<ASActionMoveWithSpeed>(anim, Cond.since_action_end, 0f, stop);
		blow.m_ObjectToManipulate = cloud.transform;
		Action<ASActionDisableTransform>(anim, Cond.since_action_end, 0f, blow).m_ObjToDisable = cloud.gameObject;
		ASActionMoveCamera camera = Action<ASActionMoveCamera>(anim, Cond.since_action_start, 0f, fade);
		camera.m_MoveToPlace = exit.transform;
		camera.m_ZoomMax = 1.5f;
		ASActionMarkAnimAsPlayed mark = MarkPlayed(anim, camera);
		ASActionGoToNextRoom next = Action<ASActionGoToNextRoom>(anim, Cond.since_action_end, 0.5f, mark);
		next.m_CurrRoomIdx = room_idx;
		next.m_ShowFinishGameInfo = room_idx == 1;
	}

	// the hut appears (first visit), and once bought its price tablet goes in sparks (the visit after)
	static void AddMinigameAnims(RoomsAnimManager anims, MomMinigameHut hut)
	{
		ASAnimationShowMinigame show = Sequence<ASAnimationShowMinigame>(anims, "Show " + hut.name, 0, 0);
		show.m_MinigameToShow = hut;
		show.m_HideAction = Action<ASActionShow>(show, Cond.since_anim_start, 0f, null);
		show.m_HideAction.m_Show = false;
		show.m_ShowAnim = Action<ASActionShowMinigameButtonWithAnim>(show, Cond.since_action_end, 0.5f, show.m_HideAction);
		MarkPlayed(show, show.m_ShowAnim);

		ASAnimationUnlockMinigame unlock = Sequence<ASAnimationUnlockMinigame>(anims, "Unlock " + hut.name, 0, hut.m_LevelId);
		unlock.m_MinigameToUnlock = hut;
		hut.m_PriceTablet.m_DisappearEffectPos = hut.m_PriceTablet.transform;
		unlock.m_SpawnAction = Action<ASActionSpawnParticles>(unlock, Cond.since_anim_start, 0.5f, null);
		unlock.m_SpawnAction.m_EffectPrefab = s_SparksPrefab;
		unlock.m_HideAction = Action<ASActionShow>(unlock, Cond.since_action_start, 0f, unlock.m_SpawnAction);
		unlock.m_HideAction.m_Show = false;
		MarkPlayed(unlock, unlock.m_HideAction);
	}

	// each rune flies from its level's hut to the emblem once its level is won; once all are won, a visit with nothing
	// else to play destroys one of their huts and shows it again: its level is to be won again, and its rune to fly again
	static void AddRuneAnims(RoomsAnimManager anims, Transform root, MoMHut emblem)
	{
		int n = emblem.m_Runes.Length;
		MoMHut[] huts = new MoMHut[n];
		ParticleSystem[] particles = new ParticleSystem[n];
		RoomsAnimManagerStartCondition[] rune_anims = new RoomsAnimManagerStartCondition[n];
		Transform[] runes = new Transform[n];
		for (int i = 0; i < n; i++)
		{
			int id = emblem.m_Runes[i].m_LevelToWin;
			huts[i] = Hut<MoMHut>(root, id);
			particles[i] = Build.Obj("Hut " + id + " Destroyed", huts[i].transform).AddComponent<ParticleSystem>();
			runes[i] = emblem.m_Runes[i].m_Rune;
			ASAnimation anim = Sequence<ASAnimation>(anims, "Rune " + id, id, 0);
			rune_anims[i] = anim.transform.parent.GetComponent<RoomsAnimManagerStartCondition>();
			ASActionObjectServer_RuneById icon = anim.gameObject.AddComponent<ASActionObjectServer_RuneById>();
			icon.m_RunePlace = huts[i].transform;
			icon.m_LevelId = id;
			ASActionShow hide = Action<ASActionShow>(anim, Cond.since_anim_start, 0f, null);
			hide.m_ObjectToManipulate = runes[i];
			hide.m_Show = false;
			ASActionMoveAndShrink fly = Action<ASActionMoveAndShrink>(anim, Cond.since_anim_start, 0.2f, null);
			fly.m_SpriteToManipulate_server = icon;
			fly.m_MovePlace = runes[i];
			fly.m_MoveTime = 0.6f;
			fly.m_EnableRendOnStart = true;
			fly.m_DisableRendOnEnd = true;
			ASActionShow show = Action<ASActionShow>(anim, Cond.since_action_end, 0f, fly);
			show.m_ObjectToManipulate = runes[i];
			Action<ASActionManipulateEmblem>(anim, Cond.since_action_end, 0f, show).m_HutToManipulate = emblem;
			MarkPlayed(anim, show);
		}

		// (last: it plays only if no other sequence started this visit)
		ASAnimationRestartLevel restart = Sequence<ASAnimationRestartLevel>(anims, "Restart Level", huts[n - 1].m_LevelId, 0);
		restart.m_PossibleHutToBeRestarted = huts;
		restart.m_CorrespondingDestroyParticles = particles;
		restart.m_CorrespondingShowRuneAnims = rune_anims;
		restart.m_CorrespondingShowRunes = runes;
		restart.m_ShakeAction = Action<ASActionShakeObject>(restart, Cond.since_anim_start, 0.5f, null);
		restart.m_StartDestroyParticlesAction = Action<ASActionStartParticles>(restart, Cond.since_action_end, 0f, restart.m_ShakeAction);
		restart.m_HideRuneAction = Action<ASActionShow>(restart, Cond.since_action_start, 0f, restart.m_StartDestroyParticlesAction);
		restart.m_HideRuneAction.m_Show = false;
		restart.m_ShowAction = Action<ASActionShowMomButtonWithAnim>(restart, Cond.since_action_start, 0f, restart.m_StartDestroyParticlesAction);
		MarkPlayed(restart, restart.m_ShowAction);
	}

	// a minigame comes in to a looped sound (first visit): it fades in, goes to the centre shrunk, waits there, goes to
	// its place, and is made available
	static void AddMinigameSpecialAnim(RoomsAnimManager anims, Transform root, MomMinigameHut hut)
	{
		ASAnimationShowMinigameSpecial show = Sequence<ASAnimationShowMinigameSpecial>(anims, "Bring " + hut.name, 0, 0);
		show.m_MinigameToShow = hut;
		ASActionHideMinigameHut hide = Action<ASActionHideMinigameHut>(show, Cond.since_anim_start, 0f, null);
		hide.m_HutToHide = hut;
		show.m_FadeInAction = Action<ASActionFadeSprite>(show, Cond.since_action_end, 0.2f, hide);
		show.m_FadeInAction.m_EnableSprRendOnStart = true;
		show.m_FadeInAction.m_AlphaAnimation = new[] { new ScalarInterpolator_point { val = 0f, t = 0f }, new ScalarInterpolator_point { val = 1f, t = 0.5f } };
		ASActionPlayLoopedSound sound = Action<ASActionPlayLoopedSound>(show, Cond.since_action_start, 0f, show.m_FadeInAction);
		sound.m_SoundToPlay = Build.Clip("Minigame Comes");
		sound.m_FinishAfterTime = 10f;
		show.m_MoveAndShrinkToCenter = Action<ASActionMoveAndShrink>(show, Cond.since_action_end, 0f, show.m_FadeInAction);
		show.m_MoveAndShrinkToCenter.m_MovePlace = Build.Obj("Library Centre", root).transform;
		show.m_MoveAndShrinkToCenter.m_ShrinkToSizeMultipl = 0.5f;
		ASActionNOP pause = Action<ASActionNOP>(show, Cond.since_action_end, 0f, show.m_MoveAndShrinkToCenter);
		pause.m_TimeTillEnd = 0.5f;
		show.m_MoveAndShrinkToPlace = Action<ASActionMoveAndShrink>(show, Cond.since_action_end, 0f, pause);
		show.m_MoveAndShrinkToPlace.m_ShrinkToSizeMultipl = 1f;
		show.m_MoveAndShrinkToPlace.m_ShringMulIsAbsoluteSize = true;
		Action<ASActionFinishAllLoopedSounds>(show, Cond.since_action_end, 0f, show.m_MoveAndShrinkToPlace);
		ASActionShowMinigameButtonWithAnim ready = Action<ASActionShowMinigameButtonWithAnim>(show, Cond.since_action_end, 0f, show.m_MoveAndShrinkToPlace);
		ready.m_HutToShow = hut;
		ready.m_GrowTime = 0f;
		MarkPlayed(show, ready);
	}
}
