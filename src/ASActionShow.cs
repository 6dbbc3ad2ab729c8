using UnityEngine;

// shows or hides an object (the renderers under it)
public class ASActionShow : ASActionBase 
{
	public Transform m_ObjectToManipulate;
	public bool m_Show = true;

	// methods
	
	//---------------------------------------------
	protected override void StartAction(float time_since_anim_start)
	{
		base.StartAction(time_since_anim_start);

		PerformImmidiate();
		FinishAction(time_since_anim_start);
	}
	//---------------------------------------------
	public void PerformImmidiate()
	{
		HUDButtonsManager.SetRendered(m_ObjectToManipulate, m_Show);
	}
}
