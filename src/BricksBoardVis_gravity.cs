/*
 * Models one decaying shake at a point: each Update advances its own clock and sets Strength to a
 * sine wave whose amplitude falls linearly to zero, returning true once the duration has passed so
 * the owner removes it.
 */
using UnityEngine;

public class BricksBoardVis_gravity
{
	private Vector3 m_Position = Vector3.zero;
	private float m_Strenght;
	private float m_Amplitude = 1f;
	private float m_Period = 0.5f;
	private float m_TimeSinceStart;
	private float m_StartAmplitude = 0.2f;
	private float m_StartPeriod = 0.4f;
	private float m_Duration = 0.9f;
	public Vector3 Position
	{
		get
		{
			return this.m_Position;
		}
	}
	public float Strength
	{
		get
		{
			return this.m_Strenght;
		}
	}
	public float MaxStrength
	{
		get
		{
			return this.m_StartAmplitude;
		}
	}
	public BricksBoardVis_gravity(Vector3 position)
	{
		this.m_Position = position;
	}
	public void SetShowShakeParams()
	{
		this.m_StartAmplitude = 1f;
		this.m_StartPeriod = 0.4f;
		this.m_Duration = 1f;
	}
	private void Reset()
	{
		this.m_TimeSinceStart = 0f;
		this.m_Amplitude = (this.m_Period = this.m_StartPeriod);
	}
	public bool Update()
	{
		this.m_TimeSinceStart += Time.deltaTime;
		if (this.m_TimeSinceStart > this.m_Duration)
		{
			return true;
		}
		float remaining = 1f - this.m_TimeSinceStart / this.m_Duration;
		this.m_Amplitude = remaining * this.m_StartAmplitude;
		this.m_Period = this.m_StartPeriod;
		// With the defaults at 0.1 s: remaining is 1 - 0.1/0.9 ≈ 0.889, amplitude ≈ 0.178,
		// sin(2π·0.1/0.4) = 1, so strength ≈ 0.178.
		this.m_Strenght = this.m_Amplitude * Mathf.Sin(this.m_TimeSinceStart * (2f * Mathf.PI / this.m_Period));
		return false;
	}
}
