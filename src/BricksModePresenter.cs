/*
 * Runs the intro in which a level's HUD counters gather in a row at this object's position, shrink
 * from double size and fly back to their own places. Counters queue themselves through
 * AddItemToPresent, and PresentItems then lays out the row, parks the items out of sight and
 * starts a 1 s wait. A tutorial may hold that start back until it calls
 * ContinueSuspendedPresentation. Update plays the 1.5 s effect, then notifies the game mode,
 * tutorial, solution shower and time panel.
 */
using UnityEngine;
using System.Collections.Generic;

public class BricksModePresenter : MonoBehaviour 
{
	public static BricksModePresenter m_Singleton = null;
	private void Awake()
	{
		m_Singleton = this;
	}
	private void Start()
	{


		// The curve value is the share of the way from the row back to the item's own place: zero
		// until 1.05 s, full at 1.5 s.
		m_ItemsPosition.AddPoint(0f, 0f);
		m_ItemsPosition.AddPoint(0f, 1.05f);
		m_ItemsPosition.AddPoint(1f, EFFECT_LENGTH);

		// Items appear at twice their saved scale and shrink to normal by 0.5 s.
		m_ItemsSize.AddPoint(2f, 0f);
		m_ItemsSize.AddPoint(1f, 0.5f);

		this.enabled = false;
	}
	private void OnDestroy()
	{
		m_Singleton = null;
	}

	const float EFFECT_LENGTH = 1.5f;
	const float PRESENTATION_DELAY = 1.0f;

	class ItemToPresent
	{
		public int priority = 0;
		public float width = 0f;
		public Transform item;
		public Vector3 initial_place = Vector3.zero;
		public Vector3 presentation_place = Vector3.zero;
		public Vector3 move_dir = Vector3.zero;
		public float move_dist;
		public Vector3 initial_size = Vector3.one;
		public Vector3 center_pivot_offset = Vector3.zero;
	};

	float m_TimeSincePresentationStart = 0f;

	List<ItemToPresent> m_ItemsToPresent = new List<ItemToPresent>(3);

	ScalarInterpolator m_ItemsPosition = new ScalarInterpolator();
	ScalarInterpolator m_ItemsSize = new ScalarInterpolator();

	/// <summary>
	/// Keeps the list sorted by ascending priority. A new item goes before the first item with a
	/// larger priority, so equal priorities stay in arrival order.
	/// </summary>
	public void AddItemToPresent(int priority, float width, Transform item, Vector3 center_pivot_offset)
	{
		ItemToPresent to_add = new ItemToPresent();
		to_add.priority = priority;
		to_add.width = width;
		to_add.item = item;
		// Captures where the item sits and its scale now, because the effect returns it there and
		// scales relative to it.
		to_add.initial_place = item.transform.position;
		to_add.initial_size = item.transform.localScale;
		to_add.center_pivot_offset = center_pivot_offset;

		bool added = false;
		for (int i = 0; i < m_ItemsToPresent.Count; i++)
		{
			if (m_ItemsToPresent[i].priority > priority)
			{
				m_ItemsToPresent.Insert(i , to_add);
				added = true;
				break;
			}
		}
		if (!added)
		{
			m_ItemsToPresent.Insert(m_ItemsToPresent.Count , to_add);
		}

	}

	/// <summary>
	/// With nothing queued, the clock is pushed past the effect length so the next Update finishes
	/// at once.
	/// </summary>
	public void ContinueSuspendedPresentation()
	{
		this.enabled = true;
		if (m_ItemsToPresent.Count == 0)
		{
			m_TimeSincePresentationStart =  PRESENTATION_DELAY + EFFECT_LENGTH;
		}
	}

