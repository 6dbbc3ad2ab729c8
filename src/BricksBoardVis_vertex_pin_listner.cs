using UnityEngine;

public interface BricksBoardVis_vertex_pin_listner
{
	void OnPinPosChanged(Vector3 new_pos);
}
