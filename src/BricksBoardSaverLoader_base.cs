/*
 * Holds the shared text cursor and record helpers for the level saver and loader. The format is a
 * sequence of records shaped like Name(item,item,...), each followed by a line break.
 * GetStringsBetweenBrackets reads one record at m_FileIdx into m_LoadedBracketStrings and advances
 * the cursor. The GetSingleParam helpers build on it for one-item records, and the mapping pairs
 * convert brick types and board sizes to the short tokens stored in records.
 */
using UnityEngine;
using System.Collections.Generic;

public class BricksBoardSaverLoader_base {

	/// <summary>
	/// The saver writes the size, row and cannon names as literals, so each literal there must
	/// match its constant here.
	/// </summary>
	protected const string c_SizeFilePrefix = "BoardSize";
	protected const string c_RowFilePrefix = "BoardRow";
	protected const string c_CannonFilePrefix = "Cannnon";
	protected const string c_ParamsFilePrefix = "Params";

	protected const string c_ParamsBoardSizePrefix = "BoardSize";
	protected const string c_ParamsAnyBrick = "AnyBrickProb";
	protected const string c_ParamsGreenBrick = "GreenBrickProb";
	protected const string c_ParamsBlueBrick = "BlueBrickProb";
	protected const string c_ParamsRedBrick = "RedBrickProb";
	protected const string c_ParamsMaxSpecialFurries = "MaxSpecialFurries";
	protected const string c_ParamsMaxSpecialWebFurries = "MaxSpecialWebFurries";
	protected const string c_ParamsNoneBricksMin = "NoneBricksMin";
	protected const string c_ParamsNoneBricksMax = "NoneBricksMax";
	protected const string c_ParamsCrazyMin = "CrazyMin";
	protected const string c_ParamsCrazyMax = "CrazyMax";
	protected const string c_ParamsFlippersMin = "FlippersMin";
	protected const string c_ParamsFlippersMax = "FlippersMax";
	protected const string c_ParamsRoundersMin = "RoundersMin";
	protected const string c_ParamsRoundersMax = "RoundersMax";
	protected const string c_ParamsWizzardsMin = "WizzardsMin";
	protected const string c_ParamsWizzardsMax = "WizzardsMax";
	protected const string c_ParamsWizzardsNoneMin = "WizzardsNoneMin";
	protected const string c_ParamsWizzardsNoneMax = "WizzardsNoneMax";
	protected const string c_ParamsNinjasMin = "NinjasMin";
	protected const string c_ParamsNinjasMax = "NinjasMax";

	/// <summary>
	/// Position in m_FileText where the next record read starts; only a successful
	/// GetStringsBetweenBrackets moves it.
	/// </summary>
	protected int m_FileIdx;
	protected string m_FileText;
	/// <summary>
	/// Items of the most recent record, cleared at the start of each read, so callers must take
	/// values out before the next read.
	/// </summary>
	protected List<string> m_LoadedBracketStrings = new List<string>(5);

	/// <summary>
	/// Each brick type has one letter, and CharToBrickType is the exact inverse, so a type added to
	/// one mapping must be added to the other.
	/// </summary>
	protected char BrickTypeToChar(BricksBrick.EBrickTypes tpe) {
		
		if(tpe == BricksBrick.EBrickTypes.GREEN) {
			return 'G';
		}
		else if(tpe == BricksBrick.EBrickTypes.RED) {
			return 'R';
		}
		else if(tpe == BricksBrick.EBrickTypes.NONE) {
			return 'N';
		}
		else if(tpe == BricksBrick.EBrickTypes.ANY) {
			return 'A';
		}
		else if(tpe == BricksBrick.EBrickTypes.NINJA) {
			return 'J';
		}
		else if(tpe == BricksBrick.EBrickTypes.WIZZARD) {
			return 'Z';
		}
		else if(tpe == BricksBrick.EBrickTypes.BLUE) {
			return 'B';
		}
		else if(tpe == BricksBrick.EBrickTypes.FLIPPER) {
			return 'F';
		}
		else if(tpe == BricksBrick.EBrickTypes.ROUNDER) {
			return 'O';
		}
		else if(tpe == BricksBrick.EBrickTypes.WIZZARD_NONE) {
			return 'E';
		}
		else if(tpe == BricksBrick.EBrickTypes.CRAZY_NEW) {
			return 'C';
		}

		// Unmapped types log and become '?', which CharToBrickType turns into UNDEFINED on load.
		Debug.LogError("Unknown brick type to decode");
		return '?';
	}

