/*
 * Holds the player's crystal total, loaded from GameSaveManager in Awake and shown in a text
 * sprite. Writing CrystalsAmount updates the text, saves the new total and notifies every
 * registered listener. OnShopPurcheaseMade reloads the total from the save and notifies without
 * writing it back. The counter can also be moved under one of three alternative anchors' parents.
 */
using UnityEngine;
using System.Collections.Generic;

public class MomCrystalsCounter : MonoBehaviour
{
	public static MomCrystalsCounter m_Singleton = null;
	public SpriteText m_TextSprite = null;

	private int m_NumCrystals = 0;
	/// <summary>
	/// Listeners are only ever added here, and they are notified in the order they were added.
	/// </summary>
	private List<MomCrystalsCounter_listner> m_Listners = new List<MomCrystalsCounter_listner>(20);

	public Transform m_AlternativePositionRight = null;
	public Transform m_AlternativePositionRightBottom = null;
	public Transform m_AlternativePositionLeftTop = null;

	public int CrystalsAmount
	{
		get { return m_NumCrystals; }
		set 
		{
			m_NumCrystals = value;
			UpdateText();

			// Saved before listeners run, so a listener that reads the save sees the new total.
			GameSaveManager.GetPointer().SetIntToSave(GameSaveManager.ESavedIntsTypes.CrystalsAmount, m_NumCrystals);
			NotifyListnersAboutChange();
		}
	}
	//===========================================================
	private void Awake()
	{
		m_Singleton = this;

		// Loaded in Awake, before the text is first set in Start.
		m_NumCrystals = (int)GameSaveManager.GetPointer().GetIntToSave(GameSaveManager.ESavedIntsTypes.CrystalsAmount);
	}
	//===========================================================
	private void Start () 
	{
		UpdateText();
	}
	//===========================================================
	private void UpdateText()
	{
		m_TextSprite.Text = m_NumCrystals.ToString();
	}
	//===========================================================
	public void AddListner(MomCrystalsCounter_listner listner)
	{
		m_Listners.Add (listner);
	}
	//===========================================================
	private void NotifyListnersAboutChange()
	{
		for(int i=0; i<m_Listners.Count; ++i)
		{
			m_Listners[i].OnCrystalsAmountChanged();
		}
	}
	//===========================================================
	private void OnDestroy()
	{
		m_Singleton = null;
	}
	//===========================================================
	public void SwitchToRightAlternativePos()
	{
		// Takes the anchor's parent and local position, so the counter ends up where the anchor
		// sits without becoming its child.
		transform.parent = m_AlternativePositionRight.transform.parent;
		transform.localPosition = m_AlternativePositionRight.transform.localPosition;
	}
	//===========================================================
	public void SwitchToRightAlternativePosBottom()
	{
		transform.parent = m_AlternativePositionRightBottom.transform.parent;
		transform.localPosition = m_AlternativePositionRightBottom.transform.localPosition;
	}
	//===========================================================
	public void SwitchToAlternativePositionLeftTop()
	{
		transform.parent = m_AlternativePositionLeftTop.transform.parent;
		transform.localPosition = m_AlternativePositionLeftTop.transform.localPosition;
	}
	//===========================================================
	public void OnShopPurcheaseMade()
	{
		// Rereads the saved total instead of going through CrystalsAmount, so the value is not
		// written back to the save.
		m_NumCrystals = (int)GameSaveManager.GetPointer().GetIntToSave(GameSaveManager.ESavedIntsTypes.CrystalsAmount);
		UpdateText();
		NotifyListnersAboutChange();
	}
}
