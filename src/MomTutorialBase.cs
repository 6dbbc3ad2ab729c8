/*
 * Base component for scripted tutorial steps. The manager asks ShouldBeStarted and then calls
 * either StartTutorial or DeactivateTutorial. Subclasses schedule work with
 * StartTimeDependantAction, and Update counts that delay down and calls TakeNextAction when it
 * runs out; OnAllTextsFinished is a second way into TakeNextAction. The helpers spawn a tap
 * pointer from the manager's prefab, move the camera and toggle scene clickables, all through
 * MomTutorialsManager.m_Singleton, so that singleton must exist before they run.
 */
using UnityEngine;

public class MomTutorialBase : MonoBehaviour , TutorialTextDisplayControlListner {



	/// <summary>
	/// One-shot timer flag. It is cleared before TakeNextAction runs, so an override can arm a new
	/// delay from inside it.
	/// </summary>
	bool m_ActionTimeDependant = false;	
	float m_TimeTillNextAction;



    protected TapPointer m_CreatedHerePointer = null;


    bool m_TextWithoutMovingPanels = false;





    public virtual bool ShouldBeStarted()
    {
        return false;
    }
	public virtual void StartTutorial()
	{ }
    /// <summary>
    /// Removes only this component, not its GameObject.
    /// </summary>
    public void DeactivateTutorial()
    {
        Destroy(this);
    }




	protected virtual void TakeNextAction()
	{ }


	protected void StartTimeDependantAction( float time_to_wait)
	{
		m_TimeTillNextAction = time_to_wait;
		m_ActionTimeDependant = true;
	}

   protected void StartPointingAtObject(Transform point_at , Vector3 additional_shift)
   {
       m_CreatedHerePointer = (TapPointer)Instantiate(MomTutorialsManager.m_Singleton.m_TapPointerPrefab);
       m_CreatedHerePointer.Show(point_at.transform.position + additional_shift);
   }
	protected void StartPointingAtObject(Transform point_at, Vector3 additional_shift , string tutorial_text_id , TapPointer.EMessagePinPos text_pos)
    {
		m_CreatedHerePointer = (TapPointer)Instantiate(MomTutorialsManager.m_Singleton.m_TapPointerPrefab);
		m_CreatedHerePointer.ShowWithText(point_at.transform.position + additional_shift  , tutorial_text_id , text_pos);
	}


    protected void StartMovingCameraToScriptedPostion(Vector3 position)
    {
        CameraMoverOnTouch.m_Singleton.MoveToScriptedPoint(position, 10.0f);
    }
    


    protected void DestroyPointer()
    {
		if(m_CreatedHerePointer)
		{
			Destroy(m_CreatedHerePointer.gameObject);
			m_CreatedHerePointer = null;
		}
    }





    protected void DisableAllSceneClickableObjects()
    {
        MomTutorialsManager.m_Singleton.DisableAllClickableObjects();
    }
    protected void EnableAllSceneClickableObjects()
    {
        MomTutorialsManager.m_Singleton.EnableAllClickableObjects();
    }









	public void OnAllTextsFinished()
	{
		m_TextWithoutMovingPanels = false;

		TakeNextAction();
	}

	protected virtual void Start()
	{
	}




	 protected virtual void Update()
	{
		if(m_ActionTimeDependant)
		{
			m_TimeTillNextAction -= Time.deltaTime;

			if(m_TimeTillNextAction <= 0.0f)
			{
				m_ActionTimeDependant = false;

				TakeNextAction();
			}
		}
	}

}
