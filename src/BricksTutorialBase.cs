using UnityEngine;

// an in-level tutorial: the level's events, each a hook a tutorial may take
public class BricksTutorialBase : MonoBehaviour
{
	// true holds the level's presentation until the tutorial calls BricksModePresenter.ContinueSuspendedPresentation
	public virtual bool OnPrePresentingLevel()
	{
		return false;
	}

	public virtual void OnPresentingLevelItemsFinished()
	{
	}

	public virtual void OnNewPuzzleAnimFinished()
	{
	}

	public virtual void OnCannonFired(CannonBase.EShootOrientation orient, int line)
	{
	}

	public virtual void OnBrickReachedBoard(int slot_x, int slot_z, BricksBrick brick)
	{
	}

	public virtual void OnWrongShotAttempt()
	{
	}

	public virtual void OnPuzzleRestarted()
	{
	}

	public virtual void OnClockStopped()
	{
	}

	public virtual void OnHeroStartCreated(Vector3 pos)
	{
	}

	public virtual void OnHeroStarCollected()
	{
	}
}
