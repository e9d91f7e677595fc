/*
 * Shows one challenge dungeon reward with its required score and an optional clear marker. Create
 * instantiates the prefab, attaches the component and renders the reward in one step.
 */
using UnityEngine;

/// <summary>
/// アイテムスコアボタン
/// </summary>
public class ItemScoreButtonAction : MonoBehaviour
{
    [SerializeField]
    private ItemDropButtonView view;

    [SerializeField]
    private UILabel scoreLabel;

    [SerializeField]
    private GameObject clearObj;

    public static ItemScoreButtonAction Create(GameObject parent, MasterChallengeDungeonRewardModel reward)
    {
        var obj = GameView.CreateObject("UI/Item/ButtonItemScore", parent);
        var act = obj.AddComponentSafe<ItemScoreButtonAction>();
        act.UpdateUI(reward);
        return act;
    }

    public void UpdateUI(MasterChallengeDungeonRewardModel reward)
    {
        view.SetUI(reward.Reward);
        if (scoreLabel != null)
        {
            // Skipped when the prefab has no score label; otherwise the localized template
            // receives reward.value as its argument.
            scoreLabel.text = Localization.Get("DungeonResultScoreWindow_Item_Score").Formats(reward.value);
        }
    }

    public void ShowClear(bool show)
    {
        if (clearObj != null)
        {
            clearObj.SetActive(show);
        }
    }
}