	protected BricksBrick.EBrickTypes CharToBrickType(char sgn) {
		
		if(sgn == 'G') {
			return BricksBrick.EBrickTypes.GREEN;
		}
		else if(sgn == 'R') {
			return BricksBrick.EBrickTypes.RED;
		}
		else if(sgn == 'N') {
			return BricksBrick.EBrickTypes.NONE;
		}
		else if(sgn == 'A') {
			return BricksBrick.EBrickTypes.ANY;
		}
		else if(sgn == 'J') {
			return BricksBrick.EBrickTypes.NINJA;
		}
		else if(sgn == 'Z') {
			return BricksBrick.EBrickTypes.WIZZARD;
		}
		else if(sgn == 'B') {
			return BricksBrick.EBrickTypes.BLUE;
		}
		else if(sgn == 'F') {
			return BricksBrick.EBrickTypes.FLIPPER;
		}
		else if(sgn == 'O') {
			return BricksBrick.EBrickTypes.ROUNDER;
		}
		else if(sgn == 'E') {
			return BricksBrick.EBrickTypes.WIZZARD_NONE;
		}
		else if(sgn == 'C') {
			return BricksBrick.EBrickTypes.CRAZY_NEW;
		}

		Debug.LogError("Unknown brick type to decode");
		return BricksBrick.EBrickTypes.UNDEFINED;
	}

	protected string BoardSizeToString(BricksLevelGenerator_params.EBoardSizes board_size) {
		
		if(board_size == BricksLevelGenerator_params.EBoardSizes.size_2x2) {
			return "2x2";
		}
		else if(board_size == BricksLevelGenerator_params.EBoardSizes.size_2x3) {
			return "2x3";
		}
		else if(board_size == BricksLevelGenerator_params.EBoardSizes.size_3x3) {
			return "3x3";
		}
		else if(board_size == BricksLevelGenerator_params.EBoardSizes.size_3x4) {
			return "3x4";
		}
		else if(board_size == BricksLevelGenerator_params.EBoardSizes.size_4x3) {
			return "4x3";
		}
		else if(board_size == BricksLevelGenerator_params.EBoardSizes.size_4x4) {
			return "4x4";
		}
		
		Debug.LogError("Unknown board size");
		return "?";
	}
	
	protected BricksLevelGenerator_params.EBoardSizes StringToBoardSize(string board_string) {
		
		if(board_string.Equals("2x2")) {
			return BricksLevelGenerator_params.EBoardSizes.size_2x2;
		}
		else if(board_string.Equals("2x3")) {
			return BricksLevelGenerator_params.EBoardSizes.size_2x3;
		}
		else if(board_string.Equals("3x3")) {
			return BricksLevelGenerator_params.EBoardSizes.size_3x3;
		}
		else if(board_string.Equals("3x4")) {
			return BricksLevelGenerator_params.EBoardSizes.size_3x4;
		}
		else if(board_string.Equals("4x3")) {
			return BricksLevelGenerator_params.EBoardSizes.size_4x3;
		}
		else if(board_string.Equals("4x4")) {
			return BricksLevelGenerator_params.EBoardSizes.size_4x4;
		}
		
		// An unknown string logs and falls back to size_2x2, so callers get a valid value rather
		// than a failure signal.
		Debug.LogError("Unknown board size");
		return BricksLevelGenerator_params.EBoardSizes.size_2x2;
	}

