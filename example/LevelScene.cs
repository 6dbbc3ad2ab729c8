// The level scenes ("Level" + id for each level of the level table): camera, touches, the level manager with the
// board's prefabs (board, slot, slot marks, a furry per brick type, special slots, a web per board size in Resources),
// the cannons, the game mode, undo, and the HUD (timer, puzzle counter, success pop-up, restart and undo buttons).
using UnityEngine;

public static class LevelScene
{
	// the ids of CampaignManager's level table
	static readonly int[] c_LevelIds = { 900, 901, 1001, 1002, 1003, 1004, 1005, 1006, 2001, 2002, 98001, 98002, 98003 };

	// a brick per type the boards use, and its letter in the board files
	static readonly BricksBrick.EBrickTypes[] c_BrickTypes = {
		BricksBrick.EBrickTypes.RED, BricksBrick.EBrickTypes.GREEN, BricksBrick.EBrickTypes.BLUE, BricksBrick.EBrickTypes.ANY,
		BricksBrick.EBrickTypes.FLIPPER, BricksBrick.EBrickTypes.CRAZY_NEW, BricksBrick.EBrickTypes.NINJA,
		BricksBrick.EBrickTypes.WIZZARD, BricksBrick.EBrickTypes.WIZZARD_NONE, BricksBrick.EBrickTypes.ROUNDER };
	static readonly string c_BrickLetters = "RGBAFCJZEO";
	// the slot types that have a mark (NONE has none)
	static readonly BricksBrick.EBrickTypes[] c_SlotTypes = {
		BricksBrick.EBrickTypes.RED, BricksBrick.EBrickTypes.GREEN, BricksBrick.EBrickTypes.BLUE, BricksBrick.EBrickTypes.ANY,
		BricksBrick.EBrickTypes.WIZZARD, BricksBrick.EBrickTypes.WIZZARD_NONE };
	static readonly string c_SlotLetters = "RGBAZE";
	static readonly int[,] c_BoardSizes = { { 2, 2 }, { 3, 3 }, { 4, 4 }, { 2, 3 }, { 3, 4 }, { 4, 3 } };

	static BricksBoard s_BoardPrefab;
	static CannonsManager s_CannonsPrefab;

	public static void Register()
	{
		s_BoardPrefab = BuildBoardPrefab();
		CannonBase cannon = Build.Prefab("Cannon", go =>
		{
			go.AddComponent<Renderer>();
			go.AddComponent<BoxCollider>();
			go.AddComponent<CannonBase>().m_WrongSlotSound = Build.Clip("wrong slot");
		}).GetComponent<CannonBase>();
		s_CannonsPrefab = Build.Prefab("Cannons", go => go.AddComponent<CannonsManager>().m_CannonPrefab = cannon).GetComponent<CannonsManager>();

		foreach (int level_id in c_LevelIds)
		{
			Application.RegisterScene("Level" + level_id, () => BuildLevel(level_id));
		}
	}

