/*
 * Picks and owns the active game mode for a level and forwards gameplay events to it. Awake
 * registers this instance as the static singleton and caches the level generator on the same
 * GameObject. StartGame either starts a generated single puzzle or loads a mode definition from
 * the level's game mode file, builds the matching mode object and an optional tutorial, and starts
 * the mode. Every forwarding method below dereferences m_GameMode, so StartGame must run first.
 */
using UnityEngine;

public class BricksGameModeManager : MonoBehaviour
{
	/// <summary>
	/// Set in Awake and cleared in OnDestroy only while it still points at this instance, so
	/// destroying an older manager does not clear a newer one's registration.
	/// </summary>
	public static BricksGameModeManager m_Singleton = null;

	private EGameMode		m_GameModeName;
	
	private BricksGameModeBase m_GameMode;
	
	private BricksLevelGenerator m_LevelGeneratorForward;

	private BricksTutorialBase m_Tutorial;
	
	public enum EGameMode
	{
		SOLVE_ONE_PUZZLE,
		SOLVE_X_PUZZLES_IN_X_SECONDS,
		MULTIPLE_RANDOM_PUZZLES,
		MINIGAME_CATCH_STAR,
		MINIGAME_HERO,
		MINIGAME_MACH3,
		CHALLENGE,
		SOLVE_X_PUZZLES_IN_X_SECONDS_RANDOM,
		PURCHEASEABLE_REPEATS
	}
	
	public EGameMode	GameModeName
	{
		get { return m_GameModeName; }
	}
	
	public BricksGameModeBase	GameMode
	{
		get { return m_GameMode; }
	}
	
	public BricksTutorialBase Tutorial
	{
		get { return m_Tutorial; }
	}

	public BricksLevelGenerator LevelGeneratorForward
	{
		get { return m_LevelGeneratorForward; }
	}
	
	void Awake()
	{
		m_Singleton = this;
		
		// GetComponent returns null when no BricksLevelGenerator sits on this GameObject, and the
		// generated-level path then has no generator to call.
		m_LevelGeneratorForward = (BricksLevelGenerator)GetComponent(typeof(BricksLevelGenerator));
	}
	
	void OnDestroy()
	{
		if(m_Singleton == this)
		{
			m_Singleton = null; 
		}
	}
	
	public void StartGame()
	{
		// Generated levels skip the mode file and always run as a single puzzle.
		if(TDLevelManager.m_Singleton.m_GeneratorLevel)
		{
			m_GameModeName = EGameMode.SOLVE_ONE_PUZZLE;
			m_GameMode = new BricksGameModeOnePuzzle();

			m_GameMode.StartGeneratedGame();
		}
		else
		{
			BricksGameModeLoader l = new BricksGameModeLoader();
			
			BricksGameModeDefinition mode_def = 
				l.GetGameModeDefinitionFromTextAsset(TDLevelManager.m_Singleton.Level.m_GameModeFile);
			
			m_GameModeName = mode_def.m_GameMode;

			// A mode value not matched below leaves m_GameMode at its previous value, which is
			// null on a first start.
			if(m_GameModeName == EGameMode.SOLVE_ONE_PUZZLE)
			{
				m_GameMode = new BricksGameModeOnePuzzle();
			}
			else if(m_GameModeName == EGameMode.SOLVE_X_PUZZLES_IN_X_SECONDS)
			{
				m_GameMode = new BricksGameModeXPuzzlesXSeconds();
			}
			else if(m_GameModeName == EGameMode.MULTIPLE_RANDOM_PUZZLES)
			{
				m_GameMode = new BricksGameModeMultipleRandomPuzzles();
			} 
			else if(m_GameModeName == EGameMode.MINIGAME_CATCH_STAR)
			{
				m_GameMode = new BricksGameModeMinigameCatchStar();
			}
			else if(m_GameModeName == EGameMode.MINIGAME_HERO)
			{
				m_GameMode = new BricksGameModeMinigameHero();
			}
			else if(m_GameModeName == EGameMode.MINIGAME_MACH3)
			{
				m_GameMode = new BricksGameModeMinigameMach3();
			}
			else if(m_GameModeName == EGameMode.CHALLENGE)
			{
				m_GameMode = new BricksGameModeChallenge();
			}
			else if(m_GameModeName == EGameMode.SOLVE_X_PUZZLES_IN_X_SECONDS_RANDOM)
			{
				m_GameMode = new BricksGameModeXPuzzlesXSecondsRandom();
			}
			else if(m_GameModeName == EGameMode.PURCHEASEABLE_REPEATS)
			{
				m_GameMode = new BricksGameModePurcheasableRepeats();
			}

			// An empty tutorial path means no tutorial, and m_Tutorial keeps whatever it held
			// before.
			if(mode_def.m_TutorialPrefabPath.Length > 0)
			{
				GameObject tutorial_obj	= (GameObject)Instantiate(Resources.Load(mode_def.m_TutorialPrefabPath));
				
				m_Tutorial = (BricksTutorialBase)tutorial_obj.GetComponent(typeof(BricksTutorialBase));
			}
			
			m_GameMode.StartGame(mode_def);
		}
	}
	
	public void OnRecreateCurrBoardClicked()
	{
		m_GameMode.OnRecreateCurrBoardClicked();
	}
	
	public void SaveBoardToFile()
	{
		// Rebuilds the current board through the active mode before saving it.
		OnRecreateCurrBoardClicked();
		
		BricksBoardSaver saver = new BricksBoardSaver();
		saver.SaveBoardToFile();
	}
	
	public void OnGenerateNewBoardClicked()
	{
		m_GameMode.OnGenerateNewBoardClicked();
	}
	
	public void OnPuzzleSuccess()
	{
		m_GameMode.OnPuzzleSuccess();
	}

	public void OnPuzzleFailed()
	{
		m_GameMode.OnPuzzleFailed();
	}
	
	public void OnTimeEnded()
	{
		m_GameMode.OnTimeEnded();
	}
}
