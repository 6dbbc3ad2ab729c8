using UnityEngine;

// one animation of a sequence: its actions (the ASActionBase components under it) start when their start
// conditions hold and run till they finish; when all have finished the listner is told
public class ASAnimation : MonoBehaviour
{
	private ASActionBase[] m_Actions = new ASActionBase[0];
	private ASAnimation_listner m_Listner;
	private bool m_Playing = false;
	private float m_TimeSinceStart;

	//---------------------------------------------
	virtual public void OnAnimSequenceStart()
	{
		Component[] actions = GetComponentsInChildren(typeof(ASActionBase));
		m_Actions = new ASActionBase[actions.Length];
		for (int i = 0; i < actions.Length; i++)
			m_Actions[i] = (ASActionBase)actions[i];
	}
	//---------------------------------------------
	virtual public void StartAnimation(ASAnimation_listner listner)
	{
		m_Listner = listner;
		m_TimeSinceStart = 0.0f;
		m_Playing = true;
		UpdateActions(0.0f);
	}
	//---------------------------------------------
	void Update()
	{
		if (m_Playing)
			UpdateActions(Time.deltaTime);
	}
	//---------------------------------------------
	void UpdateActions(float delta_time)
	{
		m_TimeSinceStart += delta_time;

		// an action starting (and maybe finishing at once) may let others start in the same frame
		bool any_started = true;
		while (any_started)
		{
			any_started = false;
			for (int i = 0; i < m_Actions.Length; i++)
			{
				if (m_Actions[i].ActionState != ASActionBase.EActionBaseState.WaitingToStart)
					continue;
				m_Actions[i].TryToStart(m_TimeSinceStart);
				if (m_Actions[i].ActionState != ASActionBase.EActionBaseState.WaitingToStart)
					any_started = true;
			}
		}

		bool all_finished = true;
		for (int i = 0; i < m_Actions.Length; i++)
		{
			if (m_Actions[i].ActionState == ASActionBase.EActionBaseState.InProgress)
				m_Actions[i].UpdateAction(delta_time, m_TimeSinceStart);
			if (m_Actions[i].ActionState != ASActionBase.EActionBaseState.Finished)
				all_finished = false;
		}

		if (all_finished)
		{
			m_Playing = false;
			if (m_Listner != null)
				m_Listner.OnAnimEnded();
		}
	}
}
