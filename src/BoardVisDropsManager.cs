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
		Component[] componentsInChildren = this.m_PossibleDropPlacesParent.GetComponentsInChildren(typeof(Transform));
		this.m_PossibleDropPlaces = new Transform[componentsInChildren.Length - 1];
		int num = 0;
		for (int i = 0; i < componentsInChildren.Length; i++)
		{
			Transform transform = (Transform)componentsInChildren[i];
			if (transform != this.m_PossibleDropPlacesParent)
			{
				this.m_PossibleDropPlaces[num] = transform;
				num++;
			}
		}
	}
	private void Update()
	{
		float num = Time.deltaTime;
		if (this.m_UseRealTimeDelta)
		{
			num = TimeManagerTD.GetPointer().GetRealTimeDelta();
		}
		this.m_DropsToCreate += num * this.m_DropsPerSecond;
		if (this.m_DropsToCreate > 1f)
		{
			this.CreateDrop();
			this.m_DropsToCreate -= (float)((int)this.m_DropsToCreate);
		}
	}
	private void CreateDrop()
	{
		Transform transform = this.m_PossibleDropPlaces[UnityEngine.Random.Range(0, this.m_PossibleDropPlaces.Length)];
		BoardVisDropsManagerDrop boardVisDropsManagerDrop = (BoardVisDropsManagerDrop)UnityEngine.Object.Instantiate(this.m_DropPrefab, transform.position, transform.rotation);
		boardVisDropsManagerDrop.Initialize(UnityEngine.Random.Range(0.3f, 0.8f));
	}
	private void CreateDropImmidiate(Vector3 place)
	{
		BoardVisDropsManagerDrop boardVisDropsManagerDrop = (BoardVisDropsManagerDrop)UnityEngine.Object.Instantiate(this.m_DropPrefab, place, Quaternion.identity);
		boardVisDropsManagerDrop.InitializeToDropImmidiate(UnityEngine.Random.Range(0.3f, 0.8f));
	}
	public void OnVisShaken(Vector3 shake_place)
	{
		int num = UnityEngine.Random.Range(2, 4);
		for (int i = 0; i < num; i++)
		{
			float d = UnityEngine.Random.Range(0.5f, 2f);
			Vector3 vector = Vector3.forward * d;
			Quaternion quaternion = Quaternion.Euler(0f, UnityEngine.Random.Range(0f, 360f), 0f);
			vector = quaternion * vector;
			this.CreateDropImmidiate(shake_place + vector);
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
