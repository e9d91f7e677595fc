/*
 * Builds one list button, from the shared CoopButton1 prefab, for the player's own co-op history
 * entry. Create stores the history in a field before UpdateUI, because the timer, result, reward
 * and retry handlers read that field later. UpdateUI chooses among cleared, failed and recruiting
 * states, and each state sets labels, the HP bar, handlers and a one-second UniRx timer with its
 * own deadline type. The help button sends a recruit request for the host or shows the room ID to
 * others.
 */
using System;
using UniRx;
using UnityEngine;

public class CoopButton3Action : MonoBehaviour
{
    [SerializeField]
    private CoopButtonsView view = null;

    private CoopHistoryModel history;

    public static GameObject Create(GameObject parent, CoopHistoryModel history)
    {
        var obj = GameView.CreateObject("UI/Coop/CoopButton1", parent);
        if (obj == null)
        {
            return null;
        }
        var act = CustomGameObject.AddComponentSafe<CoopButton3Action>(obj);
        act.view = obj.GetComponent<CoopButtonsView>();
        act.history = history;
        act.UpdateUI(history);
        return obj;
    }

    public void UpdateUI(CoopHistoryModel history)
    {
        // A null history leaves the prefab as created, with no handlers bound.
        if (history == null)
        {
            return;
        }
        var coop = history.Coop;

        this.view.titleLabel.text = coop.title;
        this.view.playerNameLabel.text = history.helpTeamName;
        // Each state below rebinds the detail button to RewardInfoAction, which opens the same
        // info screen.
        GameView.UpdateButtonAction(this.view.detailBtn, delegate {
            GameCore.instance.StartCoroutine( GameCore.instance.LoadC<CoopController>().CoopInfo(history.Coop));
        });
        if (this.view.helpBtn != null)
        {
            bool isHost = history.userId == UserModel.myUser.userId;
            bool isEnabled = true;
            // The help button is enabled only while the entry is not cleared, failed or ended.
            if (isEnabled)
            {
                isEnabled = !(history.IsClear || history.IsFailure || history.IsEnd);
            }
            this.view.helpBtn.isEnabled = isEnabled;

            GameView.UpdateButtonAction(this.view.helpBtn.gameObject, delegate {
                // isHost is captured when the UI is built.
                if (isHost)
                {
                    //募集リクエストを飛ばす
                    GameCore.instance.StartCoroutine(GameCore.instance.LoadC<CoopController>().SendHelpWindow(history));
                }
                else
                {
                    //ID表示
                    GameCore.instance.StartCoroutine(GameCore.instance.LoadC<CoopController>().HelpIDWindow(history.roomKey));
                }
            });
        }
        //フレンド
        {
            // The friend mark comes from looking up the owner in the friend list; the guild mark
            // is always off here.
            var fr = UserFriendModels.Instance.Find((x) => { return x.userId == history.userId; });

            this.view.SetMark(history.userId == UserModel.myUser.userId, false, (fr != null));
        }

        //勝利・敗北結果待ちの場合は挑戦ではなく結果を見る
        if (history.IsClear)
        {
            //勝利=>クリア情報
            GameView.UpdateSlider(this.view.hpSlider, 0, 1);
            // Cleared is checked before failed, so an entry flagged as both shows as cleared:
            // empty HP bar, no cost, hidden reward text, the main button opening the result, and a
            // countdown to validDateUnixTime.
            this.view.SetUseCp(0);
            this.view.entryLabel.text = string.Empty;
            this.view.numCombatLabel.text = string.Empty;
            this.view.rewardDetailLabel.gameObject.SetActive(false);
            GameView.UpdateButtonAction(this.view.detailBtn, RewardInfoAction);
            GameView.UpdateButtonAction(this.view.buttonObj, ResultAction);
            this.view.winObj.SetActive(true);
            SetTimeDate(3);
            Observable.Interval(System.TimeSpan.FromSeconds(1)).Subscribe(_ => { SetTimeDate(3); }).AddTo(this.gameObject);
        }
        else if (history.IsFailure)
        {
            //敗北=>リトライ情報
            this.view.SetUseCp(0);
            this.view.rewardDetailLabel.gameObject.SetActive(false);
            this.view.entryLabel.text = string.Empty;
            this.view.numCombatLabel.text = string.Empty;
            // A failed entry keeps the boss's remaining HP on the bar and also counts down to
            // validDateUnixTime, under another label key.
            GameView.UpdateSlider(this.view.hpSlider, history.nowHp, history.maxHp);
            GameView.UpdateButtonAction(this.view.detailBtn, RewardInfoAction);
            GameView.UpdateButtonAction(this.view.buttonObj, ResultAction);
            this.view.loseObj.SetActive(true);
            SetTimeDate(2);
            Observable.Interval(System.TimeSpan.FromSeconds(1)).Subscribe(_ => { SetTimeDate(2); }).AddTo(this.gameObject);
        }
        else
        {
            //募集中
            this.view.entryLabel.text = CustomString.Formats(Localization.Get("CoopButton1_Entry_Log"), history.entryCount, coop.maxEntries);
            this.view.numCombatLabel.text = CustomString.Formats(Localization.Get("CoopButton1_PlayerInfo_NumCombat"), history.nowEntryCount);
            {
                if (!CustomList.IsEmpty(coop.DamageRewardList))
                {
                    var lastStep = CustomList.GetLast(coop.DamageRewardList);
                    this.view.rewardDetailLabel.text = CustomString.Formats(Localization.Get("CoopButton1_RewardDetail"), lastStep.DisplayName);
                    ItemIconAction.Create(this.view.rewardPos, lastStep);
                }
            }
            // retryCp is shown as the cost when retries are allowed; otherwise -1 is passed to
            // SetUseCp.
            if (coop.IsEnableRetry)
            {
                this.view.SetUseCp(coop.retryCp);
            }
            else
            {
                this.view.SetUseCp(-1);
            }
            GameView.UpdateSlider(this.view.hpSlider, history.nowHp, history.maxHp);
            GameView.UpdateButtonAction(this.view.detailBtn, RewardInfoAction);
            // Only the recruiting state counts down to endDateUnixTime and binds the whole button
            // object to RetryAction.
            SetTimeDate(1);
            Observable.Interval(System.TimeSpan.FromSeconds(1)).Subscribe(_ => { SetTimeDate(1); }).AddTo(this.gameObject);
            GameView.UpdateButtonAction(base.gameObject, RetryAction);
        }
        var enemy = history.Coop.TroopsEnemy();
        if (enemy != null)
        {
            var unit = enemy.masterUnit;
            if (unit != null)
            {
                MasterUnitDollAction.CreateCoop(this.view.unitParentObj, unit, 0, 0);
            }
        }
    }
    /// <summary>
    /// Type 1 reads endDateUnixTime, while types 2 and 3 read validDateUnixTime with different
    /// label keys; any other type leaves the label unchanged.
    /// </summary>
    private void SetTimeDate(int type)
    {
        if (type == 1)
        {
            int time = XDate.GetRemainedTime(this.history.endDateUnixTime);
            time = time < 0 ? 0 : time;
            this.view.timeLimitLabel.text = CustomString.Formats(Localization.Get("CoopButton1_Detail_HelpTime"), XDate.ConvertTime2TimeText2(time));
        }
        else if (type == 2)
        {
            int time = XDate.GetRemainedTime(this.history.validDateUnixTime);
            time = time < 0 ? 0 : time;
            this.view.timeLimitLabel.text = CustomString.Formats(Localization.Get("CoopButton1_Detail_Log"), XDate.ConvertTime2TimeText2(time));
        }
        else if (type == 3)
        {
            int time = XDate.GetRemainedTime(this.history.validDateUnixTime);
            time = time < 0 ? 0 : time;
            this.view.timeLimitLabel.text = CustomString.Formats(Localization.Get("CoopButton1_Detail_LogReward"), XDate.ConvertTime2TimeText2(time));
        }
    }
    public void ResultAction()
    {
        //結果表示＝＞共闘リザルトへ
        GameCore.instance.StartCoroutine(GameCore.instance.LoadC<CoopController>().AfterResult(this.history));
    }
    /// <summary>
    /// 報酬情報
    /// </summary>
    public void RewardInfoAction()
    {
        GameCore.instance.StartCoroutine(GameCore.instance.LoadC<CoopController>().CoopInfo(this.history.Coop));
    }
    public void RetryAction()
    {
        // If the event disallows retries, the press ends with a single warning.
        if (!history.Coop.IsEnableRetry)
        {
            //リトライ不可
            WarningAction.CreateSingle(Localization.Get("CONFIRMATION"), Localization.Get("Warning_CoopRetryDetail_None"), Localization.Get("CLOSE"), 220);
            return;
        }

        int time = XDate.GetRemainedTime(this.history.endDateUnixTime);
        time = time < 0 ? 0 : time;
      
        // Once the deadline has passed, this press does not retry; it rebinds the main button so
        // the next press opens the result.
        if (time <= 0)
        {
            //募集済みだったら結果を見る
            GameView.UpdateButtonAction(this.view.buttonObj, ResultAction);
        }
        else
        {
            // Threshold for the limit notice. For example, 120 remaining against a threshold of
            // 300 appends the notice to the confirmation text.
            int time2 = MasterDefineModel.GetCoopWarningTime();
            //挑戦可能かを検査する=>可能
            if (UserModel.myUser.CoopUserStatus.CalcCoopNowCp >= this.history.Coop.retryCp)
            {
                // Enough CP means at least retryCp; confirming opens the battle confirmation, and
                // cancelling does nothing.
                var str = CustomString.Formats(Localization.Get("Warning_CoopRetryDetail"), this.history.Coop.retryCp);
                if(time < time2)
                {
                    str += Localization.Get("Warning_CoopRetryDetail_Limit");
                }

                WarningAction.CreateForConfirm(Localization.Get("Warning_CoopRetryTitle"), str, delegate {
                    GameCore.instance.StartCoroutine(GameCore.instance.LoadC<CoopController>().CoopBattleConfirm(this.history));
                }, () => { });
            }
            //回復アイテム操作へ誘導
            else {
                //回復アイテム操作へ誘導
                GameCore.instance.LoadC<CoopController>().RecoveryCpConfirm(delegate {
                    // When CP is short, the recovery prompt receives the clamped remaining time.
                    GameCore.instance.StartCoroutine(GameCore.instance.LoadC<CoopController>().RecoveryCp());
                }, time);
            }

        }
    }
}
