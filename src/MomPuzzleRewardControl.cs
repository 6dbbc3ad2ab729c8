/*
 * Fills a reward display with the puzzle count and the reward amount, showing either the mana
 * symbol or the crystal symbol to match the reward currency.
 */
using UnityEngine;

public class MomPuzzleRewardControl : MonoBehaviour
{
    public SpriteText m_NumPuzzlesText;
    public SpriteText m_NumRewardText;

    public Transform m_ManaSymbol;
    public Transform m_CrystalSymbol;


    public void InitializeForReward(int num_puzzles, int reward, bool is_reward_in_crystals)
    {
        m_NumPuzzlesText.Text = num_puzzles.ToString();
        m_NumRewardText.Text = reward.ToString();

        HUDButtonsManager.SetRendered(m_ManaSymbol.transform, !is_reward_in_crystals);
        HUDButtonsManager.SetRendered(m_CrystalSymbol.transform, is_reward_in_crystals);
    }
}
