/*
 * Shows the info window for a mana-priced level chosen from a hut, and launches that level.
 * SetLevel stores the hut and level, colors the mana cost by whether current mana covers it,
 * switches the HUD to the level info panel alone and refreshes the rune icon. OnPlayClicked either
 * launches the level and spends the mana, or hides all panels and asks for confirmation through
 * ConfirmationPopupPrice. OnPopUpFinished then launches the level or reopens the window.
 * OnExitClicked unselects the hut and restores the HUD's start panels.
 */
using UnityEngine;

public class MomLevelInfoWindowLogic : MonoBehaviour,ConfirmationPopUpListner
{

    public static MomLevelInfoWindowLogic m_Singleton = null;

    /// <summary>
    /// Hut, level id and level are set together by SetLevel and used by play, exit and popup
    /// handling, so SetLevel must run first.
    /// </summary>
    private MoMHut m_SelectedHut;
    private int m_DisplayedLevelId = -1;

    public AudioClip m_SettingsPanelShowSound;
    public AudioClip m_SettingsPanelHideSound;
    public AudioClip m_CannotAffordSound;

    public SpriteText m_ManaCostText;
    private CampaignLvl m_SelectedLevel;
    public PingPongResizer m_ManaCostResizer;
    public Transform m_RuneIconPlace;
    /// <summary>
    /// Rune icon created for the current level; it is replaced on each SetLevel.
    /// </summary>
    private RuneIcon m_CreatedRuneIcon;

    public Color m_ManaCostOKColor=Color.green;
    public Color m_ManaCostNOTOKColor=Color.red;
    public PackedSprite m_EmblemSymbol;

    private void Awake()
    {
        m_Singleton = this;
    }

    private void Start()
    {
        if(m_ManaCostText==null)
        {
            UnityEngine.Debug.LogError("Something missing");
        }        
    }
    

    private void OnDestroy()
    {
        m_Singleton = null;
    }

    public void SetLevel(int level_id, MoMHut hut)
    {
        m_SelectedHut = hut;
        m_DisplayedLevelId = level_id;
        m_SelectedLevel = CampaignManager.GetPointer().GetLevelWithId(level_id);
       if(m_SettingsPanelShowSound)
       {
           GameSoundManager.GetPointer().PlaySound2DOnce(m_SettingsPanelShowSound,1,false,false);
       }

      
       int mana_cost = m_SelectedLevel.m_LevelManaCost;
       m_ManaCostText.Text = mana_cost.ToString();
       m_ManaCostResizer.Disable();
       // A cost equal to current mana counts as affordable: a cost of 5 with 5 mana shows the OK
       // color.
       if(mana_cost<=MomManaCounter.m_Singleton.ManaAmount)
       {
           m_ManaCostText.Color = m_ManaCostOKColor;
       }
       else
       {
           m_ManaCostText.Color = m_ManaCostNOTOKColor;
       }
       // The mask holds only this flag, so every other HUD panel is hidden while the window is
       // open.
       MomHUDLogic.m_Singleton.SetActivePanels((int)MomHUDLogic.PanelFlags.LevelInfoWindow);

        SetTopIcon();
    }

    private void SetTopIcon()
    {
        // The icon of the previous level is destroyed first so that icons don't pile up under the
        // window.
        if(m_CreatedRuneIcon!=null)
        {
            Destroy(m_CreatedRuneIcon.gameObject);
            m_CreatedRuneIcon = null;
        }
        m_EmblemSymbol.renderer.enabled = m_SelectedHut.IsEmblemLevel();
        int rune_icon_idx = m_SelectedLevel.m_RuneToWinIdx;
        // Index 0 means the level has no rune icon; the old icon is already gone at this point.
        if(rune_icon_idx==0)
        {
            return;
        }

        m_CreatedRuneIcon = RunesManager.GetPointer().CreateRuneIcon(rune_icon_idx,
                                                    m_RuneIconPlace.transform.position,
                                                     m_RuneIconPlace.transform.rotation);
        // The icon is parented to the window so it follows it, and it takes the scale of the place
        // marker.
        m_CreatedRuneIcon.transform.parent = transform;
        m_CreatedRuneIcon.transform.localScale = m_RuneIconPlace.localScale;

    }

    public void OnPlayClicked()
    {
        // When the cost is above current mana, all HUD panels are hidden and the price popup is
        // shown; its answer comes back through OnPopUpFinished.
        if(m_SelectedLevel.m_LevelManaCost>MomManaCounter.m_Singleton.ManaAmount) //cannot afford
        {
            MomHUDLogic.m_Singleton.SetActivePanels(0);
            ConfirmationPopupPrice.m_Singleton.Display(m_SelectedLevel.m_LevelManaCost, true, this, false);
            return;
        }
        StartLaunchingLevel(m_DisplayedLevelId);
    }
	
	public void OnExitClicked()
	{
        m_SelectedHut.OnUnselected(); 
        MomHUDLogic.m_Singleton.SetActivePanelsToStartPanels();
        if (m_SettingsPanelHideSound)
        {
            GameSoundManager.GetPointer().PlaySound2DOnce(m_SettingsPanelHideSound,1,false,false);
        }
	}

    private void StartLaunchingLevel(int lvl_id)
    {
        // Mana is spent through the ManaAmount property, which also saves the new value and
        // updates the counter text and listeners.
        MomManaCounter.m_Singleton.ManaAmount -= m_SelectedLevel.m_LevelManaCost;
        CampaignManager.GetPointer().StartLevel(lvl_id);
        // Only positive values name a sequence to mark.
        if(m_SelectedHut.m_AnimToMarkAsUnplayed>0)
        {
            RoomsAnimManager.m_Singleton.MarkSequenceAsUnplayed(m_SelectedHut.m_AnimToMarkAsUnplayed);
        }
        GameMusicManager.GetPointer().ReleaseMusicClip(); //release prev audio clip
    }

    public void OnPopUpFinished(ConfirmationPopUp.EConfirmationPopUpResult result)
    {
        
        // Yes starts the level and pays the cost as usual. Any other answer reopens this window
        // for the same level and hut, which also restores its panel.
        if (result == ConfirmationPopUp.EConfirmationPopUpResult.MM_1ResourceConfirm_Yes)
        {
            StartLaunchingLevel(m_DisplayedLevelId);
        }
        else
        {
            SetLevel(m_DisplayedLevelId,m_SelectedHut);
        }

    }
}
