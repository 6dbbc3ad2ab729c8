/*
 * Animates one special board slot and the brick placed in it: a new puzzle grows the slot sprite
 * and brick from zero with an overshoot while spinning them, and a finished puzzle fades the
 * sprite out. Start captures the sprite's scale and builds the curves, and SetBrick or
 * SetBrickFromUndo capture the brick's scale. The Start* methods set a state that Update advances
 * each frame until it returns to Idle. SkipNewPuzzleAnimAndShow restores both scales at once and
 * makes later SetBrick calls keep the brick visible.
 */
using UnityEngine;

public class BoardSpecialSlotVis : MonoBehaviour 
{
	private const float c_NewPuzzleAnimDelay = 1f;
	private const float c_NewPuzzleAnimDuration = 0.5f;
	private const float c_FinishedPuzzleAnimDuration = 0.4f;
	public PackedSprite m_Sprite;
	private BricksBrick m_Brick;
	/// <summary>
	/// Starts as Idle explicitly because the enum's default value, NewPuzzleAnim, would otherwise
	/// run the grow animation on the first frame.
	/// </summary>
	private BoardSpecialSlotVis.EState m_State = BoardSpecialSlotVis.EState.Idle;
	private float m_TimeSinceAnimStart;
	private ScalarInterpolator m_NewPuzzleAnimSize = new ScalarInterpolator();
	private ScalarInterpolator m_NewPuzzleAnimRotation = new ScalarInterpolator();
	private ScalarInterpolator m_FinishedPuzzleAnimSize = new ScalarInterpolator();
	private ScalarInterpolator m_FinishedAnimRotation = new ScalarInterpolator();
	private Vector3 m_BrickOrgSize = Vector3.one;
	private Vector3 m_SpriteOrgSize = Vector3.one;
	/// <summary>
	/// Rotation already applied to the transforms, so each frame only adds the difference between
	/// the curve value and this.
	/// </summary>
	private float m_AppliedRotation;
	private bool m_Started;
	private bool m_NewPuzzleAnimSkipped;
	private void Start()
	{
		// The guard lets SkipNewPuzzleAnimAndShow run Start early; a later call from Unity would
		// otherwise zero the sprite scale again after it was shown.
		if (this.m_Started)
		{
			return;
		}
		this.m_Started = true;
		this.m_SpriteOrgSize = this.m_Sprite.transform.localScale;
		this.m_Sprite.transform.localScale = Vector3.zero;
		// Points read as (value, time): size stays 0 for one second, rises to 1.4 at 1.35 s, dips
		// to 1, returns to 1.4 and settles at 1 at 1.5 s; rotation turns from 0 to -720 degrees
		// between 1 s and 1.5 s.
		this.m_NewPuzzleAnimSize.AddPoint(0f, 0f);
		this.m_NewPuzzleAnimSize.AddPoint(0f, 1f);
		this.m_NewPuzzleAnimSize.AddPoint(1.4f, 1.35f);
		this.m_NewPuzzleAnimSize.AddPoint(1f, 1.4f);
		this.m_NewPuzzleAnimSize.AddPoint(1.4f, 1.45f);
		this.m_NewPuzzleAnimSize.AddPoint(1f, 1.5f);
		this.m_NewPuzzleAnimRotation.AddPoint(0f, 0f);
		this.m_NewPuzzleAnimRotation.AddPoint(0f, 1f);
		this.m_NewPuzzleAnimRotation.AddPoint(-720f, 1.5f);
		this.m_FinishedPuzzleAnimSize.AddPoint(1f, 0f);
		this.m_FinishedPuzzleAnimSize.AddPoint(0f, 0.4f);
		this.m_FinishedAnimRotation.AddPoint(0f, 0f);
		this.m_FinishedAnimRotation.AddPoint(720f, 0.4f);
	}
	public void SetBrickFromUndo(BricksBrick brick)
	{
		this.m_Brick = brick;
		this.m_BrickOrgSize = this.m_Brick.transform.localScale;
	}
	public void SetBrick(BricksBrick brick)
	{
		this.m_Brick = brick;
		this.m_BrickOrgSize = this.m_Brick.transform.localScale;
		// Zeroing the scale lets the new-puzzle animation grow the brick from nothing; once the
		// animation was skipped, the brick keeps its captured size.
		if (!this.m_NewPuzzleAnimSkipped)
		{
			this.m_Brick.transform.localScale = Vector3.zero;
		}
	}
	public void SetRendered(bool rendered)
	{
		this.m_Sprite.renderer.enabled = rendered;
	}
	private void Update()
	{
		if (this.m_State == BoardSpecialSlotVis.EState.NewPuzzleAnim)
		{
			this.UpdateNewPuzzleAnim();
		}
		else if (this.m_State == BoardSpecialSlotVis.EState.FinishedPuzzleAnim)
		{
			this.UpdateFinishedPuzzleAnim();
		}
	}
	private void UpdateNewPuzzleAnim()
	{
		this.m_TimeSinceAnimStart += Time.deltaTime;
		// 1.5 s is the end of the curves, the 1 s delay plus the 0.5 s growth; clamping makes the
		// last frame land exactly on the final size and angle.
		if (this.m_TimeSinceAnimStart > 1.5f)
		{
			this.m_State = BoardSpecialSlotVis.EState.Idle;
			this.m_TimeSinceAnimStart = 1.5f;
		}
		float size = this.m_NewPuzzleAnimSize.GetPoint(this.m_TimeSinceAnimStart);
		this.m_Sprite.transform.localScale = size * this.m_SpriteOrgSize;
		if (this.m_Brick != null)
		{
			this.m_Brick.transform.localScale = size * this.m_BrickOrgSize;
		}
		float rotation = this.m_NewPuzzleAnimRotation.GetPoint(this.m_TimeSinceAnimStart);
		float delta_rotation = rotation - this.m_AppliedRotation;
		this.m_Sprite.transform.Rotate(0f, 0f, delta_rotation);
		if (this.m_Brick != null)
		{
			// The brick turns about its own Y axis, opposite in sign to the sprite's Z turn and by
			// the same amount.
			this.m_Brick.transform.Rotate(0f, -delta_rotation, 0f);
		}
		this.m_AppliedRotation = rotation;
	}
	private void UpdateFinishedPuzzleAnim()
	{
		this.m_TimeSinceAnimStart += Time.deltaTime;
		if (this.m_TimeSinceAnimStart > c_FinishedPuzzleAnimDuration)
		{
			this.m_State = BoardSpecialSlotVis.EState.Idle;
			this.m_TimeSinceAnimStart = c_FinishedPuzzleAnimDuration;
		}
		Color color = this.m_Sprite.Color;
		// Alpha falls linearly; 0.2 s into the 0.4 s fade it is 0.5, and it reaches 0 once the
		// time is clamped.
		color.a = 1f - this.m_TimeSinceAnimStart / c_FinishedPuzzleAnimDuration;
		this.m_Sprite.Color = color;
	}
	public void StartNewPuzzleAnim()
	{
		this.m_TimeSinceAnimStart = 0f;
		this.m_State = BoardSpecialSlotVis.EState.NewPuzzleAnim;
	}
	public bool IsAnimating()
	{
		return this.m_State != BoardSpecialSlotVis.EState.Idle;
	}
	public void StartFinishedPuzzleAnim()
	{
		this.m_TimeSinceAnimStart = 0f;
		this.m_State = BoardSpecialSlotVis.EState.FinishedPuzzleAnim;
	}
	public void SkipNewPuzzleAnimAndShow()
	{
		if (!this.m_Started)
		{
			this.Start();
		}
		this.m_NewPuzzleAnimSkipped = true;
		this.m_Sprite.transform.localScale = this.m_SpriteOrgSize;
		if (this.m_Brick != null)
		{
			this.m_Brick.transform.localScale = this.m_BrickOrgSize;
		}
	}
	private enum EState
	{
		NewPuzzleAnim,
		Idle,
		FinishedPuzzleAnim
	}
}
