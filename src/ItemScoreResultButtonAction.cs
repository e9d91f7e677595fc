/*
 * Result-screen version of the score reward button. It renders a challenge dungeon reward with its
 * score and exposes two independent markers that callers toggle after creation. Create loads the
 * result prefab, attaches this component and renders the reward immediately.
 */
using UnityEngine;

/// <summary>
/// アイテムスコアリザルトボタン
/// </summary>
public class ItemScoreResultButtonAction : MonoBehaviour
{
    [SerializeField]
    private ItemDropButtonView view;

    [SerializeField]
    private UILabel scoreLabel;

    [SerializeField]
    private GameObject getedObj;

    [SerializeField]
    private GameObject getObj;

    public static ItemScoreResultButtonAction Create(GameObject parent, MasterChallengeDungeonRewardModel reward)
    {
        var obj = GameView.CreateObject("UI/Item/ButtonItemScoreDungeonResult", parent);
        var act = obj.AddComponentSafe<ItemScoreResultButtonAction>();
        act.UpdateUI(reward);
        return act;
    }

    public void UpdateUI(MasterChallengeDungeonRewardModel reward)
    {
        view.SetUI(reward.Reward);
        if (scoreLabel != null)
        {
            scoreLabel.text = Localization.Get("DungeonResultScoreWindow_Item_Score").Formats(reward.value);
        }
    }

    /// <summary>
    /// Toggles the getedObj marker, while ShowGet controls getObj, so the two can be shown
    /// independently. Both methods ignore a marker that is not assigned.
    /// </summary>
    public void ShowClear(bool show)
    {
        if (getedObj != null)
        {
            getedObj.SetActive(show);
        }
    }

    public void ShowGet(bool show)
    {
        if (getObj != null)
        {
            getObj.SetActive(show);
        }
    }
}