	static BricksBoard BuildBoardPrefab()
	{
		BricksBoardSlot_vis[] marks = new BricksBoardSlot_vis[c_SlotTypes.Length + 1];
		for (int i = 0; i < c_SlotTypes.Length; i++)
		{
			string name = "Mark " + c_SlotLetters[i];
			marks[i] = new BricksBoardSlot_vis();
			marks[i].tpe = c_SlotTypes[i];
			marks[i].vis_prefab = Build.Prefab(name, go =>
			{
				go.AddComponent<Renderer>();
				go.AddComponent<PackedSprite>();
				go.AddComponent<PingPongResizer>();
				BricksBoardSlotVis vis = go.AddComponent<BricksBoardSlotVis>();
				vis.m_CollectedSounds = new AudioClip[] { Build.Clip("collected") };
				vis.m_CollectedSounds2 = new AudioClip[] { Build.Clip("collected 2") };
				vis.m_CreateEffectSound = Build.Clip("mark created");
			}).GetComponent<BricksBoardSlotVis>();
		}
		marks[c_SlotTypes.Length] = new BricksBoardSlot_vis();
		marks[c_SlotTypes.Length].tpe = BricksBrick.EBrickTypes.NONE;

		SelfDestroyer wrong_effect = Build.Prefab("Wrong slot", go =>
		{
			go.AddComponent<Renderer>();
			go.AddComponent<UIPanel>();
			go.AddComponent<SelfDestroyer>();
		}).GetComponent<SelfDestroyer>();

		BricksBoardSlot slot = Build.Prefab("Slot", go =>
		{
			go.AddComponent<BoxCollider>().size = new Vector3(1.3f, 0.2f, 1.3f);
			BricksBoardSlot s = go.AddComponent<BricksBoardSlot>();
			s.m_VisPrefabs = marks;
			s.m_EmptyFieldWrongSlotEffectPrefab = wrong_effect;
		}).GetComponent<BricksBoardSlot>();

		BricksPrefab[] bricks = new BricksPrefab[c_BrickTypes.Length];
		for (int i = 0; i < c_BrickTypes.Length; i++)
		{
			BricksBrick.EBrickTypes tpe = c_BrickTypes[i];
			bool universal = tpe == BricksBrick.EBrickTypes.NINJA || tpe == BricksBrick.EBrickTypes.WIZZARD ||
				tpe == BricksBrick.EBrickTypes.WIZZARD_NONE || tpe == BricksBrick.EBrickTypes.ROUNDER;
			bricks[i] = new BricksPrefab();
			bricks[i].tpe = tpe;
			bricks[i].prefab = Build.Prefab("Brick " + c_BrickLetters[i], go =>
			{
				go.AddComponent<Renderer>();
				go.AddComponent<PackedSprite>();
				go.AddComponent<PingPongResizer>();
				go.AddComponent<BrickAnimManager>();
				BricksBrick b;
				if (tpe == BricksBrick.EBrickTypes.FLIPPER)
				{
					BricksBrickFlipper f = go.AddComponent<BricksBrickFlipper>();
					f.m_FlipEffectParticles = Build.Obj("Flip effect", go.transform).AddComponent<ParticleSystem>();
					b = f;
				}
				else if (tpe == BricksBrick.EBrickTypes.CRAZY_NEW)
				{
					BricksBrickCrazy c = go.AddComponent<BricksBrickCrazy>();
					c.m_FlipEffectParticles = Build.Obj("Flip effect", go.transform).AddComponent<ParticleSystem>();
					b = c;
				}
				else if (tpe == BricksBrick.EBrickTypes.ROUNDER)
					b = go.AddComponent<BricksBrickRounder>();
				else
					b = go.AddComponent<BricksBrick>();
				b.m_Type = tpe;
				b.m_IsShotFromUniversalCannon = universal;
			}).GetComponent<BricksBrick>();
		}

		BoardSpecialSlotsVis special = Build.Prefab("Special slots", go =>
		{
			go.AddComponent<EZScreenPlacement>();
			BoardSpecialSlotsVis v = go.AddComponent<BoardSpecialSlotsVis>();
			v.m_NewPuzzleAnimSound = Build.Clip("special slots shown");
			v.m_SpecialSlots = new BoardSpecialSlotVis[4];
			for (int i = 0; i < v.m_SpecialSlots.Length; i++)
			{
				GameObject s = Build.Visible("Special slot", go.transform, -6.5f, 0f, 3.5f - 1.2f * i);
				v.m_SpecialSlots[i] = s.AddComponent<BoardSpecialSlotVis>();
				v.m_SpecialSlots[i].m_Sprite = s.AddComponent<PackedSprite>();
			}
		}).GetComponent<BoardSpecialSlotsVis>();

		BoardPrefab[] boards = new BoardPrefab[c_BoardSizes.GetLength(0)];
		for (int i = 0; i < boards.Length; i++)
		{
			int w = c_BoardSizes[i, 0], h = c_BoardSizes[i, 1];
			boards[i] = new BoardPrefab();
			boards[i].tpe = (BricksBoard.BoardTypes)i;
			boards[i].vis_prefab_path = "Boards/Board_" + w + "x" + h;
			Resources.Register(boards[i].vis_prefab_path, BuildBoardVisPrefab(w, h));
		}

		return Build.Prefab("Board", go =>
		{
			BricksBoard b = go.AddComponent<BricksBoard>();
			b.m_BrickPrefabs = bricks;
			b.m_SlotPrefab = slot;
			b.m_BoardPrefabs = boards;
			b.m_SpecialSlotsVisPrefab = special;
		}).GetComponent<BricksBoard>();
	}

	// the board's web: the cannon lines around it, the universal cannon by the special slots, a collider for taps
	static GameObject BuildBoardVisPrefab(int w, int h)
	{
		return Build.Prefab("Board " + w + "x" + h, go =>
		{
			float hw = w * BricksBoard.m_SlotSizeX * 0.5f + 0.7f, hh = h * BricksBoard.m_SlotSizeZ * 0.5f + 0.7f;
			go.AddComponent<Renderer>();
			MeshFilter mesh = go.AddComponent<MeshFilter>();
			mesh.sharedMesh = new Mesh();
			go.AddComponent<BoxCollider>().size = new Vector3(w * BricksBoard.m_SlotSizeX, 0.1f, h * BricksBoard.m_SlotSizeZ);
			BricksBoardVis vis = go.AddComponent<BricksBoardVis>();
			vis.m_BoardMesh = mesh;
			vis.m_WebMeshSprite = go.AddComponent<VertexMatColorableSprite>();
			vis.m_CannonLeftLineCenter = Build.Obj("Left line", go.transform, -hw).transform;
			vis.m_CannonRightLineCenter = Build.Obj("Right line", go.transform, hw).transform;
			vis.m_CannonBottomLineCenter = Build.Obj("Bottom line", go.transform, 0f, 0f, -hh).transform;
			vis.m_CannonTopLineCenter = Build.Obj("Top line", go.transform, 0f, 0f, hh).transform;
			vis.m_CannonUniversalLineCenter = Build.Obj("Universal line", go.transform, -6.5f, 0f, 4.7f).transform;
		});
	}

