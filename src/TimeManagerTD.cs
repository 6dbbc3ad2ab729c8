using UnityEngine;

public class TimeManagerTD : MonoBehaviour
{
	private static TimeManagerTD m_Singleton = null;

	private int m_PauseCount = 0;

	public static TimeManagerTD GetPointer()
	{
		if (m_Singleton == null)
		{
			GameObject go = new GameObject("TimeManagerTD");
			DontDestroyOnLoad(go);
			m_Singleton = (TimeManagerTD)go.AddComponent(typeof(TimeManagerTD));
		}
		return m_Singleton;
	}

	void OnDestroy()
	{
		if (m_Singleton == this)
		{
			m_Singleton = null;
			Time.timeScale = 1f;
		}
	}

	// time passed this frame, also while the game is paused
	public float GetRealTimeDelta()
	{
		return Time.unscaledDeltaTime;
	}

	public void PauseGame()
	{
		m_PauseCount++;
		Time.timeScale = 0f;
	}

	public void ResumeGame()
	{
		if (m_PauseCount > 0)
			m_PauseCount--;
		if (m_PauseCount == 0)
			Time.timeScale = 1f;
	}
}
