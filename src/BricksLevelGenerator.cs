using UnityEngine;

/// <summary>
/// Base generator. Subclasses override FillBoardAndCannons to fill the board. The last successful
/// result is kept so RecreateBoard can rebuild it without generating again.
/// </summary>
public class BricksLevelGenerator : MonoBehaviour
{
    protected BricksLevelGenerator_params m_CurrGenParams;

    private BricksBrick.EBrickTypes[,] m_LastGeneratedBoard;
    private CannonBase.SimulationBrick[][] m_LastGeneratedCannons;

    // Use this for initialization
    protected virtual void Start()
    {

    }

    protected virtual void OnDestroy()
    {
        // Returns early while the level is closing; nothing else happens here yet.
        if (FloorGridManager.m_LevelClosing) return;
    }

    public void GenerateLevel(BricksLevelGenerator_params generation_params)
    {
        m_CurrGenParams = generation_params;

        m_CurrGenParams.Initialize();

        // Both start at 2, so a size that BoardSizeToInts does not match (such as COUNT) gives a
        // 2x2 board.
        int w = 2;
        int h = 2;
        BoardSizeToInts(m_CurrGenParams.m_BoardSize, ref w, ref h);

        TDLevelManager.m_Singleton.InitializeNewBoard(w,h);

        // The base FillBoardAndCannons always returns false. Outside developer mode, a failed fill
        // sends the campaign back to the active room level.
        if (FillBoardAndCannons())
        {
            //because developer may want to re-create level and change its parameters
            //we save the board between the FillBoardAndCannons function and the Initialize method
            //so we are ensured that the last main board was generated (but not changed, i don't make the changes of the board when it's initialized or connected to other boards)
            SaveBoard(TDLevelManager.m_Singleton.Board, TDLevelManager.m_Singleton.CannonManager);
            
            //initializes the colliders on all bricks
            InitializeLevel(TDLevelManager.m_Singleton.Board, TDLevelManager.m_Singleton.CannonManager);
        }
        else
        {
            if (!TDLevelManager.m_Singleton.m_GeneratorLevelDeveloper)
            {
                CampaignManager.GetPointer().GoToActiveRoomLevel(true);
            }
        }
    }

    /// <summary>
    /// Needs an earlier successful GenerateLevel, since m_LastGeneratedBoard is null until
    /// SaveBoard runs. Cannons are restored in the order SaveBoard wrote them: orientation first,
    /// then position in each list. That order must stay the same in both methods.
    /// </summary>
    public void RecreateBoard()
    {
        TDLevelManager.m_Singleton.InitializeNewBoard(m_LastGeneratedBoard.GetLength(0), m_LastGeneratedBoard.GetLength(1));

        //now lets "paste" the config to the new boards
        BricksBoard board = TDLevelManager.m_Singleton.Board;
        CannonsManager cm = TDLevelManager.m_Singleton.CannonManager;

        for(int i = 0; i < m_LastGeneratedBoard.GetLength(0); i++)
        {
            for(int j = 0; j < m_LastGeneratedBoard.GetLength(1); j++)
            {
                // Uses the no-init setter because InitializeLevel below initializes every slot
                // once all types are set.
                board.GetSlot(i, j).SetRequiredBrickTypeNoInit(m_LastGeneratedBoard[i, j]);
            }
        }

        //same for the cannons
        int save_pos = 0;

        for(int i = 0; i < (int)CannonBase.EShootOrientation.COUNT; i++)
        {
            CannonBase[] cannons_list = cm.GetCannonsOrient((CannonBase.EShootOrientation)i);
            for(int j = 0; j < cannons_list.Length; j++)
            {
                cannons_list[j].SetSimulationBricks(m_LastGeneratedCannons[save_pos]);
                save_pos++;
            }
        }

        InitializeLevel(board, cm);
    }
    
    protected virtual bool FillBoardAndCannons()
    {
        return false;
    }


