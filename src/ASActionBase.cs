/*
 * Base for timed animation steps. An action stays in WaitingToStart until TryToStart, called with
 * the time since the animation began, finds its start condition met. StartAction then records that
 * time, switches to InProgress and plays the optional start sound. Subclasses override StartAction
 * and UpdateAction and call FinishAction themselves. The finish time they record lets other
 * actions key their own start off this one through m_TimeReferenceAction.
 */
using UnityEngine;

public class ASActionBase : MonoBehaviour 
{
	/// <summary>
	/// Chooses the clock m_StartCondTime is measured against: the animation's own start, or the
	/// start or end of m_TimeReferenceAction.
	/// </summary>
	public enum ASActionBase_start_time_cond
	{
		since_anim_start,
		since_action_start,
		since_action_end,
	}

	// properties

	///////////////////////
	///  SETTINGS  ///////
	/////////////////////
	public ASActionBase_start_time_cond m_StartCondiotion = ASActionBase_start_time_cond.since_action_end;
	public float m_StartCondTime = 0f;
	/// <summary>
	/// Required for since_action_start and since_action_end, which read its state and recorded
	/// times; ignored for since_anim_start.
	/// </summary>
	public ASActionBase m_TimeReferenceAction;
	public AudioClip m_SoundStart; 

	///////////////////////
	///  RUNTIME  /////////
	/////////////////////
	public enum EActionBaseState
	{
		WaitingToStart,
		InProgress, 
		Finished,
	}
	/// <summary>
	/// Defaults to WaitingToStart, the first enum value, until StartAction runs.
	/// </summary>
	protected EActionBaseState m_ActionState;
	protected float m_StartTime;
	protected float m_FinishedTime;

	//---------------------------------------------
	public EActionBaseState ActionState { get{ return m_ActionState; } }
	
	// methods

	//---------------------------------------------
	void Start () 
	{
	
	}
	//---------------------------------------------
	protected virtual void StartAction(float time_since_anim_start)
	{
		m_StartTime = time_since_anim_start;
		m_ActionState = EActionBaseState.InProgress;
		
		// A null clip skips the sound, and the action still starts.
		if (null != m_SoundStart)
			GameSoundManager.GetPointer().PlaySound2DOnce(m_SoundStart, 100, true, false);
	}
	//---------------------------------------------
	protected virtual void FinishAction(float time_since_anim_start)
	{
		m_FinishedTime = time_since_anim_start;
		m_ActionState = EActionBaseState.Finished;
	}
	//---------------------------------------------
	public virtual void UpdateAction(float delta_time, float time_since_anim_start)
	{

	}
	//---------------------------------------------
	public void TryToStart(float time_since_anim_start)
	{
		// Example for since_action_end with m_StartCondTime 0.5: if the reference finished at 2.0,
		// the action starts on the first call where the time is at least 2.5.
		if (m_StartCondiotion == ASActionBase_start_time_cond.since_action_end)
		{
			if (m_TimeReferenceAction.ActionState != EActionBaseState.Finished)
				return;
			
			float delta_time = time_since_anim_start - m_TimeReferenceAction.m_FinishedTime;
			if (delta_time >= m_StartCondTime)
			{
				StartAction(time_since_anim_start);
			}
		}
		else
		if (m_StartCondiotion == ASActionBase_start_time_cond.since_action_start)
		{
			// Unlike the end condition, this accepts a reference that is InProgress or already
			// Finished.
			if (m_TimeReferenceAction.ActionState == EActionBaseState.WaitingToStart)
				return;
			
			float delta_time = time_since_anim_start - m_TimeReferenceAction.m_StartTime;
			if (delta_time >= m_StartCondTime)
			{
				StartAction(time_since_anim_start);
			}
		}
		else
		if (m_StartCondiotion == ASActionBase_start_time_cond.since_anim_start)
		{
			// No reference action is needed here; a delay of 0 starts on the first call.
			if (time_since_anim_start >= m_StartCondTime)
			{
				StartAction(time_since_anim_start);
			}
		}
	}
}
