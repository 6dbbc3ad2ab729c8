/*
 * Writes level generator parameters to a text file named by board size and local time.
 * SaveParamsToString builds one tag per parameter with GetSingleParamTag from
 * BricksBoardSaverLoader_base, in the order BricksParamsLoader reads them back. Adding, removing
 * or moving a parameter therefore needs the same change in both classes.
 */
using UnityEngine;
using System.IO;

public class BricksParamsSaver : BricksBoardSaverLoader_base
{
    public BricksParamsSaver()
    {
    }

    /// <summary>
    /// Writes to the GeneratedParams folder relative to the working directory; that folder must
    /// exist or StreamWriter throws. A second save for the same board size within the same second
    /// replaces the earlier file.
    /// </summary>
    public void SaveParamsToFile( BricksLevelGenerator_params gen_params )
    {
        string file_string = string.Empty;

        SaveParamsToString(ref file_string, gen_params);

        // save to file
        BricksBoard board = TDLevelManager.m_Singleton.Board;
        int width = board.GetBoardWidth();
        int height = board.GetBoardHeight();
        // Numbers are not zero-padded and no year is included, so minute 7 appears as '7', and
        // saves made on the same day and time in different years get the same name.
        string stamp = "day_" + System.DateTime.Now.Day + "_" + System.DateTime.Now.Month;
        string time_stamp = stamp + "_at_" + System.DateTime.Now.Hour.ToString() + "_"
            + System.DateTime.Now.Minute.ToString() + "_" + System.DateTime.Now.Second.ToString();
        string file_path = "GeneratedParams/params_" + gen_params.m_BoardSize.ToString() + "_" + time_stamp + ".txt";

        StreamWriter writer = new StreamWriter(file_path);
        writer.Write(file_string);
        writer.Close();

        InformationExchanger.GetPointer().Log("Successfully saved to file " + file_path);
    }

    /// <summary>
    /// Appends to the caller's string through ref, starting with version tag 1 and BoardSize. Float
    /// values use ToString with the current culture.
    /// </summary>
    private void SaveParamsToString(ref string file_string, BricksLevelGenerator_params gen_params)
    {
        // file 
        file_string += GetSingleParamTag(c_ParamsFilePrefix, "1");

        // save board size
        file_string += GetSingleParamTag("BoardSize", BoardSizeToString(gen_params.m_BoardSize));

        // save occurence
        file_string += GetSingleParamTag(c_ParamsAnyBrick, gen_params.m_AnyBrickOccurenceProb.ToString());
        file_string += GetSingleParamTag(c_ParamsGreenBrick, gen_params.m_GreenBrickOccurenceProb.ToString());
        file_string += GetSingleParamTag(c_ParamsBlueBrick, gen_params.m_BlueBrickOccurenceProb.ToString());
        file_string += GetSingleParamTag(c_ParamsRedBrick, gen_params.m_RedBrickOccurenceProb.ToString());

        // save specials furries
        file_string += GetSingleParamTag(c_ParamsMaxSpecialFurries, gen_params.m_MaxSpecialFurriesNum.ToString());
        file_string += GetSingleParamTag(c_ParamsMaxSpecialWebFurries, gen_params.m_MaxSpecialWebFurriesNum.ToString() );

        // save brick nones
        file_string += GetSingleParamTag(c_ParamsNoneBricksMin, gen_params.m_NoneBricksMin.ToString());
        file_string += GetSingleParamTag(c_ParamsNoneBricksMax, gen_params.m_NoneBricksMax.ToString() );

        // save crazy
        file_string += GetSingleParamTag(c_ParamsCrazyMin, gen_params.m_NumCrazyMin.ToString() );
        file_string += GetSingleParamTag(c_ParamsCrazyMax, gen_params.m_NumCrazyMax.ToString() );

        // save flippers
        file_string += GetSingleParamTag(c_ParamsFlippersMin, gen_params.m_NumFlippersMin.ToString() );
        file_string += GetSingleParamTag(c_ParamsFlippersMax, gen_params.m_NumFlippersMax.ToString() );

        // save rounders
        file_string += GetSingleParamTag(c_ParamsRoundersMin, gen_params.m_NumRoundersMin.ToString() );
        file_string += GetSingleParamTag(c_ParamsRoundersMax, gen_params.m_NumRoundersMax.ToString() );

        // save wizzards
        file_string += GetSingleParamTag(c_ParamsWizzardsMin, gen_params.m_NumWizardsMin.ToString());
        file_string += GetSingleParamTag(c_ParamsWizzardsMax, gen_params.m_NumWizardsMax.ToString() );

        // save wizzards none
        file_string += GetSingleParamTag(c_ParamsWizzardsNoneMin, gen_params.m_NumWizardsNoneMin.ToString());
        file_string += GetSingleParamTag(c_ParamsWizzardsNoneMax, gen_params.m_NumWizardsNoneMax.ToString() );

        // save ninjas
        file_string += GetSingleParamTag(c_ParamsNinjasMin, gen_params.m_NumNinjasMin.ToString() );
        file_string += GetSingleParamTag(c_ParamsNinjasMax, gen_params.m_NumNinjasMax.ToString() );
    }
}