	// built inactive, then woken at once, as a loaded Unity scene is
	public static void BuildLevel(int level_id)
	{
		Host.AddServices();
		GameObject scene = Build.Obj("Level");
		scene.SetActive(false);
		Transform root = scene.transform;

		GameObject cam = Build.Obj("Camera", root, 0f, 20f, 0f);
		cam.tag = "MainCamera";
		cam.AddComponent<Camera>().orthographicSize = 6f;
		cam.AddComponent<GameCameraLogic>();
		Build.Obj("Click Manager", root).AddComponent<TDClickManager>();
		Build.Obj("Floor Grid", root).AddComponent<FloorGridManager>();

		TDLevelManager level = Build.Obj("Level Manager", root).AddComponent<TDLevelManager>();
		level.m_LevelId = level_id;
		level.m_BoardPrefab = s_BoardPrefab;
		level.m_CannonsManagerPrefab = s_CannonsPrefab;
		level.m_BoardCenterPosition = Build.Obj("Board Center", root).transform;

		GameObject mode = Build.Obj("Game Mode", root);
		mode.AddComponent<BricksLevelGenerator_forward>();
		mode.AddComponent<BricksGameModeManager>();
		BricksUndoManager undo = Build.Obj("Undo Manager", root).AddComponent<BricksUndoManager>();

		BuildHUD(root, undo);
		LevelSceneMinigames.Add(level_id, root);
		GeneratorScene.Add(level_id, root);
		LevelSceneEnd.Add(root);
		scene.SetActive(true);
	}

	static void BuildHUD(Transform root, BricksUndoManager undo)
	{
		Build.Obj("Mode Presenter", root, 0f, 0f, 4.5f).AddComponent<BricksModePresenter>();

		GameObject timer_obj = Build.Obj("Timer", root, -4f, 0f, 5.4f);
		BricksTimer timer = timer_obj.AddComponent<BricksTimer>();
		timer.m_TextSprite = Build.Text("Time", timer_obj.transform);
		timer.m_Resizer = timer_obj.AddComponent<PingPongResizer>();
		timer.m_StopClockEffectSymbol = Build.Sprite("Stopped Clock", timer_obj.transform);
		timer.m_TickSound = Build.Clip("tick");

		GameObject counter_obj = Build.Obj("Puzzle Counter", root, -1.5f, 0f, 5.4f);
		counter_obj.AddComponent<BricksPuzzleCounter>().m_TextSprite = Build.Text("Puzzles", counter_obj.transform);

		GameObject popup_obj = Build.Obj("Success Popup", root, 0f, 5f, 0f);
		UIPanel popup_panel = popup_obj.AddComponent<UIPanel>();
		popup_panel.m_Shown = false;
		popup_panel.m_HideAfter = 1f;
		popup_obj.AddComponent<DelayedPlaySound>();
		BricksSuccessPopup popup = popup_obj.AddComponent<BricksSuccessPopup>();
		Transform p = popup_obj.transform;
		popup.m_MainText = Build.Text("Success Text", p);
		popup.m_SubText = Build.Text("Success Subtext", p, "", 0f, -0.8f);
		popup.m_ManaSymbol = Build.Sprite("Mana Symbol", p, -0.8f, -1.6f);
		popup.m_ManaAmountText = Build.Text("Mana Amount", p, "", 0f, -1.6f);
		popup.m_PuzzleSymbol = Build.Sprite("Puzzle Symbol", p, -0.8f, -1.6f);
		popup.m_ShowSound = Build.Clip("solved");

		HUDButtonsManager buttons = Build.Obj("HUD Buttons", root).AddComponent<HUDButtonsManager>();
		buttons.m_RestartButton = Build.Button("Restart", buttons.transform, buttons, "OnRestartClicked", 6.5f, 5.3f);
		buttons.m_RestartPointer = Build.Visible("Restart Pointer", buttons.transform, 6.5f, 0f, 4.4f).transform;
		Build.Button("Undo", buttons.transform, undo, "OnUndoClicked", 5f, 5.3f);

		Build.Obj("Time Solution Panel", root).AddComponent<HUDTimeSolutionPanel>();
		LevelSceneTimed.BuildHUD(root);
	}
}
