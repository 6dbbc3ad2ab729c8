/*
 * After a delay, points at the first level's hut, but only while that campaign level is playable
 * and not yet won.
 */
using UnityEngine;

public class Room1ClickFirstLevelTutorial : MomTutorialBase {

	
	public MoMHut m_FirstLevelHut;
	public MomHutBase m_FirstLevelHutBase;

    public int m_LevelId = 1001;
    public float m_Delay=5.0f;

    public string m_TutorialTextId = string.Empty;
    public TapPointer.EMessagePinPos m_TextPos = TapPointer.EMessagePinPos.Bottom;



	public override bool ShouldBeStarted()
	{
		//if cannot be played => no starting!
		if(!CampaignManager.GetPointer().GetLevelWithId(m_LevelId).CanBePlayed())
		{
            return false;
        }

		//check if your have already won this level => no need to show tutorial
		if(CampaignManager.GetPointer().GetLevelWithId(m_LevelId).IsWon())
		{
            return false;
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

		// When it is set, m_FirstLevelHut replaces m_FirstLevelHutBase as the target.
		if(m_FirstLevelHut != null)
		{
			
			m_FirstLevelHutBase = m_FirstLevelHut;
		}


        // A non-empty text id picks the pointer with a message pinned at m_TextPos. The offset
        // lifts the pointer one unit above the hut.
        if (m_TutorialTextId.Length > 0)
        {
            StartPointingAtObject(m_FirstLevelHutBase.transform, new Vector3(0.0f, 1.0f, 0.0f), m_TutorialTextId, m_TextPos);
        }
        else
        {
            StartPointingAtObject(m_FirstLevelHutBase.transform, new Vector3(0.0f, 1.0f, 0.0f));
        }
	}
}
