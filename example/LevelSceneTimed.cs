// The level scenes' parts for timed puzzles, restarts in limited number and the solution: the restart button's tablet
// with the restarts left, the "+t" and "+restarts" pop-ups that fly to the timer and to the tablet, the solution button
// and the solution shower's prefab with its pointer.
using UnityEngine;

public static class LevelSceneTimed
{
	static SolutionShower s_SolutionShowerPrefab;

	public static void BuildHUD(Transform root)
	{
		if (s_SolutionShowerPrefab == null)
			s_SolutionShowerPrefab = Build.Prefab("Solution Shower", go =>
			{
				Transform pointer = Build.Visible("Solution Pointer", go.transform, 0f, 1f, 0f).transform;
				go.AddComponent<SolutionShower>().m_Pointer = pointer;
			}).GetComponent<SolutionShower>();
		root.Find("Level Manager").GetComponent<TDLevelManager>().m_SolutionShowerPrefab = s_SolutionShowerPrefab;

		// the restart button counts the restarts, and sells three for 5 crystals; the level's game mode enables it
		UIButton restart = root.Find("HUD Buttons").Find("Restart").GetComponent<UIButton>();
		Transform tablet = Build.Visible("Restarts Tablet", restart.transform, 0f, 0f, -0.8f).transform;
		HUDRestartButton restarts = restart.gameObject.AddComponent<HUDRestartButton>();
		restarts.m_Tablet = tablet;
		restarts.m_RestartsText = Build.Text("Restarts Left", tablet);
		restarts.m_RestartsPrice = 5;
		restarts.m_RestartsToBuy = 3;
		restart.scriptWithMethodToInvoke = restarts;
		restart.methodToInvoke = "OnRestartClicked";

		HUDTimeSolutionPanel panel = root.Find("Time Solution Panel").GetComponent<HUDTimeSolutionPanel>();
		panel.m_SolutionButton = Build.Button("Solution", panel.transform, panel, "OnSolutionClicked", 3.5f, 5.3f);
		panel.m_SolutionButton.controlIsEnabled = false;

		GameObject time_obj = Build.Obj("Extra Time Popup", root, 0f, 5f, -2.4f);
		BricksExtraTimePopup time_popup = time_obj.AddComponent<BricksExtraTimePopup>();
		time_popup.m_Text = Build.Text("Extra Time", time_obj.transform);
		time_popup.m_Icon = Build.Sprite("Extra Time Clock", time_obj.transform, -0.8f);

		GameObject restarts_obj = Build.Obj("Extra Restarts Popup", root, 0f, 5f, -2.4f);
		BricksExtraRestartsPopup restarts_popup = restarts_obj.AddComponent<BricksExtraRestartsPopup>();
		restarts_popup.m_Text = Build.Text("Extra Restarts", restarts_obj.transform);
		restarts_popup.m_Icon = Build.Sprite("Extra Restarts Icon", restarts_obj.transform, -0.8f);
	}
}
