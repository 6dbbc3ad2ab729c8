using UnityEngine;

// shows a level hut's hidden button: it grows from nothing to its size, then the hut looks as its level says
public class ASActionShowMomButtonWithAnim : ASActionBase 
{
	public MoMHut m_ButtonToShow;
	public float m_GrowTime = 0.5f;
	private float m_CurrTime = 0.0f;
	private Vector3 m_Size;

	// methods
	
	//---------------------------------------------
	protected override void StartAction(float time_since_anim_start)
	{
		base.StartAction(time_since_anim_start);

		Transform btn = m_ButtonToShow.GetActiveButton().transform;
		m_Size = btn.localScale;
		btn.localScale = Vector3.zero;
		btn.renderer.enabled = true;
	}
	//---------------------------------------------
	public override void UpdateAction(float delta_time, float time_since_anim_start)
	{
		m_CurrTime += delta_time;

		Transform btn = m_ButtonToShow.GetActiveButton().transform;
		if (m_CurrTime < m_GrowTime)
		{
			btn.localScale = m_Size * (m_CurrTime / m_GrowTime);
			return;
		}

		btn.localScale = m_Size;
		m_ButtonToShow.SetNormalVisualization();
		FinishAction(time_since_anim_start);
	}
}