	public void PresentItems()
	{
		const float MARGIN_LENGTH = 0.3f;
		float overall_width = 0;
		for (int i = 0; i < m_ItemsToPresent.Count; i++)
		{
			overall_width += m_ItemsToPresent[i].width;
		}
		// Example: two items of width 2 give 4 + 0.3 = 4.3. Centers then fall at -1.15 and +1.15
		// around this object.
		overall_width += MARGIN_LENGTH*(m_ItemsToPresent.Count-1);

		float accumulated_width = -overall_width*0.5f;
		for (int i = 0; i < m_ItemsToPresent.Count; i++)
		{
			Vector3 new_place = transform.position;
			new_place.x += accumulated_width + m_ItemsToPresent[i].width*0.5f;
			m_ItemsToPresent[i].presentation_place = new_place + m_ItemsToPresent[i].center_pivot_offset;

			m_ItemsToPresent[i].move_dir = m_ItemsToPresent[i].initial_place - m_ItemsToPresent[i].presentation_place;
			m_ItemsToPresent[i].move_dist = m_ItemsToPresent[i].move_dir.magnitude;
			m_ItemsToPresent[i].move_dir.Normalize();

			// Parks the item far above until the delay ends and StartPresentation brings it back.
			m_ItemsToPresent[i].item.transform.position = new Vector3(0f, 100f, 0f);

			accumulated_width += m_ItemsToPresent[i].width + MARGIN_LENGTH;
		}

		// Update counts this up to zero before the effect starts, which gives a 1 s wait.
		m_TimeSincePresentationStart = -1f;//to wait for time of the previous item dissapearence

		//for tutorial
		if (BricksGameModeManager.m_Singleton.Tutorial!=null)
		{
			// A true return leaves the component disabled until the tutorial resumes the
			// presentation.
			if (BricksGameModeManager.m_Singleton.Tutorial.OnPrePresentingLevel())
			{
				return;
			}
		}
		ContinueSuspendedPresentation();
	}

	/// <summary>
	/// Snaps every item onto its row slot once the delay ends.
	/// </summary>
	void StartPresentation()
	{
		//Undoing disapearence(((
		for (int i = 0; i < m_ItemsToPresent.Count; i++)
		{
			m_ItemsToPresent[i].item.transform.position = m_ItemsToPresent[i].presentation_place;
		}
	}

	void Update()
	{
		// The finished flag is set only here, and only here are the listeners told.
		if (m_TimeSincePresentationStart > EFFECT_LENGTH  || m_ItemsToPresent.Count == 0)
		{
			this.enabled = false;
			m_PresentationFinished = true;
			BricksGameModeManager.m_Singleton.GameMode.OnPresentingLevelItemsFinished();
			if (BricksGameModeManager.m_Singleton.Tutorial)
			{
				BricksGameModeManager.m_Singleton.Tutorial.OnPresentingLevelItemsFinished();
			}
			if (TDLevelManager.m_Singleton.SolutionShower)
			{
				TDLevelManager.m_Singleton.SolutionShower.OnPresentingLevelItemsFinished();
			}
			HUDTimeSolutionPanel.m_Singleton.OnPresentingLevelItemsFinished();
			return;
		}
		else if (m_TimeSincePresentationStart < 0f)
		{
			m_TimeSincePresentationStart +=Time.deltaTime;
			// On the frame the clock crosses zero, items are placed and animated in that same
			// frame.
			if (m_TimeSincePresentationStart > 0f)
			{
				StartPresentation();
			}
			else
			{
				return;
			}
		}
		else
		{
			m_TimeSincePresentationStart += Time.deltaTime;
		}

		float pos_point = m_ItemsPosition.GetPoint(m_TimeSincePresentationStart);
		float size_point = m_ItemsSize.GetPoint(m_TimeSincePresentationStart);

		for (int i = 0; i < m_ItemsToPresent.Count; i++)
		{
			// move_dir points from the row slot to the original place, so a curve value of 1 puts
			// the item back where it started.
			m_ItemsToPresent[i].item.transform.position = m_ItemsToPresent[i].presentation_place + pos_point*m_ItemsToPresent[i].move_dir*m_ItemsToPresent[i].move_dist;
			m_ItemsToPresent[i].item.transform.localScale = m_ItemsToPresent[i].initial_size*size_point;
		}

	}


	bool m_PresentationFinished;
	public bool IsPresentationFinished()
	{
		return m_PresentationFinished;
	}
}
