/*
 * Spawns drop objects at a steady rate over randomly chosen child points of a parent transform,
 * and spawns a small burst around a point when the board is shaken. The rate accumulates in Update
 * using either scaled or real time; disabling the component stops the timed spawning, while bursts
 * still go through OnVisShaken.
 */
using System;
using UnityEngine;

public class BoardVisDropsManager : MonoBehaviour
{
	public Transform m_PossibleDropPlacesParent;
	private Transform[] m_PossibleDropPlaces;
	public BoardVisDropsManagerDrop m_DropPrefab;
	public float m_DropsPerSecond = 0.5f;
	private float m_DropsToCreate;
	public bool m_UseRealTimeDelta;
	private bool m_Started;
	public void Start()
	{
		if (this.m_Started)
		{
			return;
		}
		this.m_Started = true;
		Component[] places = this.m_PossibleDropPlacesParent.GetComponentsInChildren(typeof(Transform));
		// GetComponentsInChildren includes the parent itself, which the loop skips, hence one slot
		// fewer.
		this.m_PossibleDropPlaces = new Transform[places.Length - 1];
		int place_idx = 0;
		for (int i = 0; i < places.Length; i++)
		{
			Transform place = (Transform)places[i];
			if (place != this.m_PossibleDropPlacesParent)
			{
				this.m_PossibleDropPlaces[place_idx] = place;
				place_idx++;
			}
		}
	}
	private void Update()
	{
		float delta_time = Time.deltaTime;
		if (this.m_UseRealTimeDelta)
		{
			delta_time = TimeManagerTD.GetPointer().GetRealTimeDelta();
		}
		// Fractional drops accumulate; at 0.5 per second the total passes 1 after about two
		// seconds. At most one drop is made per frame and the whole part is removed, so 2.3 leaves
		// 0.3.
		this.m_DropsToCreate += delta_time * this.m_DropsPerSecond;
		if (this.m_DropsToCreate > 1f)
		{
			this.CreateDrop();
			this.m_DropsToCreate -= (int)this.m_DropsToCreate;
		}
	}
	private void CreateDrop()
	{
		Transform place = this.m_PossibleDropPlaces[UnityEngine.Random.Range(0, this.m_PossibleDropPlaces.Length)];
		BoardVisDropsManagerDrop drop = (BoardVisDropsManagerDrop)UnityEngine.Object.Instantiate(this.m_DropPrefab, place.position, place.rotation);
		drop.Initialize(UnityEngine.Random.Range(0.3f, 0.8f));
	}
	private void CreateDropImmidiate(Vector3 place)
	{
		BoardVisDropsManagerDrop drop = (BoardVisDropsManagerDrop)UnityEngine.Object.Instantiate(this.m_DropPrefab, place, Quaternion.identity);
		drop.InitializeToDropImmidiate(UnityEngine.Random.Range(0.3f, 0.8f));
	}
	public void OnVisShaken(Vector3 shake_place)
	{
		// The integer overload excludes its upper bound, so a shake makes 2 or 3 drops, each 0.5
		// to 2 units away in a random horizontal direction.
		int drops_count = UnityEngine.Random.Range(2, 4);
		for (int i = 0; i < drops_count; i++)
		{
			float dist = UnityEngine.Random.Range(0.5f, 2f);
			Vector3 offset = Vector3.forward * dist;
			Quaternion rotation = Quaternion.Euler(0f, UnityEngine.Random.Range(0f, 360f), 0f);
			offset = rotation * offset;
			this.CreateDropImmidiate(shake_place + offset);
		}
	}
	public void StopDropping()
	{
		base.enabled = false;
	}
	public void StartDropping()
	{
		base.enabled = true;
	}
}
