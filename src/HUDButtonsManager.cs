using UnityEngine;

// the level HUD's buttons: restart (with its pointer) and the helpers that show and hide HUD parts
public class HUDButtonsManager : MonoBehaviour
{
	public static HUDButtonsManager m_Singleton = null;

	public UIButton m_RestartButton;
	public Transform m_RestartPointer;
	// the level has no restart (the minigames): the button stays hidden and off
	private bool m_RestartHidden = false;

	void Awake()
	{
		m_Singleton = this;
	}

	void Start()
	{
		if (m_RestartPointer != null)
			SetRendered(m_RestartPointer, false);
	}

	void OnDestroy()
	{
		if (m_Singleton == this)
			m_Singleton = null;
	}

	public static void SetRendered(Transform t, bool rendered)
	{
		Component[] renderers = t.GetComponentsInChildren(typeof(Renderer));
		for (int i = 0; i < renderers.Length; i++)
			((Renderer)renderers[i]).enabled = rendered;
	}

	public static void SetAlpha(SpriteText t, float alpha)
	{
		Color c = t.Color;
		c.a = alpha;
		t.Color = c;
	}

	public static void SetAlpha(PackedSprite s, float alpha)
	{
		Color c = s.Color;
		c.a = alpha;
		s.Color = c;
	}

	public static void HideButton(Transform t)
	{
		SetRendered(t, false);
		UIButton button = (UIButton)t.GetComponent(typeof(UIButton));
		if (button != null)
			button.controlIsEnabled = false;
	}

	public void SetRestartButtonEnabled(bool enabled)
	{
		m_RestartButton.controlIsEnabled = enabled && !m_RestartHidden;
		if (!enabled)
			HideRestartPointer();
	}

	// the board can't be solved any more: point at the restart button
	public void ShowRestartPointer()
	{
		if (m_RestartPointer != null)
			SetRendered(m_RestartPointer, true);
	}

	public void HideRestartButton()
	{
		m_RestartHidden = true;
		HideButton(m_RestartButton.transform);
		HideRestartPointer();
	}

	// the level's items have been presented: the game is on
	public bool HasLevelStarted()
	{
		return BricksModePresenter.m_Singleton != null && BricksModePresenter.m_Singleton.IsPresentationFinished();
	}

	// EZ GUI handler of the restart button
	public void OnRestartClicked()
	{
		HideRestartPointer();
		BricksGameModeManager.m_Singleton.OnRecreateCurrBoardClicked();
	}

	private void HideRestartPointer()
	{
		if (m_RestartPointer != null)
			SetRendered(m_RestartPointer, false);
	}
}
