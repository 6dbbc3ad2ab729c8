/*
 * Drives the HUD of this scene: it owns a set of panels chosen by a bitmask, runs a one-time fade
 * of the curtain, and routes button clicks to scene loads, the shop window or a quit confirmation.
 * Window scripts switch panels through the static m_Singleton by calling SetActivePanels with a
 * mask of PanelFlags, and go back to the starting set with SetActivePanelsToStartPanels. Awake
 * takes over the singleton, restarts room music and creates the shop window. Start records the
 * initial mask. The first Update starts the curtain fade, and OnFadeFinished hides the curtain
 * when the fade ends. OnPopUpFinished receives the answer to the quit confirmation.
 */
using System.Linq;
public class MomHUDLogic : HUDLogicBase,AlphaFadeSprite_listner,ConfirmationPopUpListner
{
    /// <summary>
    /// Each flag is a distinct bit, so a set of panels is the sum or OR of its flags; bit 0x1 is
    /// not used.
    /// </summary>
    public enum PanelFlags
    {
        MapExitButtons=0x2,
        QuitQuestionWindow=0x4,
        LBAchPanel=0x8,
        LevelInfoWindow=0x10,
        CrystalInfoWindow=0x20,
        MinigameInfoWindow=0x40, //hut gives minigame
        BuyMinigameOrBookWindow=0x80,
        ChallengeInfoWindow=0x100,
    }
    public UIInteractivePanel m_MapExitPanel;
    public UIInteractivePanel m_QuitQuestionPanel;
    public UIInteractivePanel m_LBAchPanel;
    public UIInteractivePanel m_LevelInfoWindow;
    public UIInteractivePanel m_CrystalInfoWindow;
    public UIInteractivePanel m_MinigameInfoWindow;
    public UIInteractivePanel m_BuyMinigameOrBookWindow;
    public UIInteractivePanel m_ChallengeInfoWindow;
    public UIButton[] m_LibraryButtons;

    /// <summary>
    /// Mask applied in Start and restored by SetActivePanelsToStartPanels.
    /// </summary>
    private int m_StartPanelsMask;

    /// <summary>
    /// Set in Awake and cleared in OnDestroy; the window scripts reach the HUD through it.
    /// </summary>
    public static MomHUDLogic m_Singleton = null;

    public ShopWindow m_ShopPrefab;
    public AlphaFadeSprite m_FadeCurtain;

    /// <summary>
    /// Ensures the curtain fade is started only on the first Update.
    /// </summary>
    private bool m_CurtainStarted;



    protected override void Awake()
    {
        base.Awake();
        m_Singleton = this;
        GameMusicManager.GetPointer().ReleaseMusicClip(); //release prev audio clip
        GameMusicManager.GetPointer().StartRoomMusic();
        InformationExchanger.GetPointer().m_GameBeenInMenu = true;
        // The shop prefab is instantiated here; OnShopButtonClicked later opens it through
        // ShopWindow.m_Singleton.
        Instantiate(m_ShopPrefab);
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        m_Singleton = null;
    }

    protected override void Start()
    {
        base.Start();
        // The starting set is MapExitButtons plus LBAchPanel: 0x2 + 0x8 = 0xA, and adding distinct
        // bits gives the same result as OR-ing them.
        m_ActiveBottomPanelsMask = (int)PanelFlags.MapExitButtons+(int)PanelFlags.LBAchPanel;
        m_StartPanelsMask = m_ActiveBottomPanelsMask;
        // Only logs an error; execution continues with the missing references.
        if(m_MapExitPanel==null || m_QuitQuestionPanel==null || m_LBAchPanel==null || m_LevelInfoWindow==null)
        {
            UnityEngine.Debug.LogError("Somtehing missing from HUD");
        }

        SetProperLibraryButtons();

    }

    public override void Update()
    {
        // The flag is set even when no curtain is assigned, so this check runs only once.
        if(!m_CurtainStarted)
        {
            m_CurtainStarted = true;
            if(m_FadeCurtain!=null)
            {
                // The HUD registers as the listener so that OnFadeFinished can hide the curtain;
                // this happens only when a curtain exists.
                m_FadeCurtain.SetListner(this);
                m_FadeCurtain.FadeOutAlpha(false);
            }
         
        }
        base.Update();
    }

    private void SetProperLibraryButtons()
    {
        // Library buttons are hidden only while level 2001 is not won and the active room index is
        // below 2. For example, room 1 with 2001 unwon hides them, while room 2 leaves them as
        // they are. The method never shows them.
        if(!CampaignManager.GetPointer().GetLevelWithId(2001).IsWon()
            && CampaignManager.GetPointer().GetActiveRoomIdx() <2)
                for(int i=0;i<m_LibraryButtons.Length;++i)
                    HUDButtonsManager.SetRendered(m_LibraryButtons[i].transform,false);
    }

