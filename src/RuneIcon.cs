using UnityEngine;

public class RuneIcon : MonoBehaviour
{
	public PackedSprite m_RuneSprite;

	public PackedSprite RuneSprite
	{
		get { return m_RuneSprite; }
	}
}
