// one player's shot the undo button can take back
public class BricksUndoActionBase
{
	protected CannonBase m_Cannon;
	protected BricksBrick m_Brick;
	protected BricksBrick.EBrickTypes m_BrickType;

	public BricksUndoActionBase(CannonBase cannon, BricksBrick brick)
	{
		m_Cannon = cannon;
		m_Brick = brick;
		m_BrickType = brick.m_Type;
	}

	public virtual void Undo()
	{
		// the shot brick, if still there, goes; a new one takes its place at the cannon's front
		if (m_Brick != null)
			m_Brick.DestroyPrematurelyNoEffects();

		if (m_Cannon.ShootOrientation == CannonBase.EShootOrientation.UNIVERSAL)
			m_Cannon.AddUniversalBrickToFront(m_BrickType);
		else
			m_Cannon.AddBrickToFront(m_BrickType);
	}
}