    public override void SetActivePanels(int new_panels_mask)
    {	
		// Every hide call runs before any show call, and each call gets the new mask, the panel's
		// flag and the panel.
		HideBottomPanelIfNeeded(new_panels_mask,(int)PanelFlags.MapExitButtons,m_MapExitPanel);
		HideBottomPanelIfNeeded(new_panels_mask,(int)PanelFlags.QuitQuestionWindow,m_QuitQuestionPanel);
        HideBottomPanelIfNeeded(new_panels_mask, (int)PanelFlags.LBAchPanel, m_LBAchPanel);
        HideBottomPanelIfNeeded(new_panels_mask,(int)PanelFlags.LevelInfoWindow,m_LevelInfoWindow);
        HideBottomPanelIfNeeded(new_panels_mask, (int)PanelFlags.CrystalInfoWindow, m_CrystalInfoWindow);
        HideBottomPanelIfNeeded(new_panels_mask, (int)PanelFlags.MinigameInfoWindow, m_MinigameInfoWindow);
        HideBottomPanelIfNeeded(new_panels_mask, (int)PanelFlags.BuyMinigameOrBookWindow, m_BuyMinigameOrBookWindow);
        HideBottomPanelIfNeeded(new_panels_mask, (int)PanelFlags.ChallengeInfoWindow, m_ChallengeInfoWindow);

        // The show pass uses its own order, with LBAchPanel handled first.
        ShowBottomPanelIfNeeded(new_panels_mask, (int)PanelFlags.LBAchPanel, m_LBAchPanel);
        ShowBottomPanelIfNeeded(new_panels_mask,(int)PanelFlags.MapExitButtons,m_MapExitPanel);
		ShowBottomPanelIfNeeded(new_panels_mask,(int)PanelFlags.QuitQuestionWindow,m_QuitQuestionPanel);
        ShowBottomPanelIfNeeded(new_panels_mask, (int)PanelFlags.LevelInfoWindow, m_LevelInfoWindow);
        ShowBottomPanelIfNeeded(new_panels_mask, (int)PanelFlags.CrystalInfoWindow, m_CrystalInfoWindow);
        ShowBottomPanelIfNeeded(new_panels_mask, (int)PanelFlags.MinigameInfoWindow, m_MinigameInfoWindow);
        ShowBottomPanelIfNeeded(new_panels_mask, (int)PanelFlags.BuyMinigameOrBookWindow, m_BuyMinigameOrBookWindow);
        ShowBottomPanelIfNeeded(new_panels_mask, (int)PanelFlags.ChallengeInfoWindow, m_ChallengeInfoWindow);
			
		// Stored only after both passes, so during them m_ActiveBottomPanelsMask still holds the
		// previous mask.
		m_ActiveBottomPanelsMask = new_panels_mask;
    }

    public override void SetActivePanelsToStartPanels()
    {
        SetActivePanels(m_StartPanelsMask);
    }

    public void OnVilligeButtonClicked()
    {
        // The flag is set before the load starts.
        InformationExchanger.GetPointer().m_ShopNextSceneMom = true;
        InformationExchanger.GetPointer().LoadNextSceneWithLoading("Shop");
    }

    public void OnExitButtonClicked()
    {
        // From the library, unless the active room index is 12, exit goes straight back to the
        // active room's level with its name shown. Anywhere else, or in room 12, the player is
        // asked to confirm quitting.
        if(RoomManager.m_Singleton.m_IsLibrary
            && CampaignManager.GetPointer().GetActiveRoomIdx()!=12)
        {
            InformationExchanger.GetPointer().m_ShowRoomNameOnNextOccasion = true;
            CampaignManager.GetPointer().GoToActiveRoomLevel(false);
        }
        else
        {
            // The answer arrives in OnPopUpFinished.
            ConfirmationPopUp.m_Singleton.Display("quit_mm_id", this);
        }
    }

    public void OnLibraryClicked()
    {
        InformationExchanger.GetPointer().m_ShowRoomNameOnNextOccasion = true;
        InformationExchanger.GetPointer().LoadNextSceneWithLoading("Library");
    }

    public void OnShopButtonClicked()
    {
        ShopWindow.m_Singleton.ShowWindowWithTab(ShopWindow.ETabs.ManaTab,null);
    }

    public void OnPopUpFinished(ConfirmationPopUp.EConfirmationPopUpResult result)
    {
        
        // Any other result leaves the player in this scene.
        if (result == ConfirmationPopUp.EConfirmationPopUpResult.MM_IdQuit_Yes)
        {
           GameMusicManager.GetPointer().ReleaseMusicClip(); //release prev audio clip
           InformationExchanger.GetPointer().LoadNextSceneWithLoading("MainMenu");
        }
    }

    public void OnFadeFinished(bool fade_in)
    {
        // Called back from m_FadeCurtain after the fade-out started in Update; the fade direction
        // is ignored.
        HUDButtonsManager.SetRendered(m_FadeCurtain.transform, false);
    }
}
