using System.Collections.Generic;
using UnityEngine;

// strings by id from Resources/Localization/strings ("id = text" a line); an id without a string shows the id
public class LocalizationSystem : MonoBehaviour
{
	public static LocalizationSystem m_Singleton = null;

	public string m_StringsPath = "Localization/strings";
	private Dictionary<string, string> m_Strings = new Dictionary<string, string>();

	void Awake()
	{
		m_Singleton = this;
		TextAsset asset = Resources.Load(m_StringsPath) as TextAsset;
		if (asset == null)
			return;
		foreach (string line in asset.text.Split('\n'))
		{
			int eq = line.IndexOf('=');
			if (eq > 0)
				m_Strings[line.Substring(0, eq).Trim()] = line.Substring(eq + 1).Trim().Replace("\\n", "\n");
		}
	}

	void OnDestroy()
	{
		if (m_Singleton == this)
			m_Singleton = null;
	}

	public string GetLocalizedString(string id)
	{
		string text;
		if (m_Strings.TryGetValue(id, out text))
			return text;
		return id;
	}
}
