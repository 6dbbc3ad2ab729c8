// The host's part of the player: it registers the scenes and prefabs, and turns typed commands into taps, frames and
// loads. Scenes are built in code here, as a Unity scene would hold them, with only the fields the game reads set.
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

public static class Host
{
	public const float c_Step = 1f / 30f;
	static bool s_Registered;

	public static void Setup()
	{
		if (s_Registered)
			return;
		s_Registered = true;
		Application.RegisterScene("MainMenu", () => Debug.Log("Scene MainMenu"));
		Application.RegisterScene("Shop", () => Debug.Log("Scene Shop"));
		Resources.Register("GameSaveManager", Build.Prefab("GameSaveManager", go => go.AddComponent<GameSaveManager>()));
		Resources.Register("GameSoundManager", Build.Prefab("GameSoundManager", go => go.AddComponent<GameSoundManager>()));
		MapScenes.Register();
		LevelScene.Register();
		GeneratorScene.Register();
	}

	// the services a scene of the game holds
	public static void AddServices()
	{
		if (LocalizationSystem.m_Singleton == null)
			UnityEngine.Object.DontDestroyOnLoad(Build.Obj("LocalizationSystem").AddComponent<LocalizationSystem>());
		if (AnalyticsManager.m_Singleton == null)
			UnityEngine.Object.DontDestroyOnLoad(Build.Obj("AnalyticsManager").AddComponent<AnalyticsManager>());
	}

	public static void Load(string scene)
	{
		Setup();
		Application.LoadLevel(scene);
		Engine.Step(c_Step);
	}

	public static void Wait(float seconds)
	{
		Engine.Run(seconds, c_Step);
	}

	// the objects as the screen shows them: active, with an enabled renderer or a text
	public static List<GameObject> Shown()
	{
		List<GameObject> res = new List<GameObject>();
		foreach (GameObject go in Engine.SceneObjects())
		{
			if (!UIPanelBase.IsOnScreen(go))
				continue;
			Renderer r = go.renderer;
			SpriteText t = go.GetComponent<SpriteText>();
			if ((r != null && r.enabled) || (t != null && r == null && t.Text != ""))
				res.Add(go);
		}
		return res;
	}

	public static GameObject Find(string name, int n = 1)
	{
		int i = 0;
		foreach (GameObject go in Engine.SceneObjects())
			if (go.activeInHierarchy && go.name == name && ++i == n)
				return go;
		return null;
	}

	public static GameObject FindIn(Transform root, string name)
	{
		foreach (Transform t in root.GetComponentsInChildren(typeof(Transform), true))
			if (t.gameObject.name == name)
				return t.gameObject;
		return null;
	}

	public static Vector3 ScreenPoint(GameObject go)
	{
		Camera cam = Camera.main;
		return cam != null ? cam.WorldToScreenPoint(go.transform.position) : go.transform.position;
	}

	// an EZ GUI control is pressed; any other object gets a touch at its screen point
	public static bool Tap(string name, int n = 1)
	{
		GameObject go = Find(name, n);
		if (go == null)
		{
			Console.WriteLine("No active object " + name + (n > 1 ? " " + n : ""));
			return false;
		}
		UIButton button = go.GetComponent<UIButton>();
		if (button != null)
		{
			if (!button.Tap())
				Console.WriteLine(name + " is disabled");
		}
		else
			Input.Tap(ScreenPoint(go));
		Engine.Step(c_Step);
		Engine.Step(c_Step);
		return true;
	}

	public static void Show()
	{
		Console.WriteLine("-- " + Application.loadedLevelName + " --");
		foreach (GameObject go in Shown())
		{
			Vector3 p = ScreenPoint(go);
			SpriteText t = go.GetComponent<SpriteText>();
			string text = t != null ? " \"" + t.Text + "\"" : "";
			UIStateToggleBtn toggle = go.GetComponent<UIStateToggleBtn>();
			if (toggle != null)
				text += " [" + toggle.StateName + "]";
			Console.WriteLine(go.name + " @" + Mathf.RoundToInt(p.x) + "," + Mathf.RoundToInt(p.y) + text);
		}
	}

	public static bool Command(string line)
	{
		string[] parts = line.Trim().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
		if (parts.Length == 0)
			return true;
		switch (parts[0])
		{
			case "tap":
				int n = 1;
				string name = string.Join(" ", parts, 1, parts.Length - 1);
				if (parts.Length > 2 && int.TryParse(parts[parts.Length - 1], out n) && Find(name) == null)
					name = string.Join(" ", parts, 1, parts.Length - 2);
				else
					n = 1;
				return Tap(name, n);
			case "wait":
				Wait(parts.Length > 1 ? float.Parse(parts[1], CultureInfo.InvariantCulture) : 1f);
				return true;
			case "show":
				Show();
				return true;
			case "load":
				if (parts.Length < 2)
					break;
				Load(parts[1]);
				return true;
		}
		Console.WriteLine("Commands: tap NAME [N], wait SECONDS, show, load SCENE");
		return false;
	}
}

// builders for the objects of the scenes
public static class Build
{
	public static GameObject Obj(string name, Transform parent = null, float x = 0f, float y = 0f, float z = 0f)
	{
		GameObject go = new GameObject(name);
		if (parent != null)
			go.transform.parent = parent;
		go.transform.localPosition = new Vector3(x, y, z);
		return go;
	}

	public static GameObject Visible(string name, Transform parent = null, float x = 0f, float y = 0f, float z = 0f)
	{
		GameObject go = Obj(name, parent, x, y, z);
		go.AddComponent<Renderer>();
		return go;
	}

	public static SpriteText Text(string name, Transform parent = null, string text = "", float x = 0f, float z = 0f)
	{
		GameObject go = Visible(name, parent, x, 0f, z);
		SpriteText t = go.AddComponent<SpriteText>();
		t.Text = text;
		return t;
	}

	public static PackedSprite Sprite(string name, Transform parent = null, float x = 0f, float z = 0f)
	{
		return Visible(name, parent, x, 0f, z).AddComponent<PackedSprite>();
	}

	public static T Button<T>(string name, Transform parent, MonoBehaviour script, string method, float x = 0f, float z = 0f) where T : UIButton
	{
		T b = Visible(name, parent, x, 0f, z).AddComponent<T>();
		b.scriptWithMethodToInvoke = script;
		b.methodToInvoke = method;
		return b;
	}

	public static UIButton Button(string name, Transform parent, MonoBehaviour script, string method, float x = 0f, float z = 0f)
	{
		return Button<UIButton>(name, parent, script, method, x, z);
	}

	public static AudioClip Clip(string name, float length = 0.5f)
	{
		return AudioClip.Create(name, length);
	}

	public static GameObject Prefab(string name, Action<GameObject> build)
	{
		return Engine.MakePrefab(name, build);
	}
}
