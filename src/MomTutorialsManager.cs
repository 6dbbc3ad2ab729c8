/*
 * Holds the tutorial resources for the scene and starts the tutorials. Awake publishes the
 * singleton, and Start scans every MomTutorialBase among its children and either starts or removes
 * each one. The clickable toggles act on the hierarchy under m_ClickableObjectsToDisablePrefab.
 */
using UnityEngine;

public class MomTutorialsManager : MonoBehaviour {


	public Transform m_ClickableObjectsToDisablePrefab;
    public TapPointer m_TapPointerPrefab;





    public static MomTutorialsManager m_Singleton = null;
    void Awake()
    {
        m_Singleton = this;
    }

    void OnDestroy()
    {
        m_Singleton = null;
    }


	void Start()
	{
        // This runs in Start, after Awake has set the singleton, so tutorials that use it from
        // StartTutorial find it in place.
        Component[] tutorials = GetComponentsInChildren(typeof(MomTutorialBase));
		for(int i = 0 ; i < tutorials.Length ; i++)
		{
			MomTutorialBase tutorial = (MomTutorialBase)tutorials[i];
			if(tutorial.ShouldBeStarted())
			{
				tutorial.StartTutorial();
			}
			else
			{
				tutorial.DeactivateTutorial();
				continue;
			}
		}
	}



	public void DisableAllClickableObjects()
	{
		Component[] clickable_objects = m_ClickableObjectsToDisablePrefab.GetComponentsInChildren(typeof(IClickableObject));
		for(int i = 0 ; i < clickable_objects.Length ; i++)		
		{
			IClickableObject clickable = (IClickableObject)clickable_objects[i];
			clickable.SetClickable(false);
		}


	}
	public void EnableAllClickableObjects()
	{
		Component[] clickable_objects = m_ClickableObjectsToDisablePrefab.GetComponentsInChildren(typeof(IClickableObject));
		for(int i = 0 ; i < clickable_objects.Length ; i++)		
		{
			IClickableObject clickable = (IClickableObject)clickable_objects[i];
			clickable.SetClickable(true);
		}
	}



	void Update()
	{
	}
}
