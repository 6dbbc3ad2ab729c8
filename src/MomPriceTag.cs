/*
 * Shows a price in mana or crystals on a tablet and colors it by whether the saved amount covers
 * it. Initialize sets the price and currency, colors the price once and registers with both
 * counters, whose change notifications recolor it. SetRendered shows or hides the tablet together
 * with only the matching currency icon.
 */
using UnityEngine;

public class MomPriceTag : MonoBehaviour, MomCrystalsCounter_listner, MomManaCounter_listner
{
    public PackedSprite m_Background;
    public PackedSprite m_ManaVis;
    public PackedSprite m_CrystalVis;
    public SpriteText m_PriceText;
    public Transform m_DisappearEffectPos;

    public int m_Price;
    public bool m_IsPriceInCrystals;

    private bool m_Started = false;

    public Color m_CanAfforColor = Color.green;
    public Color m_CannotAfforColor = Color.red;


    

    private void Start()
    {
        if (m_Started)
            return;
        m_Started = true;


    }

    public void Initialize(int price, bool is_price_in_crystals)
    {
        m_Price = price;
        m_PriceText.Text = price.ToString();
        m_IsPriceInCrystals = is_price_in_crystals;
        OnManaOrCrystalsAmountChanged();
        MomManaCounter.m_Singleton.AddListner(this);
        MomCrystalsCounter.m_Singleton.AddListner(this);
    }

    public void OnManaOrCrystalsAmountChanged()
    {
        bool can_afford = false;
        if (m_IsPriceInCrystals)
        {
            // Reads the saved amounts, not the counters. A price equal to the amount is
            // affordable, as with a price of 4 and 4 crystals.
            can_afford = (m_Price <= GameSaveManager.GetPointer().GetIntToSave(GameSaveManager.ESavedIntsTypes.CrystalsAmount));
        }
        else
        {
            can_afford = (m_Price <= GameSaveManager.GetPointer().GetIntToSave(GameSaveManager.ESavedIntsTypes.ManaAmount));
        }

        if (can_afford)
        {
            m_PriceText.Color = m_CanAfforColor;
        }
        else
        {
            m_PriceText.Color = m_CannotAfforColor;
        }
    }

    public void SetRendered(bool rendered)
    {
        m_Background.renderer.enabled = rendered;
        m_PriceText.renderer.enabled = rendered;
        // The crystal icon is toggled through HUDButtonsManager on its transform and the mana icon
        // through its own renderer, so only one of them is on.
        HUDButtonsManager.SetRendered(m_CrystalVis.transform, (rendered && m_IsPriceInCrystals));
        m_ManaVis.renderer.enabled = (rendered && !m_IsPriceInCrystals);
    }

    public void OnManaAmountChanged()
    {
        OnManaOrCrystalsAmountChanged();
    }

    public void OnCrystalsAmountChanged()
    {
        OnManaOrCrystalsAmountChanged();
    }
}
