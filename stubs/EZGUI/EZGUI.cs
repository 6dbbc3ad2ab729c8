// Replacement for the EZ GUI / SpriteManager 2 plug-in types the game uses (global namespace, as EZ GUI has them):
// texts, sprites, buttons a host can tap, toggles and panels that show or hide themselves. Not the plug-in's code.
using UnityEngine;

public class SpriteText : MonoBehaviour
{
	public string text = "";
	public Color color = Color.white;

	public string Text { get { return text; } set { text = value; } }
	public Color Color { get { return color; } set { color = value; } }
}

public class UVAnimation
{
	public float framerate = 15f;
	public int m_FrameCount = 1;
	public int GetFrameCount() { return m_FrameCount; }
}

public class PackedSprite : MonoBehaviour
{
	public Color color = Color.white;
	public int m_AnimCount = 1;
	int m_CurAnim = -1;
	int m_CurFrame;
	UVAnimation m_Anim;

	public Color Color { get { return color; } set { color = value; } }
	public int CurrentAnimIndex { get { return m_CurAnim; } }
	public int CurrentFrame { get { return m_CurFrame; } }

	public virtual void Start() { }
	public void PlayAnim(int index)
	{
		if (index < 0 || index >= m_AnimCount) return;
		m_CurAnim = index;
		m_CurFrame = 0;
		m_Anim = new UVAnimation();
	}
	public UVAnimation GetCurAnim() { return m_Anim; }
	public void SetCurFrame(int index) { m_CurFrame = index; }
}

// a tap on an enabled button calls scriptWithMethodToInvoke's methodToInvoke
public class UIButton : MonoBehaviour
{
	public MonoBehaviour scriptWithMethodToInvoke;
	public string methodToInvoke = "";
	[SerializeField] bool m_ControlIsEnabled = true;

	public virtual bool controlIsEnabled { get { return m_ControlIsEnabled; } set { m_ControlIsEnabled = value; } }
	public virtual void Start() { }

	public virtual bool Tap()
	{
		if (!controlIsEnabled || !enabled || !UIPanelBase.IsOnScreen(gameObject)) return false;
		Invoke(scriptWithMethodToInvoke, methodToInvoke);
		return true;
	}
	protected static void Invoke(MonoBehaviour script, string method)
	{
		if (script == null || string.IsNullOrEmpty(method)) return;
		System.Reflection.MethodInfo m = script.GetType().GetMethod(method,
			System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic,
			null, System.Type.EmptyTypes, null);
		if (m == null) Debug.LogError("No method " + method + " on " + script.GetType().Name);
		else m.Invoke(script, null);
	}
}

public class UIStateToggleBtn : UIButton
{
	public string[] states = { "Inactive", "Active" };
	public int m_State;

	public string StateName { get { return states[m_State]; } }
	public int StateNum { get { return m_State; } }

	public void SetToggleState(string stateName)
	{
		int i = System.Array.IndexOf(states, stateName);
		if (i >= 0) m_State = i;
	}
	public override bool Tap()
	{
		if (!controlIsEnabled || !enabled || !UIPanelBase.IsOnScreen(gameObject)) return false;
		m_State = (m_State + 1) % states.Length;
		Invoke(scriptWithMethodToInvoke, methodToInvoke);
		return true;
	}
}

public class UIPanelManager : MonoBehaviour
{
	public enum SHOW_MODE
	{
		BringInForward,
		BringInBack,
		DismissForward,
		DismissBack,
	}
}

// a panel shows itself and its children when brought in (activating its object), hides them when dismissed
public abstract class UIPanelBase : MonoBehaviour
{
	public bool m_Shown = true;
	public float m_TransitionTime = 0.5f;
	// > 0: a BringIn's transition takes the panel out again this many seconds after it starts
	public float m_HideAfter = 0f;
	float m_TransitionEnd = -1f;
	float m_HideAt = -1f;

	public bool IsTransitioning { get { return Time.realtimeSinceStartup < m_TransitionEnd; } }
	public bool IsShown { get { return m_Shown && gameObject.activeInHierarchy; } }

	public virtual void BringIn() { StartTransition(UIPanelManager.SHOW_MODE.BringInForward); }
	public virtual void Dismiss() { StartTransition(UIPanelManager.SHOW_MODE.DismissForward); }
	public virtual void StartTransition(UIPanelManager.SHOW_MODE mode)
	{
		m_TransitionEnd = Time.realtimeSinceStartup + m_TransitionTime;
		m_Shown = mode == UIPanelManager.SHOW_MODE.BringInForward || mode == UIPanelManager.SHOW_MODE.BringInBack;
		if (m_Shown)
			gameObject.SetActive(true);
		m_HideAt = m_Shown && m_HideAfter > 0f ? Time.realtimeSinceStartup + m_HideAfter : -1f;
	}

	void Update()
	{
		if (m_HideAt >= 0f && Time.realtimeSinceStartup >= m_HideAt)
		{
			m_HideAt = -1f;
			m_Shown = false;
		}
	}

	// false when this object or a parent is a dismissed panel, or the object is not drawn
	public static bool IsOnScreen(GameObject go)
	{
		for (Transform t = go.transform; t != null; t = t.parent)
		{
			UIPanelBase p = t.GetComponent<UIPanelBase>();
			if (p != null && !p.m_Shown)
				return false;
		}
		return go.activeInHierarchy && (go.renderer == null || go.renderer.enabled);
	}
}

public class UIPanel : UIPanelBase { }

public class UIInteractivePanel : UIPanelBase { }

public class EZScreenPlacement : MonoBehaviour
{
	public Camera renderCamera;

	public void Start() { }
	public void SetCamera(Camera c) { renderCamera = c; }
}
