// Stand-in for the analytics service: each event is printed as a line.
using UnityEngine;

public class AnalyticsManager_event
{
	public string m_Name;
	public string m_Value;

	public AnalyticsManager_event(string name, string value)
	{
		m_Name = name;
		m_Value = value;
	}
}

public class AnalyticsManager : MonoBehaviour
{
	public static AnalyticsManager m_Singleton;

	void Awake()
	{
		m_Singleton = this;
	}

	void OnDestroy()
	{
		if (m_Singleton == this)
			m_Singleton = null;
	}

	public void LogEvent(string evt, params AnalyticsManager_event[] events)
	{
		string line = "Analytics: " + evt;
		foreach (AnalyticsManager_event e in events)
			line += " " + e.m_Name + "=" + e.m_Value;
		Debug.Log(line);
	}
}
