using UnityEngine;

// the level's HUD: the settings button pauses the game under the settings panel
public class HUDLogic : HUDLogicBase
{
	public static HUDLogic m_Singleton = null;

	protected override void Awake()
	{
		base.Awake();
		m_Singleton = this;
	}

	protected override void OnDestroy()
	{
		base.OnDestroy();
		if (m_Singleton == this)
			m_Singleton = null;
	}

	public void ShowSettingsPanel()
	{
		// a victory or defeat panel is up
		if (HUDSettingsPanelLogic.m_Singleton.MainPanelDisplayed)
			return;
		TDLevelManager.m_Singleton.PauseGame();
		HUDSettingsPanelLogic.m_Singleton.SetSkinAndShow(HUDSettingsPanelLogic.EShowReason.Settings);
	}

	public void HideSettingsPanel()
	{
		HUDSettingsPanelLogic.m_Singleton.OnHide();
		TDLevelManager.m_Singleton.ResumeGame();
	}
}
