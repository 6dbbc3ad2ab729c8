using UnityEngine;

/// <summary>
/// Shows puzzle progress as "current/total", or the bare number when no total is set. It stays
/// hidden until EnableCounter sets the total and queues it with the mode presenter, and
/// IncreaseCurrPuzzleDispl then steps the count.
/// </summary>
public class BricksPuzzleCounter : MonoBehaviour 
{
	public static BricksPuzzleCounter m_Singleton = null;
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
	private int m_PuzzlesNum = 0;
	private int m_CurrPuzzle = 0;

	public void EnableCounter(int num_puzzles)
	{
		this.enabled = true;
		m_PuzzlesNum = num_puzzles;
		m_CurrPuzzle = 0;
		HUDButtonsManager.SetRendered(transform, true);

		// Priority 1 puts it after the timer, with a layout width of 2 units.
		BricksModePresenter.m_Singleton.AddItemToPresent(1, 2f, transform, Vector3.zero);

		UpdateVisualization();
	}
	public void IncreaseCurrPuzzleDispl()
	{
		m_CurrPuzzle += 1;
		UpdateVisualization();
	}
	private void UpdateVisualization()
	{
		int num_to_show = m_CurrPuzzle;
		// Progress shows at least 1 while a total exists: with 5 puzzles, counts of 0 and 1 both
		// read "1/5".
		if (num_to_show==0 && m_PuzzlesNum > 0)
		{
			num_to_show = 1;
		}
		if (m_PuzzlesNum > 0)
		{
			m_TextSprite.Text = num_to_show.ToString()+"/"+m_PuzzlesNum.ToString();
		}
		else
		{
			m_TextSprite.Text = num_to_show.ToString();
		}
	}
	public int GetCurrentPuzzle()
	{
		return m_CurrPuzzle;
	}
	public int GetPuzzlesNum()
	{
		return m_PuzzlesNum;
	}
}
