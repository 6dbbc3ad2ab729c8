// Stand-in for the Unity engine: the part of the player the host drives. It holds the scene, runs the
// MonoBehaviour messages by name (Awake, Start, Update, LateUpdate, OnDestroy, OnTriggerEnter, OnApplicationPause),
// clones hierarchies for Instantiate, destroys at the end of the frame, and loads the scenes the host registered.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		internal static List<GameObject> s_AllObjects = new List<GameObject>();
		internal static bool s_BuildingPrefab;
		internal static bool s_InFrame;

		public static List<Exception> Exceptions = new List<Exception>();

		class PendingInvoke { public MonoBehaviour target; public string method; public float time; }
		static List<PendingInvoke> s_Invokes = new List<PendingInvoke>();
		class PendingDestroy { public Object obj; public float time; }
		static List<PendingDestroy> s_Destroys = new List<PendingDestroy>();
		static HashSet<long> s_Overlaps = new HashSet<long>();
		static Dictionary<Object, int> s_Ids = new Dictionary<Object, int>();
		static Dictionary<string, MethodInfo> s_Methods = new Dictionary<string, MethodInfo>();

		// objects built here stay outside the scene: prefabs the host keeps or registers in Resources
		public static GameObject MakePrefab(string name, Action<GameObject> build)
		{
			bool was = s_BuildingPrefab;
			s_BuildingPrefab = true;
			GameObject root = new GameObject(name);
			try { build?.Invoke(root); }
			finally { s_BuildingPrefab = was; }
			return root;
		}

		public static IEnumerable<GameObject> SceneObjects()
		{
			GameObject[] all = s_AllObjects.ToArray();
			foreach (GameObject go in all)
				if (go.m_InScene && !go.m_Destroyed) yield return go;
		}

		public static void LoadScene(string name)
		{
			foreach (GameObject go in new List<GameObject>(SceneObjects()))
				if (go.transform.m_Parent == null && !go.m_DontDestroyOnLoad) DestroyNow(go);
			Application.s_LoadedLevelName = name;
			Action builder;
			if (Application.s_Scenes.TryGetValue(name, out builder)) RunCatching(builder);
			else Debug.LogError("Scene '" + name + "' is not registered");
		}

		// one frame of the player loop, dt being the host's fixed step
		public static void Step(float dt)
		{
			s_InFrame = true;
			Time.s_DeltaTime = dt;
			Time.s_Time += dt * Time.timeScale;
			Time.s_RealTime += dt;
			Time.s_FrameCount++;
			Input.NextFrame();

			for (int pass = 0; pass < 4; pass++)
			{
				bool any = false;
				foreach (MonoBehaviour mb in LiveBehaviours())
					if (mb.m_Awoken && !mb.m_Started && mb.enabled && mb.gameObject.IsLive && !mb.m_Destroyed)
					{
						mb.m_Started = true;
						any = true;
						Call(mb, "Start");
					}
				if (!any) break;
			}
			foreach (string message in new[] { "Update", "LateUpdate" })
				foreach (MonoBehaviour mb in LiveBehaviours())
					if (mb.m_Started && mb.enabled && !mb.m_Destroyed && mb.gameObject.IsLive)
						Call(mb, message);

			foreach (GameObject go in SceneObjects())
				foreach (Component c in go.m_Components.ToArray())
				{
					if (c is AudioSource a) a.Advance(dt);
					else if (c is ParticleSystem p) p.Advance(dt);
				}
			CheckTriggers();

			foreach (PendingInvoke inv in s_Invokes.ToArray())
				if (inv.time <= Time.s_Time && s_Invokes.Remove(inv) && inv.target && inv.target.gameObject.IsLive)
					Call(inv.target, inv.method);

			foreach (PendingDestroy d in s_Destroys.ToArray())
				if (d.time <= Time.s_Time)
				{
					s_Destroys.Remove(d);
					DestroyNow(d.obj);
				}
			s_InFrame = false;

			if (Application.s_PendingLevel != null)
			{
				string level = Application.s_PendingLevel;
				Application.s_PendingLevel = null;
				LoadScene(level);
			}
		}

		public static void Run(float seconds, float dt = 1f / 30f)
		{
			for (float t = 0f; t < seconds - 1e-4f; t += dt) Step(dt);
		}

		public static void SendApplicationPause(bool paused)
		{
			foreach (MonoBehaviour mb in LiveBehaviours()) Call(mb, "OnApplicationPause", paused);
		}

		// the whole scene, DontDestroyOnLoad objects too, and the clock; registered prefabs and scenes stay
		public static void Reset()
		{
			foreach (GameObject go in new List<GameObject>(SceneObjects()))
				if (go.transform.m_Parent == null) DestroyNow(go);
			s_Invokes.Clear();
			s_Destroys.Clear();
			s_Overlaps.Clear();
			Exceptions.Clear();
			Input.Reset();
			Time.s_Time = Time.s_RealTime = 0f;
			Time.timeScale = 1f;
			Application.s_PendingLevel = null;
			Application.s_LoadedLevelName = "";
			PlayerPrefs.Reload();
		}

		static List<MonoBehaviour> LiveBehaviours()
		{
			List<MonoBehaviour> res = new List<MonoBehaviour>();
			foreach (GameObject go in SceneObjects())
				if (go.activeInHierarchy)
					foreach (Component c in go.m_Components)
						if (c is MonoBehaviour mb) res.Add(mb);
			return res;
		}

		static MethodInfo FindMethod(Type type, string name, Type[] args)
		{
			string key = type.FullName + "." + name + "/" + args.Length;
			MethodInfo m;
			if (s_Methods.TryGetValue(key, out m)) return m;
			for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
			{
				m = t.GetMethod(name, BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, args, null);
				if (m != null) break;
			}
			s_Methods[key] = m;
			return m;
		}

		internal static bool Call(MonoBehaviour mb, string name, params object[] args)
		{
			Type[] types = new Type[args.Length];
			for (int i = 0; i < args.Length; i++) types[i] = args[i] is Collider ? typeof(Collider) : args[i].GetType();
			MethodInfo m = FindMethod(mb.GetType(), name, types);
			if (m == null) return false;
			RunCatching(() => m.Invoke(mb, args));
			return true;
		}

		static void RunCatching(Action a)
		{
			try { a(); }
			catch (Exception e)
			{
				if (e is TargetInvocationException && e.InnerException != null) e = e.InnerException;
				Exceptions.Add(e);
				Debug.LogError(e.ToString());
			}
		}

		internal static void CallAwake(Component c)
		{
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb == null || mb.m_Awoken) return;
			mb.m_Awoken = true;
			Call(mb, "Awake");
		}

		internal static void AwakeHierarchy(GameObject go)
		{
			if (!go.IsLive) return;
			foreach (Component c in go.m_Components.ToArray()) if (!c.m_Destroyed) CallAwake(c);
			foreach (Transform t in go.transform.m_Children.ToArray()) AwakeHierarchy(t.m_GameObject);
		}

		internal static void SetInScene(Transform t, bool in_scene)
		{
			t.m_GameObject.m_InScene = in_scene;
			foreach (Transform c in t.m_Children) SetInScene(c, in_scene);
		}

		// Instantiate: the whole hierarchy, serialized fields copied, references inside it pointed at the clones
		internal static Object Clone(Object original, Vector3? pos, Quaternion? rot)
		{
			if (!original) throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject src = original as GameObject ?? (original as Component)?.gameObject;
			if (src == null)
			{
				if (original is Material mat) return new Material(mat);
				return original;
			}
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			bool was = s_BuildingPrefab;
			s_BuildingPrefab = true;
			GameObject root;
			try { root = CloneObject(src, map); }
			finally { s_BuildingPrefab = was; }
			root.name = src.name + "(Clone)";
			root.transform.m_LocalPosition = pos ?? src.transform.position;
			root.transform.m_LocalRotation = rot ?? src.transform.rotation;
			foreach (KeyValuePair<Object, Object> kv in map)
				if (kv.Key is Component sc && !(sc is Transform))
					CopyFields(sc, (Component)kv.Value, sc.GetType(), map);
			SetInScene(root.transform, true);
			AwakeHierarchy(root);
			return map[original];
		}

		static GameObject CloneObject(GameObject src, Dictionary<Object, Object> map)
		{
			GameObject go = new GameObject(src.name);
			go.layer = src.layer;
			go.tag = src.tag;
			go.m_ActiveSelf = src.m_ActiveSelf;
			map[src] = go;
			map[src.transform] = go.transform;
			go.transform.m_LocalPosition = src.transform.m_LocalPosition;
			go.transform.m_LocalRotation = src.transform.m_LocalRotation;
			go.transform.m_LocalScale = src.transform.m_LocalScale;
			foreach (Component c in src.m_Components)
			{
				if (c is Transform || c.m_Destroyed) continue;
				Component n = (Component)Activator.CreateInstance(c.GetType(), true);
				n.m_GameObject = go;
				n.name = go.name;
				go.m_Components.Add(n);
				map[c] = n;
			}
			foreach (Transform t in src.transform.m_Children)
			{
				GameObject child = CloneObject(t.m_GameObject, map);
				child.transform.m_Parent = go.transform;
				go.transform.m_Children.Add(child.transform);
			}
			return go;
		}

		static bool IsSerialized(FieldInfo f)
		{
			if (f.IsStatic || f.IsInitOnly || f.IsNotSerialized) return false;
			return f.IsPublic || f.GetCustomAttribute<SerializeField>() != null;
		}

		static void CopyFields(object src, object dst, Type type, Dictionary<Object, Object> map)
		{
			for (Type t = type; t != null && t != typeof(Component) && t != typeof(object); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
				{
					if (!IsSerialized(f)) continue;
					object v;
					if (CopyValue(f.GetValue(src), f.FieldType, map, out v)) f.SetValue(dst, v);
				}
		}

		static bool CopyValue(object v, Type type, Dictionary<Object, Object> map, out object res)
		{
			res = v;
			if (v == null) return true;
			if (v is Object o)
			{
				Object m;
				if (map.TryGetValue(o, out m)) res = m;
				return true;
			}
			Type vt = v.GetType();
			if (vt.IsValueType || v is string) return true;
			if (v is Array arr)
			{
				Type et = vt.GetElementType();
				Array na = Array.CreateInstance(et, arr.Length);
				for (int i = 0; i < arr.Length; i++)
				{
					object e;
					if (CopyValue(arr.GetValue(i), et, map, out e)) na.SetValue(e, i);
				}
				res = na;
				return true;
			}
			if (vt.IsGenericType && vt.GetGenericTypeDefinition() == typeof(List<>))
			{
				Type et = vt.GetGenericArguments()[0];
				IList nl = (IList)Activator.CreateInstance(vt);
				foreach (object item in (IList)v)
				{
					object e;
					CopyValue(item, et, map, out e);
					nl.Add(e);
				}
				res = nl;
				return true;
			}
			if (vt.GetCustomAttribute<SerializableAttribute>() != null && !typeof(Delegate).IsAssignableFrom(vt))
			{
				object n = Activator.CreateInstance(vt, true);
				CopyFields(v, n, vt, map);
				res = n;
				return true;
			}
			return false;
		}

		internal static void Destroy(Object obj, float t)
		{
			if (!obj) return;
			s_Destroys.Add(new PendingDestroy { obj = obj, time = Time.s_Time + t });
		}

		internal static void DestroyNow(Object obj)
		{
			if (!obj) return;
			if (obj is GameObject go)
			{
				foreach (Transform c in go.transform.m_Children.ToArray()) DestroyNow(c.m_GameObject);
				go.m_Destroyed = true;
				foreach (Component c in go.m_Components.ToArray()) DestroyComponent(c);
				if (go.transform.m_Parent != null) go.transform.m_Parent.m_Children.Remove(go.transform);
				s_AllObjects.Remove(go);
			}
			else if (obj is Component comp)
			{
				if (comp is Transform) DestroyNow(comp.gameObject);
				else
				{
					DestroyComponent(comp);
					comp.m_GameObject.m_Components.Remove(comp);
				}
			}
			else obj.m_Destroyed = true;
		}

		static void DestroyComponent(Component c)
		{
			if (c.m_Destroyed) return;
			c.m_Destroyed = true;
			s_Invokes.RemoveAll(i => i.target == c);
			if (c is MonoBehaviour mb && mb.m_Awoken) Call(mb, "OnDestroy");
		}

		internal static void AddInvoke(MonoBehaviour mb, string method, float delay)
		{
			s_Invokes.Add(new PendingInvoke { target = mb, method = method, time = Time.s_Time + delay });
		}
		internal static void CancelInvoke(MonoBehaviour mb, string method)
		{
			s_Invokes.RemoveAll(i => i.target == mb && (method == null || i.method == method));
		}
		internal static bool IsInvoking(MonoBehaviour mb, string method)
		{
			return s_Invokes.Exists(i => i.target == mb && i.method == method);
		}

		static int Id(Object o)
		{
			int id;
			if (!s_Ids.TryGetValue(o, out id)) { id = s_Ids.Count + 1; s_Ids[o] = id; }
			return id;
		}

		// OnTriggerEnter(Collider) when two enabled colliders start to overlap
		static void CheckTriggers()
		{
			List<Collider> all = new List<Collider>();
			foreach (GameObject go in SceneObjects())
				if (go.activeInHierarchy)
					foreach (Component c in go.m_Components)
						if (c is Collider col && col.enabled && !col.m_Destroyed) all.Add(col);
			HashSet<long> now = new HashSet<long>();
			for (int i = 0; i < all.Count; i++)
			{
				bool listens_i = Listens(all[i].gameObject);
				for (int j = i + 1; j < all.Count; j++)
				{
					bool listens_j = Listens(all[j].gameObject);
					if (!listens_i && !listens_j) continue;
					if (all[i].gameObject == all[j].gameObject || !all[i].Overlaps(all[j])) continue;
					int a = Id(all[i]), b = Id(all[j]);
					long key = ((long)Math.Min(a, b) << 32) | (uint)Math.Max(a, b);
					now.Add(key);
					if (s_Overlaps.Contains(key)) continue;
					if (listens_i) SendTrigger(all[i].gameObject, all[j]);
					if (listens_j && all[j]) SendTrigger(all[j].gameObject, all[i]);
				}
			}
			s_Overlaps = now;
		}
		static bool Listens(GameObject go)
		{
			foreach (Component c in go.m_Components)
				if (c is MonoBehaviour mb && FindMethod(mb.GetType(), "OnTriggerEnter", new[] { typeof(Collider) }) != null) return true;
			return false;
		}
		static void SendTrigger(GameObject go, Collider other)
		{
			foreach (Component c in go.m_Components.ToArray())
				if (c is MonoBehaviour mb && mb.enabled && !mb.m_Destroyed) Call(mb, "OnTriggerEnter", other);
		}
	}
}
