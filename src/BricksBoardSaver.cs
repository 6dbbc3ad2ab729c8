/*
 * Serializes the current board and its cannons into the bracketed text format BricksBoardLoader
 * reads, then writes it to a new text file. SaveBoardToFile appends the size and row records first
 * and the cannon records after, all onto one string passed by ref. The cannon order must stay in
 * step with the loader: X cannons per direction, then Z cannons per direction, then the universal
 * cannon.
 */
using UnityEngine;
using System;
using System.IO;
using System.Collections.Generic;

public class BricksBoardSaver : BricksBoardSaverLoader_base {
	
	public void SaveBoardToFile() {

		string file_string = string.Empty;

		SaveBoardToString(ref file_string);
		SaveCannonsToString(ref file_string);

		BricksBoard board = TDLevelManager.m_Singleton.Board;
		int w = board.GetBoardWidth();
		int h = board.GetBoardHeight();

		// The name carries the board size plus the current local day, month, hour, minute and
		// second, so two saves of the same size within one second get the same path and the later
		// one overwrites the earlier.
		string day_month = "day_" + DateTime.Now.Day + "_" + DateTime.Now.Month;
		string day_info = day_month + "_at_" + DateTime.Now.Hour + "_" + DateTime.Now.Minute + "_" + DateTime.Now.Second;
		// The path is relative to the working directory, and StreamWriter does not create the
		// GeneratedLevels folder, so it must already exist.
		string path = "GeneratedLevels/level_" + w + "x" + h + "_" + day_info + ".txt";


		// finally - saving to file
		StreamWriter file = new StreamWriter(path);
		file.Write(file_string);
		file.Close();

		InformationExchanger.GetPointer().Log("Successfully saved to file " + path);
	}

	void SaveCannonsToString(ref string file_string) {

		BricksBoard board = TDLevelManager.m_Singleton.Board;
		int width = board.GetBoardWidth();
		int height = board.GetBoardHeight();

		CannonsManager cannon_man = TDLevelManager.m_Singleton.CannonManager;

		// X cannons first
		for(int dir = 0; dir < 2; dir++) {
			for(int z = 0; z < height; z++) {
				
				CannonBase cannon = cannon_man.GetCannonX(z, dir == 1);
				SaveCannon(cannon, ref file_string);
			}
		}
		
		// Z cannons now
		for(int dir = 0; dir < 2; dir++) {
			for(int x = 0; x < width; x++) {
				
				CannonBase cannon = cannon_man.GetCannonZ(x, dir == 1);
				SaveCannon(cannon, ref file_string);
			}
		}

		SaveUniversalCannon(ref file_string);
	}

	void SaveCannon(CannonBase cannon, ref string file_string) {

		// Each brick is written as "type char,count", e.g. G with 3 and R with 1 give
		// "Cannnon(G,3,R,1)"; an empty list gives "Cannnon()". This literal must equal
		// c_CannonFilePrefix for the loader to accept it.
		file_string += "Cannnon(";
		List<CannonBase.SimulationBrick> data = cannon.GetSimulationBricksList();
		for(int i = 0; i < data.Count; i++) {

			file_string += BrickTypeToChar(data[i].tpe);
			file_string += "," + data[i].shoots_remaining_after.ToString();
			if(i != data.Count - 1) {
				file_string += ",";
			}
		}

		file_string += ")\r\n";
	}


	void SaveUniversalCannon(ref string file_string) {

		CannonBase cannon = TDLevelManager.m_Singleton.CannonManager.GetCannon(CannonBase.EShootOrientation.UNIVERSAL, 0);

		file_string += "Cannnon(";
		List<CannonBase.SimulationBrick> data = cannon.GetSimulationBricksList();
		for(int i = 0; i < data.Count; i++) {
			
			// Four items per brick, in the order LoadCannonUniversal reads them: type, count, x,
			// z.
			file_string += BrickTypeToChar(data[i].tpe);
			file_string += "," + data[i].shoots_remaining_after.ToString();
			file_string += "," + data[i].board_x.ToString();
			file_string += "," + data[i].board_z.ToString();
			if(i != data.Count - 1) {
				file_string += ",";
			}
		}
		
		file_string += ")\r\n";
	}



	void SaveBoardToString(ref string file_string) {
		
		BricksBoard board = TDLevelManager.m_Singleton.Board;
		int w = board.GetBoardWidth();
		int h = board.GetBoardHeight();
		
		file_string += "BoardSize(";
		file_string += w.ToString() + "," + h.ToString() + ")\r\n";
		
		for(int z = 0; z < h; z++) {
			
			file_string += "BoardRow(";
			for(int x = 0; x < w; x++) {
				
				BricksBoardSlot slot = board.GetSlot(x, z);
				// Slots are written z outer and x inner, the same order in which the loader fills
				// them.
				file_string += BrickTypeToChar(slot.RequiredBrick);
				if(x == w - 1) {
					file_string += ")\r\n";
				}
				else {
					file_string += ",";
				}
			}
		}
	}

}
