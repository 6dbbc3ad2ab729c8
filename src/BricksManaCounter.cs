/*
 * Shows a running mana total on the HUD, hidden until EnableCounter resets it to zero and queues
 * it with the mode presenter. AddMana adds to the total and redraws the text.
 */
using UnityEngine;

public class BricksManaCounter : MonoBehaviour 
{
	public static BricksManaCounter m_Singleton = null;
	private void Awake()
	{
		m_Singleton = this;
	}
	private void Start()
	{
		if (m_TextSprite==null)
		{
			Debug.LogError("Something missing");
		}

		Hide();
	}
	private void OnDestroy()
	{
		m_Singleton = null;
	}
	private void Hide()
	{
		this.enabled = false;
		HUDButtonsManager.SetRendered(transform, false);
	}

	public SpriteText m_TextSprite;
	private int m_CurrMana = 0;

	public void EnableCounter()
	{
		this.enabled = true;
		m_CurrMana = 0;
		HUDButtonsManager.SetRendered(transform, true);

		// Priority 1 places it after the timer's priority 0, with a layout width of 1 unit.
		BricksModePresenter.m_Singleton.AddItemToPresent(1, 1f, transform, Vector3.zero);
		
		UpdateVisualization();
	}
	public void AddMana(int mana)
	{
		m_CurrMana += mana;
		UpdateVisualization();
	}
	private void UpdateVisualization()
	{
		m_TextSprite.Text = m_CurrMana.ToString();
	}
	public int GetManaAmount()
	{
		return m_CurrMana;
	}
}
