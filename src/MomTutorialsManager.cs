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
        Component[] tutorials = GetComponentsInChildren(typeof(MomTutorialBase));
		for(int i = 0 ; i < tutorials.Length ; i++)
		{
			MomTutorialBase t = (MomTutorialBase)tutorials[i];
			if(t.ShouldBeStarted())
			{
				t.StartTutorial();
			}
			else
			{
				t.DeactivateTutorial();
				continue;
			}
		}
	}



	public void DisableAllClickableObjects()
	{
		Component[] clickable_objects = m_ClickableObjectsToDisablePrefab.GetComponentsInChildren(typeof(IClickableObject));
		for(int i = 0 ; i < clickable_objects.Length ; i++)		
		{
			IClickableObject obj = (IClickableObject)clickable_objects[i];
			obj.SetClickable(false);
		}


	}
	public void EnableAllClickableObjects()
	{
		Component[] clickable_objects = m_ClickableObjectsToDisablePrefab.GetComponentsInChildren(typeof(IClickableObject));
		for(int i = 0 ; i < clickable_objects.Length ; i++)		
		{
			IClickableObject obj = (IClickableObject)clickable_objects[i];
			obj.SetClickable(true);
		}
	}



	void Update()
	{
	}
}
