using UnityEngine;

// a flipper, crazy or rounder shot: the slots go back to their places
public class BricksUndoActionBoardChange : BricksUndoActionBase
{
	private BricksBoardSlot[,] m_SlotsConfig;

	public BricksUndoActionBoardChange(CannonBase cannon, BricksBrick brick) : base(cannon, brick)
	{
		m_SlotsConfig = TDLevelManager.m_Singleton.Board.GetCurrSlotsConfigCopy();
	}

	public override void Undo()
	{
		TDLevelManager.m_Singleton.Board.SetCurrSlotsConfigCopy(m_SlotsConfig, true);
		base.Undo();
	}
}
