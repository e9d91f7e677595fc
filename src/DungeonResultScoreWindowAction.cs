/*
 * Score summary window opened after a score dungeon. Create copies all values into fields before
 * PlayWindow, and the start listener then runs Init and UpdateUI, which reads those fields.
 * UpdateUI writes the score, the new record badge, the max score and the battle score, then builds
 * the reward items, the phase score breakdown and the next reward preview. ActPlayScoreList,
 * called as an animation event, opens one DungeonResultScoreRewardWindowAction per reward, one
 * after another.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UniRx;

public class DungeonResultScoreWindowAction : CommonWindowAction
{
    [Serializable]
    public class View
    {
        public UILabel scoreNumLabel;
        public GameObject newRecordObj;

        public GameObject noneObj;
        public UIGrid grid;

        public GameObject scorePos;

        public UIButton scoreRewardListBtn;
        public UILabel  maxScoreNum;

        public GameObject nextBaseObj;
        public GameObject nextIconPos;
        public UILabel nextScoreNum;
        public UILabel nextRewardName;
        public UILabel nextRewardNum;

        public UILabel battleScoreNum;
    }

    [SerializeField] private View view;
    private int dungeonId;
    private int nowScore;
    private int prevScore;
    private int battleScore;
    private int maxScore;
    /// <summary>
    /// Reward rows passed in by the caller; SetRewardList builds items from them and
    /// CorRewardWindow opens a popup for each.
    /// </summary>
    private List<MasterChallengeDungeonRewardModel> rewardList;
    private Dictionary<int, UniRx.Tuple<int, float, string>> scoreResultDic;

    protected override string ButtonTextOK { get { return string.Empty; } }

    /// <summary>
    /// Runs the base OK handling and then closes this window.
    /// </summary>
    public override void ActionOK()
    {
        base.ActionOK();
        ActionClose();
    }

    public static DungeonResultScoreWindowAction Create(GameObject parent,
                                                            int depth,
                                                            int dungeonId,
                                                            int nowScore,
                                                            int prevScore,
                                                            int maxScore,
                                                            List<MasterChallengeDungeonRewardModel> rewardList,
                                                            Dictionary<int, UniRx.Tuple<int, float, string>> resultDic,
                                                            int battleScore)
    {
        var obj = GameView.CreateObject("UI/Dungeon/DungeonResultScoreWindow", parent);
        GameView.SetUIPanelDepthAll(obj, depth);

        var act = obj.AddComponentSafe<DungeonResultScoreWindowAction>();
        
        act.dungeonId = dungeonId;
        act.nowScore = nowScore;
        act.prevScore = prevScore;
        act.maxScore = maxScore;
        act.rewardList = rewardList;
        act.scoreResultDic = resultDic;
        act.battleScore = battleScore;
        act.OnStartAct.AddListener(() =>
        {
            act.Init();
            act.UpdateUI();
        });

        act.PlayWindow();

        return act;
    }

    private void UpdateUI()
    {
        if (view.scoreNumLabel != null)
        {
            view.scoreNumLabel.text = nowScore.ToString();
        }

        if (view.newRecordObj != null)
        {
            // Shown only when the new score is strictly higher: 800 after 800 hides the badge, and
            // 801 shows it.
            view.newRecordObj.SetActive(prevScore < nowScore);
        }

        if (view.scoreRewardListBtn != null)
        {
            // The reward list coroutine runs on GameCore.instance, so it belongs to that object
            // rather than to this window.
            GameView.UpdateButtonAction(view.scoreRewardListBtn.gameObject, () =>
            {
                GameCore.instance.StartCoroutine(GameCore.instance.LoadC<DungeonController>().ScoreRewardList(dungeonId));
            });
        }

        if (view.maxScoreNum != null)
        {
            view.maxScoreNum.text =
                CustomString.Formats(Localization.Get("DungeonResultScoreWindow_Window_MaxScoreValue"), maxScore);
        }

        if (view.battleScoreNum != null)
        {
            view.battleScoreNum.text = battleScore.ToString();
        }

        SetRewardList();

        SetScoreList();

        // 次の報酬
        SetNextReward();
    }

    /// <summary>
    /// noneObj follows CustomList.IsEmpty(rewardList). Nothing is built when the list is empty or
    /// the grid is missing. Otherwise one ItemScoreButtonAction is created per reward, and the grid
    /// is repositioned after all are added.
    /// </summary>
    private void SetRewardList()
    {
        var isNone = CustomList.IsEmpty(rewardList);
        if (view.noneObj != null)
        {
            view.noneObj.SetActive(isNone);
        }

        if (isNone)
        {
            return;
        }

        if (view.grid == null)
        {
            return;
        }

        GameObject parent = view.grid.gameObject;

        foreach (MasterChallengeDungeonRewardModel reward in rewardList)
        {
            ItemScoreButtonAction.Create(parent, reward);
        }

        view.grid.Reposition();
    }

    /// <summary>
    /// Builds the per-phase score breakdown only when both the anchor and the result dictionary
    /// exist.
    /// </summary>
    private void SetScoreList()
    {
        if (view.scorePos == null || scoreResultDic == null)
            return;

        Battle.BattlePhaseScoreAction
              .CheckAndCreate(view.scorePos, scoreResultDic);
    }

    /// <summary>
    /// Looks up the next reward for this dungeon with type argument 2 above maxScore. With no next
    /// reward, the whole next block is hidden and the remaining labels are left untouched.
    /// </summary>
    private void SetNextReward()
    {
        // 次の報酬
        MasterChallengeDungeonRewardModel reward =
            MasterChallengeDungeonRewardModels.Instance
                                              .GetNextData(dungeonId, 2, maxScore);

        if (reward == null)
        {
            if (view.nextBaseObj != null)
            {
                view.nextBaseObj.SetActive(false);
            }
            return;
        }

        GameRewardModel gameReward = reward.Reward;

        if (view.nextIconPos != null)
        {
            ItemIconAction.Create(view.nextIconPos, gameReward);
        }
        if (view.nextRewardName != null)
        {
            view.nextRewardName.text = gameReward.DisplayNormalName;
        }
        if (view.nextRewardNum != null)
        {
            view.nextRewardNum.text = gameReward.DisplayCount;
        }
        if (view.nextScoreNum != null)
        {
            view.nextScoreNum.text =
                CustomString.Formats(Localization.Get("DungeonResultScoreWindow_Item_Score"), reward.value);
        }
    }

    /*----------------------------------------------------------------------------*/
    //Animation Event
    /*----------------------------------------------------------------------------*/
    public void ActPlayScoreList()
    {
        StartCoroutine(CorRewardWindow());
    }

    /// <summary>
    /// Each popup is given one frame, then the loop waits while act != null. Unity's overloaded
    /// equality makes a destroyed component compare equal to null, so the next popup opens only
    /// after the previous one is gone.
    /// </summary>
    private IEnumerator CorRewardWindow()
    {
        foreach (var reward in rewardList)
        {
            var act = DungeonResultScoreRewardWindowAction.Create(GameCore.instance.Main, 3000, reward);

            yield return null;

            while (act != null)
	        {
                yield return null;
	        }
        }

        yield return null;
    }
}
