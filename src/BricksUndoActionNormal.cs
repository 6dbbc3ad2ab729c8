// a brick shot onto a slot: the slot gets back its type and its mark
public class BricksUndoActionNormal : BricksUndoActionBase
{
	private BricksBoardSlot m_Slot;
	private BricksBrick.EBrickTypes m_SlotType;

	public BricksUndoActionNormal(CannonBase cannon, BricksBrick brick, BricksBoardSlot slot) : base(cannon, brick)
	{
		m_Slot = slot;
		m_SlotType = slot.RequiredBrick;
	}

	public override void Undo()
	{
		m_Slot.RemoveBrickAndRecreateVis(m_SlotType);
		base.Undo();
	}
}
