/*
 * Reads level generator parameters from a text asset into the singleton's generator params, then
 * asks the game mode manager's forward generator to build a level from them. The cursor fields,
 * the key constants and the GetSingleParamAs readers come from BricksBoardSaverLoader_base. Keys
 * are read in a fixed order that matches what BricksParamsSaver writes, beginning with the version
 * tag and BoardSize.
 */
using UnityEngine;

public class BricksParamsLoader : BricksBoardSaverLoader_base
{
    public BricksParamsLoader()
    {
    }

    /// <summary>
    /// Stops at the first parameter that cannot be read, without logging and without generating a
    /// level; values read before that point have already been written into gen_params.
    /// </summary>
    public void GenerateBoardFromTextAsset( TextAsset asset)
    {
        // The text is used untrimmed, unlike in BricksGameModeLoader.
        m_FileText = asset.text;
        m_FileIdx = 0;

        // get gen params
        BricksLevelGenerator_params gen_params = TDLevelManager.m_Singleton.m_GeneratorParams;

        // check file 
        int file_version = 1;
        if (!GetSingleParamAsInt(c_ParamsFilePrefix, ref file_version) )
        {
            return;
        }

        // BoardSize is a literal key here and in BricksParamsSaver, so the two must change
        // together.
        if (!GetSingleParamAsBoardSize("BoardSize", ref gen_params.m_BoardSize))
        {
            return;
        }
        if (!GetSingleParamAsFloat(c_ParamsAnyBrick, ref gen_params.m_AnyBrickOccurenceProb))
        {
            return;
        }

        if (!GetSingleParamAsFloat(c_ParamsGreenBrick, ref gen_params.m_GreenBrickOccurenceProb))
        {
            return;
        }
        if (!GetSingleParamAsFloat(c_ParamsBlueBrick, ref gen_params.m_BlueBrickOccurenceProb))
        {
            return;
        }
        if (!GetSingleParamAsFloat(c_ParamsRedBrick, ref gen_params.m_RedBrickOccurenceProb))
        {
            return;
        }

        if (!GetSingleParamAsInt(c_ParamsMaxSpecialFurries, ref gen_params.m_MaxSpecialFurriesNum))
        {
            return;
        }
        if (!GetSingleParamAsInt(c_ParamsMaxSpecialWebFurries, ref gen_params.m_MaxSpecialWebFurriesNum))
        {
            return;
        }

        if (!GetSingleParamAsInt(c_ParamsNoneBricksMin, ref gen_params.m_NoneBricksMin))
        {
            return;
        }
        if (!GetSingleParamAsInt(c_ParamsNoneBricksMax, ref gen_params.m_NoneBricksMax))
        {
            return;
        }

        if (!GetSingleParamAsInt(c_ParamsCrazyMin, ref gen_params.m_NumCrazyMin))
        {
            return;
        }
        if (!GetSingleParamAsInt(c_ParamsCrazyMax, ref gen_params.m_NumCrazyMax))
        {
            return;
        }

        if (!GetSingleParamAsInt(c_ParamsFlippersMin, ref gen_params.m_NumFlippersMin))
        {
            return;
        }
        if (!GetSingleParamAsInt(c_ParamsFlippersMax, ref gen_params.m_NumFlippersMax))
        {
            return;
        }

        if (!GetSingleParamAsInt(c_ParamsRoundersMin, ref gen_params.m_NumRoundersMin))
        {
            return;
        }
        if (!GetSingleParamAsInt(c_ParamsRoundersMax, ref gen_params.m_NumRoundersMax))
        {
            return;
        }

        if (!GetSingleParamAsInt(c_ParamsWizzardsMin, ref gen_params.m_NumWizardsMin))
        {
            return;
        }
        if (!GetSingleParamAsInt(c_ParamsWizzardsMax, ref gen_params.m_NumWizardsMax))
        {
            return;
        }

        if (!GetSingleParamAsInt(c_ParamsWizzardsNoneMin, ref gen_params.m_NumWizardsNoneMin))
        {
            return;
        }
        if (!GetSingleParamAsInt(c_ParamsWizzardsNoneMax, ref gen_params.m_NumWizardsNoneMax))
        {
            return;
        }

        if (!GetSingleParamAsInt(c_ParamsNinjasMin, ref gen_params.m_NumNinjasMin))
        {
            return;
        }
        if (!GetSingleParamAsInt(c_ParamsNinjasMax, ref gen_params.m_NumNinjasMax))
        {
            return;
        }

		// Generation reads TDLevelManager.m_Singleton.m_GeneratorParams, the same source
		// gen_params was taken from at the start.
		BricksGameModeManager.m_Singleton.LevelGeneratorForward.GenerateLevel(TDLevelManager.m_Singleton.m_GeneratorParams);
    }
}
