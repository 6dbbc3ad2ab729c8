// The minigames' objects in the level scenes of the Library's levels: the mana counter, and for catch the star (98001)
// the lanes, the furries' places and the stars' generator, for hero (98002) the stars on a board and the furry that
// jumps to them, for mach3 (98003) the board of stars; their prefabs: stars and furries with colliders, the boards
// by size index, the "+mana" reward info.
using UnityEngine;

public static class LevelSceneMinigames
{
	static readonly BricksBrick.EBrickTypes[] c_Types = { BricksBrick.EBrickTypes.GREEN, BricksBrick.EBrickTypes.RED, BricksBrick.EBrickTypes.BLUE };
	static readonly string[] c_Colours = { "Green", "Red", "Blue" };

	// the prefabs, made once
	static CatchFurryManaRewardInfo s_RewardInfo;
	static CatchStarFurry[] s_CatchStarFurries;
	static CatchStarStar[] s_CatchStarStars;
	static HeroMinigameStar[] s_HeroStars;
	static Transform[] s_HeroBoards;
	static HeroMinigameFurry s_HeroFurry;
	static Mach3MinigameStar[] s_Mach3Stars;
	static Transform[] s_Mach3Boards;

	public static void Add(int level_id, Transform root)
	{
		if (level_id < 98001 || level_id > 98003)
			return;
		if (s_RewardInfo == null)
			BuildPrefabs();

		// a minigame has no board to undo or solve
		foreach (string button in new[] { "Undo", "Solution" })
			UnityEngine.Object.DestroyImmediate(Host.FindIn(root, button));

		GameObject counter = Build.Obj("Mana Counter", root, 1.5f, 0f, 5.4f);
		counter.AddComponent<BricksManaCounter>().m_TextSprite = Build.Text("Mana", counter.transform);

		if (level_id == 98001)
			AddCatchStar(root);
		else if (level_id == 98002)
			AddHero(root);
		else
			AddMach3(root);
	}

	static void BuildPrefabs()
	{
		s_RewardInfo = BuildRewardInfo();
		s_CatchStarFurries = new CatchStarFurry[3];
		s_CatchStarStars = new CatchStarStar[3];
		s_HeroStars = new HeroMinigameStar[3];
		s_Mach3Stars = new Mach3MinigameStar[3];
		for (int i = 0; i < 3; i++)
		{
			s_CatchStarFurries[i] = CatchStarFurryPrefab(i);
			s_CatchStarStars[i] = CatchStarStarPrefab(i);
			s_HeroStars[i] = HeroStarPrefab(i);
			s_Mach3Stars[i] = Mach3StarPrefab(i);
		}
		s_HeroBoards = Boards("Hero", new int[,] { { 3, 3 }, { 4, 3 }, { 4, 4 } });
		s_Mach3Boards = Boards("Mach3", new int[,] { { 3, 3 }, { 4, 3 }, { 5, 4 }, { 6, 4 }, { 7, 5 } });
		s_HeroFurry = Build.Prefab("Hero Furry", go =>
		{
			go.AddComponent<Renderer>();
			go.AddComponent<PackedSprite>();
			HeroMinigameFurry furry = go.AddComponent<HeroMinigameFurry>();
			furry.m_AlphaFadeEffect = go.AddComponent<AlphaFadeSprite>();
			furry.m_AnimManager = go.AddComponent<BrickAnimManager>();
		}).GetComponent<HeroMinigameFurry>();
	}

	// "+n" rising and fading, with "Combo xN" above it when the combo is over 1
	static CatchFurryManaRewardInfo BuildRewardInfo()
	{
		return Build.Prefab("Mana Reward", go =>
		{
			CatchFurryManaRewardInfo info = go.AddComponent<CatchFurryManaRewardInfo>();
			info.m_AddPlusToText = true;
			info.m_ManaAmountText = Build.Text("Mana Reward Amount", go.transform);
			info.m_ManaAmountFadeSprite = info.m_ManaAmountText.gameObject.AddComponent<AlphaFadeSprite>();
			info.m_ComboText = Build.Text("Mana Reward Combo", go.transform, "", 0f, 0.6f);
			info.m_ComboTextFadeSprite = info.m_ComboText.gameObject.AddComponent<AlphaFadeSprite>();
			info.m_ManaIconFadeSprite = Build.Sprite("Mana Reward Icon", go.transform, -0.6f).gameObject.AddComponent<AlphaFadeSprite>();
		}).GetComponent<CatchFurryManaRewardInfo>();
	}

