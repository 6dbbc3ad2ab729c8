using UnityEngine;

/// <summary>
/// Registers the scene's instance so other code can hide this button through DisableButton.
/// </summary>
public class BricksNewBoardButton : MonoBehaviour 
{
	public static BricksNewBoardButton m_Singleton = null;
	private void Awake()
	{
		m_Singleton = this;
	}
	private void OnDestroy()
	{
		m_Singleton = null;
	}


	public void DisableButton()
	{
		HUDButtonsManager.HideButton(transform);
	}
}
