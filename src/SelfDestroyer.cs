using UnityEngine;

// an effect that removes itself once it has played
public class SelfDestroyer : MonoBehaviour
{
	public float m_TimeToDestroy = 1f;

	void Update()
	{
		m_TimeToDestroy -= Time.deltaTime;
		if (m_TimeToDestroy <= 0f)
			Destroy(gameObject);
	}
}
