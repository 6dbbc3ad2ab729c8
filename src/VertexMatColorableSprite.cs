using UnityEngine;

// the board's web: its colour and the material it is drawn with
public class VertexMatColorableSprite : MonoBehaviour
{
	private Material m_OriginalMaterial;
	private Color m_Color = Color.white;

	void Awake()
	{
		m_OriginalMaterial = renderer.sharedMaterial;
	}

	public void SetMaterial(Material mat)
	{
		renderer.material = mat;
		renderer.material.color = m_Color;
	}

	public void SetOriginalMaterial()
	{
		renderer.material = m_OriginalMaterial;
		renderer.material.color = m_Color;
	}

	public Color GetColor()
	{
		return m_Color;
	}

	public void SetColor(Color c)
	{
		m_Color = c;
		renderer.material.color = c;
	}
}
