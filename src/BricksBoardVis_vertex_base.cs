using UnityEngine;

public class BricksBoardVis_vertex_base
{
	protected Vector3 m_InitialPos = Vector3.zero;
	protected void UpdatePosFromField(BricksBoardVis_gravity field, ref Vector3 pos)
	{
		Vector3 vector = field.Position - this.m_InitialPos;
		float magnitude = vector.magnitude;
		Vector3 normalized = vector.normalized;
		float d = field.Strength / (10f + 0.5f * magnitude * magnitude);
		Vector3 vector2 = normalized * d;
		pos += vector2;
	}
}