    //creates the level colliders, level information and that sort of stuff and finished the generation process
    private void InitializeLevel(BricksBoard board, CannonsManager cannon_manager)
    {
        board.InitializeAllSlots();

        for (int i = 0; i < (int)CannonBase.EShootOrientation.COUNT; i++)
        {
            CannonBase[] cannons_list = cannon_manager.GetCannonsOrient((CannonBase.EShootOrientation)i);
            for (int j = 0; j < cannons_list.Length; j++)
            {
                cannons_list[j].InitializeAfterSimulation();
            }
        }

        cannon_manager.OnCannonsInitialized();

    }

    private void SaveBoard(BricksBoard board, CannonsManager cannon_manager)
    {
        int w = board.GetBoardWidth();
        int h = board.GetBoardHeight();

        m_LastGeneratedBoard = new BricksBrick.EBrickTypes[w, h];

        //save the main board
        for(int i = 0; i < w; i++)
        {
            for(int j = 0; j < h; j++)
            {
                m_LastGeneratedBoard[i, j] = board.GetSlot(i, j).RequiredBrick;
            }
        }

        //save the cannons
        m_LastGeneratedCannons = new CannonBase.SimulationBrick[w * 2 + h * 2 + 1][];

        // The array has w*2 + h*2 + 1 slots, one per cannon position: a 3x4 board gives 15. It is
        // filled in the same orientation-then-index order that RecreateBoard reads.
        int save_pos = 0;

        for(int i = 0; i < (int)CannonBase.EShootOrientation.COUNT; i++)
        {
            CannonBase[] cannons_list = cannon_manager.GetCannonsOrient((CannonBase.EShootOrientation)i);
            for(int j = 0; j < cannons_list.Length; j++)
            {
                m_LastGeneratedCannons[save_pos] = cannons_list[j].GetSimulationBricks();
                save_pos++;
            }
        }

    }

    /// <summary>
    /// TOP and BOTTOM cannons get height - 1, capped at 2: a height of 4 gives 2 and a height of 2
    /// gives 1. UNIVERSAL uses the special furry budget. Every other orientation gets width - 1
    /// with no cap.
    /// </summary>
    protected int GetMaxNormalBricksForThisCannon(CannonBase cannon, BricksBoard board)
    {
        if (cannon.ShootOrientation == CannonBase.EShootOrientation.TOP ||
                    cannon.ShootOrientation == CannonBase.EShootOrientation.BOTTOM)
        {
            //height can rise up to height-1 but our board is small so we set the design constraint to 2
            int ret_val = board.GetBoardHeight() - 1;
            if (ret_val > 2) ret_val = 2;
            return ret_val;
        }
        else if (cannon.ShootOrientation == CannonBase.EShootOrientation.UNIVERSAL)
        {
            return m_CurrGenParams.m_MaxSpecialFurriesNum;
        }
        else
        {
            //width can rise up to width-1
            int ret_val = board.GetBoardWidth() - 1;

            return ret_val;
        }
    }

    /// <summary>
    /// Plain ifs with no else: an unmatched size leaves width and height as the caller passed them.
    /// </summary>
    private void BoardSizeToInts(BricksLevelGenerator_params.EBoardSizes size, ref int width, ref int height)
    {
        if (size == BricksLevelGenerator_params.EBoardSizes.size_2x2)
        {
            width = 2;
            height = 2;
        }
        if (size == BricksLevelGenerator_params.EBoardSizes.size_2x3)
        {
            width = 2;
            height = 3;
        }
        if (size == BricksLevelGenerator_params.EBoardSizes.size_3x3)
        {
            width = 3;
            height = 3;
        }
        if (size == BricksLevelGenerator_params.EBoardSizes.size_3x4)
        {
            width = 3;
            height = 4;
        }
        if (size == BricksLevelGenerator_params.EBoardSizes.size_4x3)
        {
            width = 4;
            height = 3;
        }
        if (size == BricksLevelGenerator_params.EBoardSizes.size_4x4)
        {
            width = 4;
            height = 4;
        }

    }


}
