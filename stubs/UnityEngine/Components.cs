// Stand-in for the Unity engine: assets and built-in components (sound and particles as play state only,
// renderers as an enabled flag and a material colour, box colliders, an orthographic top-down camera).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class TextAsset : Object
	{
		string m_Text;
		public TextAsset(string text) { m_Text = text; }
		public string text { get { return m_Text; } }
	}

	public sealed class AudioClip : Object
	{
		public float m_Length = 1f;
		public float length { get { return m_Length; } }
		public static AudioClip Create(string name, float length) { return new AudioClip { name = name, m_Length = length }; }
	}

	public sealed class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool loop;
		public bool mute;
		public float pitch = 1f;
		public int priority = 128;
		public float volume = 1f;
		float m_PlayedTime = -1f;
		bool m_Paused;

		public bool isPlaying
		{
			get
			{
				if (m_PlayedTime < 0f || m_Paused || clip == null) return false;
				return loop || m_PlayedTime < clip.length;
			}
		}
		public void Play() { m_PlayedTime = 0f; m_Paused = false; }
		public void Stop() { m_PlayedTime = -1f; m_Paused = false; }
		public void Pause() { m_Paused = true; }
		internal void Advance(float dt) { if (m_PlayedTime >= 0f && !m_Paused) m_PlayedTime += dt * Mathf.Abs(pitch); }
	}

	public sealed class ParticleSystem : Component
	{
		public float duration = 1f;
		public bool enableEmission = true;
		public int m_MaxParticles = 10;
		float m_PlayedTime = -1f;

		public bool isPlaying { get { return m_PlayedTime >= 0f && m_PlayedTime < duration; } }
		public int particleCount { get { return isPlaying && enableEmission ? m_MaxParticles : 0; } }
		public void Play() { m_PlayedTime = 0f; }
		public void Stop() { m_PlayedTime = -1f; }
		internal void Advance(float dt) { if (m_PlayedTime >= 0f) m_PlayedTime += dt; }
	}

	public class Material : Object
	{
		public Color color = Color.white;
		public Material() { }
		public Material(Material source) { name = source.name; color = source.color; }
	}

	public class Renderer : Component
	{
		[SerializeField] bool m_Enabled = true;
		public Material sharedMaterial;
		public bool enabled { get { return m_Enabled; } set { m_Enabled = value; } }
		bool m_OwnMaterial;
		public Material material
		{
			get
			{
				if (!m_OwnMaterial) sharedMaterial = sharedMaterial != null ? new Material(sharedMaterial) : new Material();
				m_OwnMaterial = true;
				return sharedMaterial;
			}
			set { sharedMaterial = value; m_OwnMaterial = true; }
		}
	}

	public class MeshRenderer : Renderer { }

	public sealed class Mesh : Object
	{
		public Vector3[] vertices = new Vector3[0];
		public void MarkDynamic() { }
	}

	public sealed class MeshFilter : Component
	{
		public Mesh sharedMesh;
		bool m_OwnMesh;
		public Mesh mesh
		{
			get
			{
				if (!m_OwnMesh) sharedMesh = new Mesh { name = sharedMesh?.name, vertices = sharedMesh != null ? (Vector3[])sharedMesh.vertices.Clone() : new Vector3[0] };
				m_OwnMesh = true;
				return sharedMesh;
			}
			set { sharedMesh = value; m_OwnMesh = true; }
		}
	}

	public class Collider : Component
	{
		[SerializeField] bool m_Enabled = true;
		public bool isTrigger;
		public bool enabled { get { return m_Enabled; } set { m_Enabled = value; } }

		// world axis-aligned box
		internal virtual void GetBounds(out Vector3 min, out Vector3 max)
		{
			min = max = transform.position;
		}
		internal bool Overlaps(Collider other)
		{
			Vector3 a0, a1, b0, b1;
			GetBounds(out a0, out a1);
			other.GetBounds(out b0, out b1);
			return a0.x <= b1.x && a1.x >= b0.x && a0.y <= b1.y && a1.y >= b0.y && a0.z <= b1.z && a1.z >= b0.z;
		}
	}

	public sealed class BoxCollider : Collider
	{
		public Vector3 center = Vector3.zero;
		public Vector3 size = Vector3.one;

		internal override void GetBounds(out Vector3 min, out Vector3 max)
		{
			Vector3 c = transform.TransformPoint(center);
			Vector3 s = Vector3.Scale(size, transform.lossyScale) * 0.5f;
			// rotations about y by right angles swap the horizontal extents
			Vector3 f = transform.rotation * Vector3.forward;
			if (Mathf.Abs(f.x) > Mathf.Abs(f.z)) s = new Vector3(s.z, s.y, s.x);
			s = new Vector3(Mathf.Abs(s.x), Mathf.Abs(s.y), Mathf.Abs(s.z));
			min = c - s;
			max = c + s;
		}
	}

	public struct RaycastHit
	{
		public Collider collider;
		public Vector3 point;
		public float distance;
		public Transform transform { get { return collider != null ? collider.transform : null; } }
	}

	public sealed class Physics
	{
		// the nearest enabled collider whose box the ray passes through
		public static bool Raycast(Ray ray, out RaycastHit hitInfo) { return Raycast(ray, out hitInfo, float.PositiveInfinity); }
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance)
		{
			hitInfo = new RaycastHit();
			float best = distance;
			bool found = false;
			foreach (GameObject go in Engine.SceneObjects())
			{
				if (!go.activeInHierarchy) continue;
				foreach (Component c in go.m_Components)
				{
					Collider col = c as Collider;
					if (col == null || !col || !col.enabled) continue;
					Vector3 min, max;
					col.GetBounds(out min, out max);
					float t;
					if (RayBox(ray, min, max, out t) && t < best)
					{
						best = t;
						found = true;
						hitInfo.collider = col;
						hitInfo.distance = t;
						hitInfo.point = ray.GetPoint(t);
					}
				}
			}
			return found;
		}
		static bool RayBox(Ray ray, Vector3 min, Vector3 max, out float t)
		{
			float t0 = float.NegativeInfinity, t1 = float.PositiveInfinity;
			float[] o = { ray.origin.x, ray.origin.y, ray.origin.z };
			float[] d = { ray.direction.x, ray.direction.y, ray.direction.z };
			float[] lo = { min.x, min.y, min.z };
			float[] hi = { max.x, max.y, max.z };
			t = 0f;
			for (int i = 0; i < 3; i++)
			{
				if (Math.Abs(d[i]) < 1e-8f)
				{
					if (o[i] < lo[i] || o[i] > hi[i]) return false;
					continue;
				}
				float a = (lo[i] - o[i]) / d[i], b = (hi[i] - o[i]) / d[i];
				if (a > b) { float x = a; a = b; b = x; }
				t0 = Math.Max(t0, a);
				t1 = Math.Min(t1, b);
				if (t0 > t1) return false;
			}
			if (t1 < 0f) return false;
			t = Math.Max(t0, 0f);
			return true;
		}
	}

	// orthographic, looking straight down: screen x,y is world x,z
	public sealed class Camera : Behaviour
	{
		public float orthographicSize = 5f;
		public bool orthographic = true;
		public float depth;

		public static Camera main
		{
			get
			{
				Camera first = null;
				foreach (GameObject go in Engine.SceneObjects())
				{
					if (!go.activeInHierarchy) continue;
					Camera c = go.GetComponent<Camera>();
					if (c == null || !c.enabled) continue;
					if (go.tag == "MainCamera") return c;
					if (first == null) first = c;
				}
				return first;
			}
		}
		public static Camera mainCamera { get { return main; } }

		public int pixelWidth { get { return Screen.width; } }
		public int pixelHeight { get { return Screen.height; } }
		float Scale { get { return orthographicSize / (Screen.height * 0.5f); } }

		public Vector3 ScreenToWorldPoint(Vector3 p)
		{
			Vector3 c = transform.position;
			return new Vector3(c.x + (p.x - Screen.width * 0.5f) * Scale, c.y - p.z, c.z + (p.y - Screen.height * 0.5f) * Scale);
		}
		public Ray ScreenPointToRay(Vector3 p)
		{
			return new Ray(ScreenToWorldPoint(new Vector3(p.x, p.y, 0f)), Vector3.down);
		}
		public Vector3 WorldToScreenPoint(Vector3 p)
		{
			Vector3 c = transform.position;
			return new Vector3((p.x - c.x) / Scale + Screen.width * 0.5f, (p.z - c.z) / Scale + Screen.height * 0.5f, c.y - p.y);
		}
	}
}
