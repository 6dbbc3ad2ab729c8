using UnityEngine;

// the furry's own animation: it tells the brick when its move starts
public class BrickAnimManager : MonoBehaviour
{
	private CannonBase.EShootOrientation m_Orientation = CannonBase.EShootOrientation.TOP;
	private BricksBrick m_Brick;
	private bool m_Moving = false;

	public void Initialize(CannonBase.EShootOrientation orient, BricksBrick brick)
	{
		m_Orientation = orient;
		m_Brick = brick;
		m_Moving = false;
	}

	public void StartMovingAnimWithCallback()
	{
		m_Moving = true;
		if (m_Brick != null)
			m_Brick.OnMoveAnimStarted();
	}

	public void OnBrickMoveEnded()
	{
		m_Moving = false;
	}
}
