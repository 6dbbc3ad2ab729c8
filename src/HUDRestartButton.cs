using UnityEngine;

// PLACEHOLDER until the purchasable-restarts issue writes this class: only the members the files name, so that
// BricksGameModeManager (which names every game mode) compiles; no restarts are counted yet
public class HUDRestartButton : MonoBehaviour
{
	public static HUDRestartButton m_Singleton = null;

	public Transform m_Tablet;

	public int NumRestartsLeft
	{
		get { return 0; }
	}

	public int TotalRestartsOnLevel
	{
		get { return 0; }
	}

	public void EnablePurcheasableRestartsMode(int start_repeats)
	{
	}

	public void AddRestarts(int num)
	{
	}
}
