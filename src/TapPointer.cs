using UnityEngine;

// the tutorial's hand pointing at what to tap, with a text pinned below or above it if the tutorial has one
public class TapPointer : MonoBehaviour
{
	public enum EMessagePinPos
	{
		Bottom,
		Top,
	}

	public Transform m_Hand;
	public SpriteText m_Text;
	public float m_TextDistance = 1.0f;

	//---------------------------------------------
	public void Show(Vector3 position)
	{
		transform.position = position;
		HUDButtonsManager.SetRendered(m_Hand, true);
		m_Text.renderer.enabled = false;
	}
	//---------------------------------------------
	public void ShowWithText(Vector3 position, string text_id, EMessagePinPos text_pos)
	{
		Show(position);

		m_Text.Text = LocalizationSystem.m_Singleton.GetLocalizedString(text_id);
		float shift = (text_pos == EMessagePinPos.Bottom) ? -m_TextDistance : m_TextDistance;
		m_Text.transform.localPosition = new Vector3(0.0f, 0.0f, shift);
		m_Text.renderer.enabled = true;
	}
}
