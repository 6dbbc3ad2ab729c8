/*
 * Shows a floating mana reward, with a combo label when the combo is above 1, drifting along z.
 * After 0.2 seconds it fades each visible part and counts the fade callbacks, destroying its
 * object when the count reaches zero.
 */
using UnityEngine;

public class CatchFurryManaRewardInfo : MonoBehaviour, AlphaFadeSprite_listner
{
    public SpriteText m_ComboText;
    public SpriteText m_ManaAmountText;
    public AlphaFadeSprite m_ManaIconFadeSprite;
    public AlphaFadeSprite m_ComboTextFadeSprite;
    public AlphaFadeSprite m_ManaAmountFadeSprite;

    private enum EState { Showing, Fadeing}
    private EState m_State = EState.Showing;
    private float m_TimeSinceCreation = 0.0f;

    public bool m_AddPlusToText;

    private int m_WaitingForNumFades = 3;
    private int m_ComboIdx = 1;

    void Start()
    {

    }

    /// <summary>
    /// A combo of 1 hides the combo label; a combo of 3 shows the localized combo word followed by
    /// " x3".
    /// </summary>
    public void Initialize(int mana_amount, int combo)
    {
        m_ComboIdx = combo;

        if (m_ComboIdx == 1)
            m_ComboText.renderer.enabled = false;
        else
            m_ComboText.Text = LocalizationSystem.m_Singleton.GetLocalizedString("combo_id") + " x" + combo.ToString();

        if (m_AddPlusToText)
            m_ManaAmountText.Text = "+" + mana_amount.ToString();
        else
            m_ManaAmountText.Text = mana_amount.ToString();

        m_ManaIconFadeSprite.SetListner(this);
        m_ComboTextFadeSprite.SetListner(this);
        m_ManaAmountFadeSprite.SetListner(this);
    }

    void Update()
    {
        UpdateMoveUp();

        m_TimeSinceCreation += Time.deltaTime;
        if (m_State == EState.Showing && m_TimeSinceCreation > 0.2f)
        {
            m_ManaIconFadeSprite.FadeOutAlpha(true);
            m_ManaAmountFadeSprite.FadeOutAlpha(true);
            // Only the sprites that fade report back, so the count is 2, or 3 when the combo label
            // fades too.
            m_WaitingForNumFades = 2;
            if (m_ComboIdx > 1)
            {
                m_ComboTextFadeSprite.FadeOutAlpha(true);
                m_WaitingForNumFades++;
            }

            m_State = EState.Fadeing;
        }
    }

    private void UpdateMoveUp()
    {
        float move_value = Time.deltaTime * 1.0f;
        // Moves 1 unit per second along local z.
        transform.Translate(0.0f, 0.0f, move_value);
    }

    public void OnFadeFinished(bool fade_in)
    {
        m_WaitingForNumFades--;
        if (m_WaitingForNumFades <= 0)
            Destroy(gameObject);
    }
}