	static AudioClip[] Clips(string name, int n)
	{
		AudioClip[] clips = new AudioClip[n];
		for (int i = 0; i < n; i++)
			clips[i] = Build.Clip(name + " " + (i + 1));
		return clips;
	}

	// a furry to launch: tapped or dragged over, it flies up across the lanes
	static CatchStarFurry CatchStarFurryPrefab(int colour)
	{
		return Build.Prefab(c_Colours[colour] + " Furry", go =>
		{
			go.AddComponent<Renderer>();
			go.AddComponent<PackedSprite>();
			go.AddComponent<AlphaFadeSprite>();
			go.AddComponent<BoxCollider>();
			CatchStarFurry furry = go.AddComponent<CatchStarFurry>();
			furry.m_AnimManager = go.AddComponent<BrickAnimManager>();
			furry.m_BrickType = c_Types[colour];
		}).GetComponent<CatchStarFurry>();
	}

	static CatchStarStar CatchStarStarPrefab(int colour)
	{
		return Build.Prefab(c_Colours[colour] + " Star", go =>
		{
			go.AddComponent<Renderer>();
			go.AddComponent<BoxCollider>();
			CatchStarStar star = go.AddComponent<CatchStarStar>();
			star.m_Sprite = go.AddComponent<PackedSprite>();
			star.m_DestroyEffect = go.AddComponent<ParticleSystem>();
			star.m_Tpe = c_Types[colour];
		}).GetComponent<CatchStarStar>();
	}

	// stars cross the screen along the lanes (between the boundaries); the furries wait below them
	static void AddCatchStar(Transform root)
	{
		CatchStarLaneManager lanes = Build.Obj("Lanes", root).AddComponent<CatchStarLaneManager>();
		Transform l = lanes.transform;
		lanes.m_LeftBoundary = Build.Obj("Left Boundary", l, -7f).transform;
		lanes.m_RightBoundary = Build.Obj("Right Boundary", l, 7f).transform;
		lanes.m_SingleLanePos = Build.Obj("Lane", l, 0f, 0f, 1.5f).transform;
		lanes.m_DoubleLaneTop = Build.Obj("Lane", l, 0f, 0f, 2.5f).transform;
		lanes.m_DoubleLaneBottom = Build.Obj("Lane", l, 0f, 0f, 0.5f).transform;
		lanes.m_TrippleLaneTop = Build.Obj("Lane", l, 0f, 0f, 3f).transform;
		lanes.m_TrippleLaneMiddle = Build.Obj("Lane", l, 0f, 0f, 1.5f).transform;
		lanes.m_TrippleLaneBottom = Build.Obj("Lane", l, 0f, 0f, 0f).transform;
		lanes.m_QuadrupleLaneTop = Build.Obj("Lane", l, 0f, 0f, 3f).transform;
		lanes.m_QuadrupleLaneMiddleTop = Build.Obj("Lane", l, 0f, 0f, 2f).transform;
		lanes.m_QuadrupleLaneMiddleBottom = Build.Obj("Lane", l, 0f, 0f, 1f).transform;
		lanes.m_QuadrupleLaneBottom = Build.Obj("Lane", l, 0f, 0f, 0f).transform;

		CatchStarFurryManager furries = Build.Obj("Furries", root).AddComponent<CatchStarFurryManager>();
		furries.m_PossibleFurriesPlaces = new Transform[4];
		for (int i = 0; i < furries.m_PossibleFurriesPlaces.Length; i++)
			furries.m_PossibleFurriesPlaces[i] = Build.Obj("Furry Place", furries.transform, -4.5f + 3f * i, 0f, -3.5f).transform;
		furries.m_GreenFurryPrefab = s_CatchStarFurries[0];
		furries.m_RedFurryPrefab = s_CatchStarFurries[1];
		furries.m_BlueFurryPrefab = s_CatchStarFurries[2];

		CatchStarStarsGenerator stars = Build.Obj("Stars", root).AddComponent<CatchStarStarsGenerator>();
		stars.m_GreenStarPrefab = s_CatchStarStars[0];
		stars.m_RedStarPrefab = s_CatchStarStars[1];
		stars.m_BlueStarPrefab = s_CatchStarStars[2];
		stars.m_ManaRewardInfoPrefab = s_RewardInfo;
		stars.m_NormalSounds = Clips("star caught", 2);
		stars.m_AlmostTheBestSound = Build.Clip("star combo");
		stars.m_TheBestSound = Build.Clip("star best combo");
	}

