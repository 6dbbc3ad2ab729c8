using UnityEngine;

// the furry's own animation: it tells the brick when its move starts
public class BrickAnimManager : MonoBehaviour
{
	private BricksBrick m_Brick;

	public void Initialize(CannonBase.EShootOrientation orient, BricksBrick brick)
	{
		m_Brick = brick;
	}

	public void StartMovingAnimWithCallback()
	{
		if (m_Brick != null)
			m_Brick.OnMoveAnimStarted();
	}

	// the move has no animation of its own to wind down
	public void OnBrickMoveEnded()
	{
	}
}