	/// <summary>
	/// Builds a record in the same Name(value) plus CRLF shape the reader expects, e.g.
	/// ("BoardSize", "3x3") gives "BoardSize(3x3)\r\n".
	/// </summary>
	protected string GetSingleParamTag(string param_name, string val) {
		
		return param_name + "(" + val + ")\r\n";
	}

	/// <summary>
	/// Returns false, leaving the cursor unchanged, if the text is used up, a bracket is missing or
	/// the name before '(' differs from expected_name. For "BoardSize(4, 3)\r\n" at index 0, '(' is
	/// at 9 and ')' at 14, so the items are "4" and "3" and the cursor moves to 15.
	/// </summary>
	protected bool GetStringsBetweenBrackets(string expected_name) {

		m_LoadedBracketStrings.Clear();
		if(m_FileIdx >= m_FileText.Length) {
			return false;
		}

		int left = m_FileText.IndexOf('(', m_FileIdx);
		if(left < 0) { return false; }
		int right = m_FileText.IndexOf(')', m_FileIdx);
		if(right < 0) { return false; }
		
		string name = m_FileText.Substring(m_FileIdx, left - m_FileIdx);
		string row = m_FileText.Substring(left + 1, right - (left + 1));
		
		name = name.Trim();
		row = row.Trim();
		
		// This is how an out-of-order record is rejected, e.g. a Cannnon record where a BoardRow
		// is expected.
		if(!name.Equals(expected_name)) {
			return false;
		}
		
		// let's parse the row itself
		int it = left + 1;
		// Items are split on commas and trimmed, and a comma found past ')' belongs to a later
		// record, so the last item ends at ')'. Empty brackets give no items, and a trailing comma
		// adds no empty item.
		while(it < right) {
			int new_it = m_FileText.IndexOf(',', it);
			if(new_it < 0 || new_it > right) {
				new_it = right;
			}
			string sub_str = m_FileText.Substring(it, new_it - it);
			sub_str = sub_str.Trim();
			m_LoadedBracketStrings.Add(sub_str);
			
			it = new_it + 1;
		}

		// when done reading, move the text cursor again
		m_FileIdx = right + 1; // the line end before the next name is trimmed off with it
		return true;
	}

	/// <summary>
	/// The record must hold exactly one item; TryParse uses the current culture and sets out_param
	/// to 0 on failure.
	/// </summary>
	protected bool GetSingleParamAsInt(string expected_name, ref int out_param) {

		if(!GetStringsBetweenBrackets(expected_name) || m_LoadedBracketStrings.Count != 1) {
			Debug.LogError("Error parsing the level file");
			return false;
		}
		if(!int.TryParse(m_LoadedBracketStrings[0], out out_param)) {
			Debug.LogError("Error parsing the level file");
			return false;
		}
		return true;
	}

	protected bool GetSingleParamAsFloat(string expected_name, ref float out_param) {
		
		if(!GetStringsBetweenBrackets(expected_name) || m_LoadedBracketStrings.Count != 1) {
			Debug.LogError("Error parsing the level file");
			return false;
		}
		if(!float.TryParse(m_LoadedBracketStrings[0], out out_param)) {
			Debug.LogError("Error parsing the level file");
			return false;
		}
		return true;
	}

	/// <summary>
	/// Returns true even for an unknown size string, since StringToBoardSize then yields size_2x2.
	/// </summary>
	protected bool GetSingleParamAsBoardSize(string expected_name, ref BricksLevelGenerator_params.EBoardSizes out_param) {
		
		if(!GetStringsBetweenBrackets(expected_name) || m_LoadedBracketStrings.Count != 1) {
			Debug.LogError("Error parsing the level file");
			return false;
		}

		out_param = StringToBoardSize(m_LoadedBracketStrings[0]);
		return true;
	}


}
