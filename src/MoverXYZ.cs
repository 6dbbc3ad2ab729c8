using UnityEngine;

// moves its object at a constant speed along x, y and z (a map decoration drifting); an animation can stop it
public class MoverXYZ : MonoBehaviour
{
	public Vector3 m_Speed = Vector3.zero;

	//---------------------------------------------
	void Update()
	{
		transform.position = transform.position + m_Speed * Time.deltaTime;
	}
}
