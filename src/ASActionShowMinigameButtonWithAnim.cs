using UnityEngine;

// shows a hidden minigame hut: it grows from nothing to its size, then the hut is made available
public class ASActionShowMinigameButtonWithAnim : ASActionBase 
{
	public MomMinigameHut m_HutToShow;
	public float m_GrowTime = 0.5f;
	private float m_CurrTime = 0.0f;
	private Vector3 m_Size;

	// methods
	
	//---------------------------------------------
	protected override void StartAction(float time_since_anim_start)
	{
		base.StartAction(time_since_anim_start);

		m_Size = m_HutToShow.m_Visualization.localScale;
		m_HutToShow.m_Visualization.localScale = Vector3.zero;
		HUDButtonsManager.SetRendered(m_HutToShow.m_Visualization, true);
	}
	//---------------------------------------------
	public override void UpdateAction(float delta_time, float time_since_anim_start)
	{
		m_CurrTime += delta_time;

		if (m_CurrTime < m_GrowTime)
		{
			m_HutToShow.m_Visualization.localScale = m_Size * (m_CurrTime / m_GrowTime);
			return;
		}

		m_HutToShow.m_Visualization.localScale = m_Size;
		m_HutToShow.UpdateAvailability();
		FinishAction(time_since_anim_start);
	}
}
