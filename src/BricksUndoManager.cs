using System.Collections.Generic;
using UnityEngine;

// the player's shots on the current puzzle, taken back last first by the HUD's undo button
public class BricksUndoManager : MonoBehaviour
{
	public static BricksUndoManager m_Singleton = null;

	private List<BricksUndoActionBase> m_Actions = new List<BricksUndoActionBase>();

	void Awake()
	{
		m_Singleton = this;
	}

	void OnDestroy()
	{
		if (m_Singleton == this)
			m_Singleton = null;
	}

	public void AddUndoAction(BricksUndoActionBase action)
	{
		m_Actions.Add(action);
	}

	public void OnPuzzleFinished()
	{
		m_Actions.Clear();
	}

	public void OnPuzzleRestarted()
	{
		m_Actions.Clear();
	}

	// EZ GUI handler of the undo button; a shot still flying is not taken back
	public void OnUndoClicked()
	{
		if (m_Actions.Count == 0)
			return;

		BricksBoard board = TDLevelManager.m_Singleton.Board;
		if (board == null || board.IsBusy())
			return;

		BricksUndoActionBase action = m_Actions[m_Actions.Count - 1];
		m_Actions.RemoveAt(m_Actions.Count - 1);
		action.Undo();

		TDLevelManager.m_Singleton.CannonManager.OnActionUndone();
		TDLevelManager.m_Singleton.CannonManager.UpdateShootableCanonsHelperVis(false);
	}
}
