using UnityEngine;

// makes the icons of the runes the levels win (rune 1 is the first icon; 0 is no rune)
public class RunesManager : MonoBehaviour
{
	private static RunesManager m_Singleton = null;

	public RuneIcon[] m_RuneIconPrefabs;

	public static RunesManager GetPointer()
	{
		if (m_Singleton == null)
		{
			GameObject go = (GameObject)Instantiate(Resources.Load("RunesManager"));
			m_Singleton = (RunesManager)go.GetComponent(typeof(RunesManager));
		}
		return m_Singleton;
	}

	void OnDestroy()
	{
		if (m_Singleton == this)
			m_Singleton = null;
	}

	public RuneIcon CreateRuneIcon(int idx, Vector3 pos, Quaternion rot)
	{
		return (RuneIcon)Instantiate(m_RuneIconPrefabs[idx - 1], pos, rot);
	}
}
