/*
 * Rebuilds a board and its cannons from level text in the record format the saver writes. Every
 * read continues from the cursor inherited from the base class. GenerateBoardFromTextAsset reads
 * the size record, then one row record per board row, then one cannon record per cannon.
 * LoadCannon and LoadCannonUniversal each consume exactly one record, so the read order here must
 * match the saver's write order record for record.
 */
using UnityEngine;

public class BricksBoardLoader : BricksBoardSaverLoader_base {

	public void GenerateBoardFromTextAsset(TextAsset asset) {
	
		// Resetting the cursor to 0 lets one loader instance parse another asset, since every
		// later record read starts from here.
		m_FileText = asset.text;
		m_FileIdx = 0;
		
		
		int board_width = 0;
		int board_height = 0;

		// The first record must be BoardSize with exactly two items, e.g. "BoardSize(4,3)" gives
		// width 4 and height 3; any parse error logs and returns, leaving whatever was already
		// built in place.
		if(!GetStringsBetweenBrackets("BoardSize") || m_LoadedBracketStrings.Count != 2) {
			Debug.LogError("Error parsing the level file");
			return;
		} 
		if(!int.TryParse(m_LoadedBracketStrings[0], out board_width) || !int.TryParse(m_LoadedBracketStrings[1], out board_height)) {
			Debug.LogError("Error parsing the level file");
			return;
		}

		TDLevelManager.m_Singleton.InitializeNewBoard(board_width, board_height);

		for(int z = 0; z < board_height; z++) {
			// Each of the height rows needs exactly width single-character entries, so with width
			// 4 a row like "BoardRow(G,R,N,A)" fills x 0 to 3 of that z.
			if(!GetStringsBetweenBrackets(c_RowFilePrefix) || m_LoadedBracketStrings.Count != board_width) {
				Debug.LogError("Error parsing the level file");
				return;
			}

			for (int x = 0; x < board_width; x++) {

				if(m_LoadedBracketStrings[x].Length > 1) {
					Debug.LogError("Error parsing the level file");
					return;
				}
				BricksBrick.EBrickTypes brick_type = CharToBrickType(m_LoadedBracketStrings[x][0]);
				if(brick_type == BricksBrick.EBrickTypes.UNDEFINED) {
					Debug.LogError("Error parsing the level file");
					return;
				}

				// The NoInit setter only stores the type; all slots are initialized together once
				// every row has been read.
				TDLevelManager.m_Singleton.Board.GetSlot(x, z).SetRequiredBrickTypeNoInit(brick_type);
			}
		}

		TDLevelManager.m_Singleton.Board.InitializeAllSlots();


		//
		// Load the cannons
		//

		CannonsManager cannon_man = TDLevelManager.m_Singleton.CannonManager;

		// X cannons first
		for(int dir = 0; dir < 2; dir++) {
			// Direction 0 then 1, each over every row z, the same nesting the saver uses when
			// writing cannon records.
			for(int z = 0; z < board_height; z++) {

				CannonBase cannon = cannon_man.GetCannonX(z, dir == 1);
				LoadCannon(cannon);
			}
		}

		// Z cannons now
		for(int dir = 0; dir < 2; dir++) {
			for(int x = 0; x < board_width; x++) {
				
				CannonBase cannon = cannon_man.GetCannonZ(x, dir == 1);
				LoadCannon(cannon);
			}
		}

		// And the universal last
		CannonBase universal = cannon_man.GetCannon(CannonBase.EShootOrientation.UNIVERSAL, 0);
		LoadCannonUniversal(universal);

		cannon_man.OnCannonsInitialized();
	}


	/// <summary>
	/// Reads one Cannnon record as (brick char, count) pairs, e.g. "Cannnon(G,3,R,1)" adds G with 3
	/// and then R with 1; an empty record adds nothing but still initializes the cannon.
	/// </summary>
	void LoadCannon(CannonBase cannon) {

		if(!GetStringsBetweenBrackets(c_CannonFilePrefix)) {
			Debug.LogError("Error parsing the level file");
			return;
		}

		if(m_LoadedBracketStrings.Count % 2 == 1) {
			Debug.LogError("Error parsing the level file");
			return;
		}

		for(int i = 0; i < m_LoadedBracketStrings.Count; i += 2) {

			if(m_LoadedBracketStrings[i].Length != 1) {
				Debug.LogError("Error parsing the level file");
				return;
			}

			int count;
			if(!int.TryParse(m_LoadedBracketStrings[i + 1], out count)) {
				Debug.LogError("Error parsing the level file");
				return;
			}

			BricksBrick.EBrickTypes brick_type = CharToBrickType(m_LoadedBracketStrings[i][0]);
			cannon.AddSimulationBrick(brick_type, count);

		}

		cannon.InitializeAfterSimulation();
	}


	/// <summary>
	/// Like LoadCannon, but each brick takes four items: type char, count, board x and board z, so
	/// "Cannnon(G,2,1,0)" adds a G brick with count 2 at x 1, z 0.
	/// </summary>
	void LoadCannonUniversal(CannonBase cannon) {
		
		if(!GetStringsBetweenBrackets(c_CannonFilePrefix)) {
			Debug.LogError("Error parsing the level file");
			return;
		}
		
		if(m_LoadedBracketStrings.Count % 4 != 0) {
			Debug.LogError("Error parsing the level file");
			return;
		}
		
		for(int i = 0; i < m_LoadedBracketStrings.Count; i += 4) {
			
			if(m_LoadedBracketStrings[i].Length != 1) {
				Debug.LogError("Error parsing the level file");
				return;
			}
			
			int count = 0;
			int x = 0;
			int z = 0;

			if(!int.TryParse(m_LoadedBracketStrings[i + 1], out count) ||
			   !int.TryParse(m_LoadedBracketStrings[i + 2], out x) ||
			   !int.TryParse(m_LoadedBracketStrings[i + 3], out z)) {
				Debug.LogError("Error parsing the level file");
				return;
			}
			
			BricksBrick.EBrickTypes brick_type = CharToBrickType(m_LoadedBracketStrings[i][0]);
			cannon.AddSimulationBrickSpecial(brick_type, count, x, z);
			
		}
		
		cannon.InitializeAfterSimulation();
	}



}
