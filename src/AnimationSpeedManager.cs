using System.Collections.Generic;
using UnityEngine;

public class AnimationSpeedManager : MonoBehaviour
{
	private static AnimationSpeedManager m_Singleton = null;

	private List<IAnimationSpeedManager_Listner> m_Listners = new List<IAnimationSpeedManager_Listner>();
	private float m_SpeedMultipl = 1f;

	public static AnimationSpeedManager GetPointer()
	{
		if (m_Singleton == null)
		{
			GameObject go = new GameObject("AnimationSpeedManager");
			DontDestroyOnLoad(go);
			m_Singleton = (AnimationSpeedManager)go.AddComponent(typeof(AnimationSpeedManager));
		}
		return m_Singleton;
	}

	void OnDestroy()
	{
		if (m_Singleton == this)
			m_Singleton = null;
	}

	public void AddListner(IAnimationSpeedManager_Listner listner)
	{
		if (!m_Listners.Contains(listner))
			m_Listners.Add(listner);
	}

	public void RemoveListner(IAnimationSpeedManager_Listner listner)
	{
		m_Listners.Remove(listner);
	}

	public float GetSpeedMultipl()
	{
		return m_SpeedMultipl;
	}

	public float GetTimeDeltaMul()
	{
		return Time.deltaTime * m_SpeedMultipl;
	}
}
