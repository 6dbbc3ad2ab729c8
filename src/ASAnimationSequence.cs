/*
 * Runs a list of ASAnimations one after another. It passes itself as the listener, so each
 * animation's end callback starts the next. When the list is exhausted the outer listener is told
 * the sequence ended. Every animation gets OnAnimSequenceStart before the first one is started.
 */
using UnityEngine;

public class ASAnimationSequence : MonoBehaviour, ASAnimation_listner
{
	public ASAnimation[] m_Animations;
	private int m_CurrAnimation ;
	private ASAnimation_listner m_Listner;

	//---------------------------------------------
	void Awake () 
	{
	}
	//---------------------------------------------
	virtual public void StartAnimations(ASAnimation_listner listner) 
	{
		// Starting at -1 means the first increment in StartNextAnimation selects index 0.
		m_CurrAnimation = -1;
		m_Listner = listner;

		// All animations are prepared up front, so setup such as hiding buttons is applied before
		// the first one plays.
		for (int i= 0; i < m_Animations.Length; i++)
		{
			m_Animations[i].OnAnimSequenceStart();
		}

		StartNextAnimation();
	}
	//---------------------------------------------
	void  StartNextAnimation() 
	{
		m_CurrAnimation ++;
		// With an empty list this is reached on the first call, so the listener is notified
		// immediately.
		if (m_CurrAnimation == m_Animations.Length) 
		{
			if (m_Listner != null)
				m_Listner.OnAnimEnded();
			return;
		}

		
		// Control returns here through OnAnimEnded; an animation that ends synchronously advances
		// the sequence within this call.
		m_Animations[m_CurrAnimation].StartAnimation(this);
	}
	//---------------------------------------------
	public void OnAnimEnded() 
	{
		StartNextAnimation();
	}
	//---------------------------------------------
	public bool IsPlayingAnims()
	{
		// Becomes false once the index reaches the list length after the last animation ends.
		return (m_CurrAnimation < m_Animations.Length);
	}
	//---------------------------------------------
}
