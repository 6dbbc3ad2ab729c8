/*
 * Moves a point along its direction to a field by the field's strength over 10 + 0.5·distance², so
 * negative strength pushes it away.
 */
using UnityEngine;

public class BricksBoardVis_vertex_base
{
	protected Vector3 m_InitialPos = Vector3.zero;
	protected void UpdatePosFromField(BricksBoardVis_gravity field, ref Vector3 pos)
	{
		Vector3 to_field = field.Position - this.m_InitialPos;
		float dist = to_field.magnitude;
		Vector3 dir = to_field.normalized;
		// Strength 1 at distance 2 shifts the point by 1/12 ≈ 0.083.
		float shift = field.Strength / (10f + 0.5f * dist * dist);
		pos += dir * shift;
	}
}
