/*
 * Popup announcing one score reward. Create instantiates the prefab, applies the panel depth and
 * then PlayWindow. A start listener runs Init and UpdateUI, so the labels are filled only once the
 * window starts. UpdateUI writes the score threshold, reward icon, name and count, and skips any
 * view element that is not assigned.
 */
using System;
using UnityEngine;

public class DungeonResultScoreRewardWindowAction : CommonWindowAction
{
	[Serializable]
    public class View
    {
        public UILabel scoreNum;
        public GameObject iconPos;
        public UILabel rewardName;
        public UILabel rewardNum;
    }
    [SerializeField] View view;

    /// <summary>
    /// An empty text for the NG button.
    /// </summary>
    protected override string ButtonTextNG { get { return string.Empty; } }

    public static DungeonResultScoreRewardWindowAction Create(GameObject parent, int depth, MasterChallengeDungeonRewardModel reward)
    {
        var obj = GameView.CreateObject("UI/Dungeon/DungeonResultScoreRewardWindow", parent);
        GameView.SetUIPanelDepthAll(obj, depth);

        var act = obj.AddComponentSafe<DungeonResultScoreRewardWindowAction>();

        act.OnStartAct.AddListener(() =>
        {
            act.Init();
            act.UpdateUI(reward);
        });

        act.PlayWindow();

        return act;
    }

    private void UpdateUI(MasterChallengeDungeonRewardModel challengeReward)
    {
        if (view.scoreNum != null)
        {
            view.scoreNum.text =
                CustomString.Formats(Localization.Get("DungeonResultScoreRewardWindow_Window_Score"),
                                     challengeReward.value);
        }
        if (view.iconPos != null)
        {
            ItemIconAction.Create(view.iconPos, challengeReward.Reward);
        }
        if (view.rewardName != null)
        {
            // Name and count use the reward's own display strings without further formatting.
            view.rewardName.text = challengeReward.Reward.DisplayNormalName;
        }
        if (view.rewardNum != null)
        {
            view.rewardNum.text = challengeReward.Reward.DisplayCount;
        }
    }
}