	// the web under a minigame's stars, by the minigame's size index
	static Transform[] Boards(string minigame, int[,] sizes)
	{
		Transform[] boards = new Transform[sizes.GetLength(0)];
		for (int i = 0; i < boards.Length; i++)
			boards[i] = Build.Prefab(minigame + " Board " + sizes[i, 0] + "x" + sizes[i, 1], go =>
			{
				go.AddComponent<Renderer>();
				MeshFilter mesh = go.AddComponent<MeshFilter>();
				mesh.sharedMesh = new Mesh();
				go.AddComponent<BricksBoardVis>().m_BoardMesh = mesh;
			}).transform;
		return boards;
	}

	// a star to tap: a collider on the star, its sprite (which grows and shrinks) below it
	static GameObject StarPrefab(string name, System.Action<GameObject, PackedSprite, ParticleSystem> add)
	{
		return Build.Prefab(name, go =>
		{
			go.AddComponent<BoxCollider>().size = new Vector3(1.2f, 1f, 1.2f);
			PackedSprite sprite = Build.Sprite(name + " Sprite", go.transform);
			add(go, sprite, go.AddComponent<ParticleSystem>());
		});
	}

	static HeroMinigameStar HeroStarPrefab(int colour)
	{
		return StarPrefab(c_Colours[colour] + " Star", (go, sprite, fx) =>
		{
			HeroMinigameStar star = go.AddComponent<HeroMinigameStar>();
			star.m_Sprite = sprite;
			star.m_DestroyFx = fx;
			star.m_StayTime = 2f;
		}).GetComponent<HeroMinigameStar>();
	}

	static void AddHero(Transform root)
	{
		HeroMinigameStarsManager stars = Build.Obj("Hero Stars", root).AddComponent<HeroMinigameStarsManager>();
		stars.m_GreenStarPrefab = s_HeroStars[0];
		stars.m_RedStarPrefab = s_HeroStars[1];
		stars.m_BlueStarPrefab = s_HeroStars[2];
		stars.m_BoardVisualizationsByIdx = s_HeroBoards;
		stars.m_ManaRewardInfoPrefab = s_RewardInfo;
		stars.m_CollectedSounds = Clips("star eaten", 3);

		HeroMinigameFurryManager furries = Build.Obj("Hero Furries", root).AddComponent<HeroMinigameFurryManager>();
		furries.m_FurryPlace = Build.Obj("Furry Place", furries.transform, 0f, 0f, -4f).transform;
		furries.m_FurryPrefab = s_HeroFurry;
	}

	static Mach3MinigameStar Mach3StarPrefab(int colour)
	{
		return StarPrefab(c_Colours[colour] + " Star", (go, sprite, fx) =>
		{
			Mach3MinigameStar star = go.AddComponent<Mach3MinigameStar>();
			star.m_Sprite = sprite;
			star.m_DestroyFx = fx;
			star.m_Tpe = c_Types[colour];
		}).GetComponent<Mach3MinigameStar>();
	}

	static void AddMach3(Transform root)
	{
		Mach3MinigameStarsManager stars = Build.Obj("Mach3 Stars", root).AddComponent<Mach3MinigameStarsManager>();
		stars.m_GreenStarPrefab = s_Mach3Stars[0];
		stars.m_RedStarPrefab = s_Mach3Stars[1];
		stars.m_BlueStarPrefab = s_Mach3Stars[2];
		stars.m_BoardVisualizationsByIdx = s_Mach3Boards;
		stars.m_ManaRewardInfoPrefab = s_RewardInfo;
		stars.m_NormalSounds = Clips("stars collected", 2);
		stars.m_AlmostTheBestSound = Build.Clip("stars combo");
		stars.m_TheBestSound = Build.Clip("stars best combo");
	}
}
