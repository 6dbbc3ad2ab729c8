/*
 * Ties one mesh vertex to its rest position and writes its shaken position back into the owner's
 * vertex array at the same index each frame.
 */
using System.Collections.Generic;
using UnityEngine;

internal class BricksBoardVis_vertex : BricksBoardVis_vertex_base
{
	private int m_IdxInVtxArray;
	private BricksBoardVis m_Owner;
	public BricksBoardVis_vertex(int vertex_idx, BricksBoardVis owner, Vector3[] vertices_array)
	{
		this.m_IdxInVtxArray = vertex_idx;
		this.m_Owner = owner;
		this.m_InitialPos = vertices_array[vertex_idx];
	}
	public void UpdatePosition(List<BricksBoardVis_gravity> fields)
	{
		Vector3 pos = this.m_InitialPos;
		for (int i = 0; i < fields.Count; i++)
		{
			this.UpdatePosFromField(fields[i], ref pos);
		}
		this.m_Owner.Vertices[this.m_IdxInVtxArray] = pos;
	}
}
