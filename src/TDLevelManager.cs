using UnityEngine;

// the level scene's root: the board, the cannons, the game mode's start and the end of the level
public class TDLevelManager : MonoBehaviour
{
	public static TDLevelManager m_Singleton = null;

	public int m_LevelId;
	public bool m_GeneratorLevel = false;
	public bool m_GeneratorLevelDeveloper = false;
	public BricksLevelGenerator_params m_GeneratorParams = new BricksLevelGenerator_params();
	public Transform m_BoardCenterPosition;
	public BricksBoard m_BoardPrefab;
	public CannonsManager m_CannonsManagerPrefab;

	private BricksBoard m_Board;
	private CannonsManager m_CannonManager;
	private BricksTutorialBase m_SolutionShower;
	private int m_CurrBoardNumber = 0;
	private bool m_GameStarted = false;

	public BricksBoard Board
	{
		get { return m_Board; }
	}

	public CannonsManager CannonManager
	{
		get { return m_CannonManager; }
	}

	public BricksTutorialBase SolutionShower
	{
		get { return m_SolutionShower; }
	}

	public CampaignLvl Level
	{
		get { return CampaignManager.GetPointer().GetLevelWithId(m_LevelId); }
	}

	public int CurrBoardNumber
	{
		get { return m_CurrBoardNumber; }
	}

	void Awake()
	{
		m_Singleton = this;
	}

	void OnDestroy()
	{
		// the level's objects go with the scene: they skip their own cleanup
		FloorGridManager.m_LevelClosing = true;
		if (m_Singleton == this)
			m_Singleton = null;
	}

	// the game starts after the HUD objects' Start has hidden and prepared them
	void Update()
	{
		if (m_GameStarted)
			return;
		m_GameStarted = true;
		BricksGameModeManager.m_Singleton.StartGame();
	}

	public void InitializeNewBoard(int width, int height)
	{
		if (m_Board != null)
			Destroy(m_Board.gameObject);
		if (m_CannonManager != null)
			Destroy(m_CannonManager.gameObject);

		m_Board = (BricksBoard)Instantiate(m_BoardPrefab);
		m_Board.Initialize(width, height);

		m_CannonManager = (CannonsManager)Instantiate(m_CannonsManagerPrefab);
		m_CannonManager.Initialize();

		++m_CurrBoardNumber;
	}

	// the solution button's: from now on the level shows the next shot of the board's solution
	public SolutionShower m_SolutionShowerPrefab;

	public void TurnOnSolutionShower()
	{
		if (m_SolutionShower == null)
			m_SolutionShower = (SolutionShower)Instantiate(m_SolutionShowerPrefab);
	}

	public void Victory()
	{
		BricksTimer.m_Singleton.OnPreVictory();

		CampaignManager.GetPointer().SetIsWonForLevel(m_LevelId, true);

		GameSaveManager save = GameSaveManager.GetPointer();
		save.SetIntToSaveNoResave(GameSaveManager.ESavedIntsTypes.VictoriesInARow, save.GetIntToSave(GameSaveManager.ESavedIntsTypes.VictoriesInARow) + 1);
		save.SetIntToSaveNoResave(GameSaveManager.ESavedIntsTypes.DefeatsInARow, 0);
		save.Resave();
	}

	public void Defeat()
	{
		BricksTimer.m_Singleton.OnDefeat();

		if (m_CannonManager != null)
		{
			CannonBase[][] cannons = m_CannonManager.GetCannons();
			for (int i = 0; i < cannons.Length; i++)
				for (int j = 0; j < cannons[i].Length; j++)
					cannons[i][j].SetShootingEnabled(false);
		}

		GameSaveManager save = GameSaveManager.GetPointer();
		save.SetIntToSaveNoResave(GameSaveManager.ESavedIntsTypes.DefeatsInARow, save.GetIntToSave(GameSaveManager.ESavedIntsTypes.DefeatsInARow) + 1);
		save.SetIntToSaveNoResave(GameSaveManager.ESavedIntsTypes.VictoriesInARow, 0);
		save.Resave();
	}
}
