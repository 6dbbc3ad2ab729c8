/*
 * Applies the same field displacement to a free point instead of a mesh vertex and reports the
 * result to its listener, so an object can follow the shaking web. BricksBoardVis updates it only
 * after AddPin, and a disabled pin neither moves nor reports.
 */
using System.Collections.Generic;
using UnityEngine;

public class BricksBoardVis_vertex_pin : BricksBoardVis_vertex_base
{
	private BricksBoardVis_vertex_pin_listner m_Owner;
	private bool m_Enabled = true;
	public BricksBoardVis_vertex_pin(BricksBoardVis_vertex_pin_listner owner)
	{
		this.m_Owner = owner;
	}
	public void SetNewInitialPosiotion(Vector3 pos)
	{
		// Rebases the rest position that every later update starts from.
		this.m_InitialPos = pos;
	}
	public void SetEnabled(bool enabled)
	{
		this.m_Enabled = enabled;
	}
	public void UpdatePosition(List<BricksBoardVis_gravity> fields)
	{
		if (!this.m_Enabled)
		{
			return;
		}
		Vector3 pos = this.m_InitialPos;
		for (int i = 0; i < fields.Count; i++)
		{
			this.UpdatePosFromField(fields[i], ref pos);
		}
		if (this.m_Owner != null)
		{
			this.m_Owner.OnPinPosChanged(pos);
		}
	}
}
