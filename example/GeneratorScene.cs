// The developer's level-generator scene "Generator": a level scene whose level manager generates its boards from
// the params an inspector would hold (here a 3x3 board of green, red and any bricks, at most one none brick), with
// the new-board and save buttons; and the mana counter of the levels of generated puzzles.
using System.IO;
using UnityEngine;

public static class GeneratorScene
{
	// the generator scene's level manager is in no level of the level table
	const int c_GeneratorLevelId = 0;

	public static void Register()
	{
		Application.RegisterScene("Generator", () => LevelScene.BuildLevel(c_GeneratorLevelId));
	}

	// LevelScene's builder calls it for every level scene, before the scene wakes
	public static void Add(int level_id, Transform root)
	{
		if (level_id == c_GeneratorLevelId)
			AddGenerator(root);
		else if (level_id == 1005)
		{
			GameObject counter = Build.Obj("Mana Counter", root, 1.5f, 0f, 5.4f);
			counter.AddComponent<BricksManaCounter>().m_TextSprite = Build.Text("Mana", counter.transform);
		}
	}

	static void AddGenerator(Transform root)
	{
		// the folders of the game's project the save buttons write into
		Directory.CreateDirectory("GeneratedLevels");
		Directory.CreateDirectory("GeneratedParams");

		TDLevelManager level = root.Find("Level Manager").GetComponent<TDLevelManager>();
		level.m_GeneratorLevel = true;
		level.m_GeneratorLevelDeveloper = true;

		BricksLevelGenerator_params p = level.m_GeneratorParams;
		p.m_BoardSize = BricksLevelGenerator_params.EBoardSizes.size_3x3;
		p.m_AnyBrickOccurenceProb = 1;
		p.m_GreenBrickOccurenceProb = 1;
		p.m_BlueBrickOccurenceProb = 0;
		p.m_RedBrickOccurenceProb = 1;
		p.m_MaxSpecialFurriesNum = 0;
		p.m_MaxSpecialWebFurriesNum = 0;
		p.m_NoneBricksMin = 0;
		p.m_NoneBricksMax = 1;

		BricksGameModeManager mode = root.Find("Game Mode").GetComponent<BricksGameModeManager>();
		Build.Button("New Board", root, mode, "OnGenerateNewBoardClicked", 6.5f, -3f).gameObject.AddComponent<BricksNewBoardButton>();
		Build.Button("Save Board", root, mode, "SaveBoardToFile", 6.5f, -4f);
		Build.Button("Save Params", root, level.gameObject.AddComponent<GeneratorParamsInspector>(), "SaveToFile", 6.5f, -5f);
	}
}

// the inspector's button of the level manager's generator params
public class GeneratorParamsInspector : MonoBehaviour
{
	void SaveToFile()
	{
		((TDLevelManager)GetComponent(typeof(TDLevelManager))).m_GeneratorParams.SaveToFile();
	}
}
