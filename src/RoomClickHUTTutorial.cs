/*
 * Delayed tutorial that points at a hut or any transform and records in a saved int that it was
 * shown. ShouldBeStarted applies two gates in turn. TakeNextAction may keep re-arming the timer
 * until the room animations finish. Once the pointer exists, it is moved onto the target's layer
 * and the saved flag is set to 1.
 */
using UnityEngine;

public class RoomClickHUTTutorial : MomTutorialBase {
    
	public MomHutBase m_HutToClick;
	public Transform m_TransformToClick;

	
    public GameSaveManager.ESavedIntsTypes m_IntToSaveToSet;

    public int m_LevelId = 1001;
    public float m_Delay=5.0f;

    public string m_TutorialTextId = string.Empty;

    public TapPointer.EMessagePinPos m_TextPos = TapPointer.EMessagePinPos.Bottom;
    public bool m_PlayTutorialOnLevelWon = false;
    public bool m_PointingAtHUD = false;

    public int m_ShowTillLevelWonWithId;

	public bool m_ShowOnlyWhenAnimsFinished = false;
	public float m_ShowOnlyWhenAnimsFinishedRetryTime = 0.5f;

	

    public override bool ShouldBeStarted()
    {
        // With a positive m_ShowTillLevelWonWithId, the tutorial repeats until that level is won
        // and the saved flag is ignored. With 0 or less, it shows only while the saved int is 0.
        if (m_ShowTillLevelWonWithId > 0)
        {
            //check if your have already won this level 
            if (CampaignManager.GetPointer().GetLevelWithId(m_ShowTillLevelWonWithId).IsWon())
            {
                return false;
            }
        }
        else
        {
            //if already showed > dont show
            if (GameSaveManager.GetPointer().GetIntToSave(m_IntToSaveToSet) > 0)
            {
                return false;
            }
        }


        // Second gate. For example, with m_PlayTutorialOnLevelWon true and level m_LevelId not
        // won, this returns false even if the first gate passed.
        if (m_PlayTutorialOnLevelWon)
        {
            //if is not won => no starting!
            if (!CampaignManager.GetPointer().GetLevelWithId(m_LevelId).IsWon())
            {
                return false;
            }
        }
        else
        {
            //if cannot be played => no starting!
            if (!CampaignManager.GetPointer().GetLevelWithId(m_LevelId).CanBePlayed())
            {
                return false;
            }
        }

		return true;
	}
    public override void StartTutorial()
    {
		StartTimeDependantAction(m_Delay);
	}
    protected override void TakeNextAction()
    {
		base.TakeNextAction();

		if(m_ShowOnlyWhenAnimsFinished)
		{
			if(!RoomsAnimManager.m_Singleton.AreAnimsFinished())
			{
				// Polls again after the retry time. No pointer is created until a check finds the
				// animations finished.
				StartTimeDependantAction(m_ShowOnlyWhenAnimsFinishedRetryTime);

				return;
			}
		}


		if(m_HutToClick != null)
		{
			m_TransformToClick = m_HutToClick.transform;
		}

        if (m_TutorialTextId.Length > 0)
        {
            StartPointingAtObject(m_TransformToClick, new Vector3(0.0f, 1.0f, 0.0f), m_TutorialTextId, m_TextPos);
        }
        else
        {
            StartPointingAtObject(m_TransformToClick, new Vector3(0.0f, 1.0f, 0.0f));
        }

        // Puts every transform of the pointer hierarchy on the same layer as the target.
        Component[] all_tf = m_CreatedHerePointer.GetComponentsInChildren(typeof(Transform));
        for (int i = 0; i < all_tf.Length; i++)
        {
            ((Transform)all_tf[i]).gameObject.layer = m_TransformToClick.gameObject.layer;
        }
        

        GameSaveManager.GetPointer().SetIntToSave(m_IntToSaveToSet, 1);
    }
}
