/*
 * Holds the player's mana count, mirrors it to a text sprite and the save data, and tells
 * registered listeners about changes. Awake loads the count from save and sets the static
 * singleton. Writing ManaAmount updates the text, the save and the listeners in that order, while
 * OnShopPurcheaseMade reloads the count from save. The Switch methods move the counter onto one of
 * three marker spots.
 */
using System.Collections.Generic;
using UnityEngine;

public class MomManaCounter : MonoBehaviour
{

    public SpriteText m_TextSprite;
    private int m_NumMana;
    /// <summary>
    /// Listeners are only added, never removed; the same listener can be added twice and is then
    /// notified twice.
    /// </summary>
    private List<MomManaCounter_listner> m_Listners = new List<MomManaCounter_listner>(20);

   
    public int ManaAmount 
    {
        get { return m_NumMana; }
        set
        {
            m_NumMana = value;
            UpdateText();
            // Every assignment is written to save, so the saved value stays in step with the
            // counter.
            GameSaveManager.GetPointer().SetIntToSave(GameSaveManager.ESavedIntsTypes.ManaAmount, m_NumMana);
            NotifyListnersAboutChange();
        } 
    }

    public Transform m_AlternativePositionRight;
    public Transform m_AlternativePositionRightBottom;
    public Transform m_AlternativePositionLeftTop;

    public static MomManaCounter m_Singleton = null;

    private void Awake()
    {
        m_Singleton = this;
        // The count is read from save without calling the setter, so nothing is saved or notified
        // on load; the text is updated in Start.
        m_NumMana = GameSaveManager.GetPointer().GetIntToSave(GameSaveManager.ESavedIntsTypes.ManaAmount);
    }

    private void Start()
    {
        UpdateText();
    }

    public void AddListner(MomManaCounter_listner listner)
    {
        m_Listners.Add(listner);
    }
    private void UpdateText()
    {
        m_TextSprite.Text = m_NumMana.ToString();
    }

    private void NotifyListnersAboutChange()
    {
        for (int i = 0; i < m_Listners.Count; ++i)
        {
            m_Listners[i].OnManaAmountChanged();
        }
    }

    private void OnDestroy()
    {
        m_Singleton = null;
    }

    public void SwitchToRightAlternativePos()
    {
        // Reparents the counter to the marker's parent and copies the marker's local position, so
        // the counter lands where the marker sits.
        transform.parent = m_AlternativePositionRight.transform.parent;
        transform.localPosition = m_AlternativePositionRight.transform.localPosition;
    }

    public void SwitchToRightAlternativePosBottom()
    {
        transform.parent = m_AlternativePositionRightBottom.transform.parent;
        transform.localPosition = m_AlternativePositionRightBottom.transform.localPosition;
    }

    public void SwitchToAlternativePositionLeftTop()
    {
        transform.parent = m_AlternativePositionLeftTop.transform.parent;
        transform.localPosition = m_AlternativePositionLeftTop.transform.localPosition;
    }

    public void OnShopPurcheaseMade()
    {
        // The field is set directly because the value already comes from save, so there is nothing
        // to write back.
        m_NumMana = GameSaveManager.GetPointer().GetIntToSave(GameSaveManager.ESavedIntsTypes.ManaAmount);
        UpdateText();
        NotifyListnersAboutChange();
    }
}
