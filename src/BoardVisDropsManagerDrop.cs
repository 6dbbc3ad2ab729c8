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
		base.transform.localScale = new Vector3((float)this.m_MirroredMultipl * goal_size, goal_size, goal_size);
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
		this.m_ResizeSpeed = this.m_GoalSize * 0.5f + 0.1f;
		this.m_FallSpeed = 6f + this.m_GoalSize * 4f;
		if (UnityEngine.Random.Range(0, 2) == 1)
		{
			this.m_MirroredMultipl = -1;
		}
	}
	private void Update()
	{
		float num = Time.deltaTime;
		if (this.m_UseRealTimeDelta)
		{
			num = TimeManagerTD.GetPointer().GetRealTimeDelta();
		}
		if (this.m_State == BoardVisDropsManagerDrop.EState.Resizing)
		{
			float num2 = Mathf.Abs(base.transform.localScale.x);
			num2 += num * this.m_ResizeSpeed;
			if (num2 > this.m_GoalSize)
			{
				num2 = this.m_GoalSize;
				this.m_State = BoardVisDropsManagerDrop.EState.Dropping;
				if (this.m_DropSound != null)
				{
					GameSoundManager.GetPointer().PlaySound2DOnce(this.m_DropSound, 200, false, false);
				}
			}
			base.transform.localScale = new Vector3((float)this.m_MirroredMultipl * num2, num2, num2);
		}
		else
		{
			Vector3 position = base.transform.position;
			position.z -= this.m_FallSpeed * num;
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
