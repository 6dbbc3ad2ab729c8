/*
 * Coordinates all special slot visuals as a group: hides them at Start, shows them on Show,
 * forwards brick placement by slot index, and starts the per-slot new and finished animations only
 * after the group has been shown. Its own NewPuzzleAnim state just waits one second after the
 * slots begin animating and then plays the new-puzzle sound once.
 */
using UnityEngine;

public class BoardSpecialSlotsVis : MonoBehaviour
{
	private const float m_NewPuzzleSoundTime = 1f;
	public BoardSpecialSlotVis[] m_SpecialSlots;
	private BoardSpecialSlotsVis.EState m_State = BoardSpecialSlotsVis.EState.Idle;
	private bool m_IsVisible;
	private bool m_Started;
	private float m_TimeSinceAnimStart;
	public AudioClip m_NewPuzzleAnimSound;
	private void Start()
	{
		if (this.m_Started)
		{
			return;
		}
		// Show or SkipNewPuzzleAnimAndShow may run Start before Unity does, so the guard keeps the
		// slots from being hidden again afterwards.
		this.m_Started = true;
		for (int i = 0; i < this.m_SpecialSlots.Length; i++)
		{
			this.m_SpecialSlots[i].SetRendered(false);
		}
		EZScreenPlacement placement = (EZScreenPlacement)base.GetComponent(typeof(EZScreenPlacement));
		placement.Start();
	}
	public void SkipNewPuzzleAnimAndShow()
	{
		if (!this.m_Started)
		{
			this.Start();
		}
		for (int i = 0; i < this.m_SpecialSlots.Length; i++)
		{
			this.m_SpecialSlots[i].SkipNewPuzzleAnimAndShow();
		}
	}
	public void Show()
	{
		if (!this.m_Started)
		{
			this.Start();
		}
		this.m_IsVisible = true;
		for (int i = 0; i < this.m_SpecialSlots.Length; i++)
		{
			this.m_SpecialSlots[i].SetRendered(true);
		}
	}
	private void Update()
	{
		if (this.m_State == BoardSpecialSlotsVis.EState.NewPuzzleAnim)
		{
			this.UpdateNewPuzzleAnim();
		}
	}
	private void UpdateNewPuzzleAnim()
	{
		this.m_TimeSinceAnimStart += Time.deltaTime;
		// The sound plays in the first frame past 1 s and the state returns to Idle in the same
		// step, so it plays once per StartNewPuzzleAnim.
		if (this.m_TimeSinceAnimStart > m_NewPuzzleSoundTime)
		{
			this.m_State = BoardSpecialSlotsVis.EState.Idle;
			GameSoundManager.GetPointer().PlaySound2DOnce(this.m_NewPuzzleAnimSound, 3, true, false);
		}
	}
	public void OnBrickAddedToSlotUndo(int slot_idx, BricksBrick brick)
	{
		this.m_SpecialSlots[slot_idx].SetBrickFromUndo(brick);
	}
	public void OnBrickAddedToSlot(int slot_idx, BricksBrick brick)
	{
		this.m_SpecialSlots[slot_idx].SetBrick(brick);
	}
	public Vector3 GetSlotVisPos(int slot_idx)
	{
		return this.m_SpecialSlots[slot_idx].transform.position;
	}
	public void StartNewPuzzleAnim()
	{
		// Animations are ignored until Show has run; IsAnimating likewise reports false, so
		// callers do not wait on hidden slots.
		if (!this.m_IsVisible)
		{
			return;
		}
		for (int i = 0; i < this.m_SpecialSlots.Length; i++)
		{
			this.m_SpecialSlots[i].StartNewPuzzleAnim();
		}
		this.m_TimeSinceAnimStart = 0f;
		this.m_State = BoardSpecialSlotsVis.EState.NewPuzzleAnim;
	}
	public bool IsAnimating()
	{
		if (!this.m_IsVisible)
		{
			return false;
		}
		bool animating = false;
		for (int i = 0; i < this.m_SpecialSlots.Length; i++)
		{
			// Ends up true if any single slot is still animating.
			animating |= this.m_SpecialSlots[i].IsAnimating();
		}
		return animating;
	}
	public void StartFinishedPuzzleAnim()
	{
		if (!this.m_IsVisible)
		{
			return;
		}
		for (int i = 0; i < this.m_SpecialSlots.Length; i++)
		{
			this.m_SpecialSlots[i].StartFinishedPuzzleAnim();
		}
	}
	private enum EState
	{
		NewPuzzleAnim,
		Idle,
		FinishedPuzzleAnim
	}
}
