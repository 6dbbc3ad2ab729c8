/*
 * Animates a single drop: it grows from zero to its goal size, plays its sound, then moves toward
 * negative Z until it passes a cutoff and destroys itself. InitializeToDropImmidiate skips the
 * growth, and with it the sound, and starts falling at full size.
 */
using System;
using UnityEngine;

public class BoardVisDropsManagerDrop : MonoBehaviour
{
	private BoardVisDropsManagerDrop.EState m_State;
	private float m_GoalSize = 1f;
	private float m_ResizeSpeed = 0.5f;
	private float m_FallSpeed = 1f;
	public float m_FallPosToDestroy = -6f;
	public bool m_UseRealTimeDelta;
	public AudioClip m_DropSound;
	private int m_MirroredMultipl = 1;
	private void Start()
	{
	}
	public void InitializeToDropImmidiate(float goal_size)
	{
		this.InitializeCommon(goal_size);
		base.transform.localScale = new Vector3(this.m_MirroredMultipl * goal_size, goal_size, goal_size);
		this.m_State = BoardVisDropsManagerDrop.EState.Dropping;
	}
	public void Initialize(float goal_size)
	{
		this.InitializeCommon(goal_size);
		base.transform.localScale = Vector3.zero;
	}
	private void InitializeCommon(float goal_size)
	{
		this.m_GoalSize = goal_size;
		// Larger drops grow and fall faster; a goal of 0.6 gives 0.4 per second growth, 1.5 s from
		// zero, and a fall of 8.4 units per second.
		this.m_ResizeSpeed = this.m_GoalSize * 0.5f + 0.1f;
		this.m_FallSpeed = 6f + this.m_GoalSize * 4f;
		// Half of the drops on average get a negative X scale and appear mirrored.
		if (UnityEngine.Random.Range(0, 2) == 1)
		{
			this.m_MirroredMultipl = -1;
		}
	}
	private void Update()
	{
		float delta_time = Time.deltaTime;
		if (this.m_UseRealTimeDelta)
		{
			delta_time = TimeManagerTD.GetPointer().GetRealTimeDelta();
		}
		if (this.m_State == BoardVisDropsManagerDrop.EState.Resizing)
		{
			// X scale may be negative from mirroring, so its absolute value is the current size.
			float size = Mathf.Abs(base.transform.localScale.x);
			size += delta_time * this.m_ResizeSpeed;
			if (size > this.m_GoalSize)
			{
				size = this.m_GoalSize;
				this.m_State = BoardVisDropsManagerDrop.EState.Dropping;
				if (this.m_DropSound != null)
				{
					GameSoundManager.GetPointer().PlaySound2DOnce(this.m_DropSound, 200, false, false);
				}
			}
			base.transform.localScale = new Vector3(this.m_MirroredMultipl * size, size, size);
		}
		else
		{
			Vector3 position = base.transform.position;
			position.z -= this.m_FallSpeed * delta_time;
			base.transform.position = position;
			if (position.z < this.m_FallPosToDestroy)
			{
				UnityEngine.Object.Destroy(base.gameObject);
			}
		}
	}
	private enum EState
	{
		Resizing,
		Dropping
	}
}
