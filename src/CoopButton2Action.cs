/*
 * Builds one list button, from the same CoopButton1 prefab, for another player's co-op help
 * request. Create stores the help model before UpdateUI, which fills the team name, entry counts,
 * reward, boss HP bar and ownership marks. UpdateUI also starts a one-second UniRx timer that
 * keeps the remaining-time label current while the object exists. A press either arms a warning or
 * opens the battle confirmation.
 */
using System;
using UniRx;
using UnityEngine;

public class CoopButton2Action : MonoBehaviour
{
    [SerializeField]
    private CoopButtonsView view = null;

    private CoopHelpModel help;

    public static GameObject Create(GameObject parent, CoopHelpModel help)
    {
        var obj = GameView.CreateObject("UI/Coop/CoopButton1", parent);
        if (obj == null)
        {
            return null;
        }
        // help must be set before UpdateUI, because every handler and the timer read this field.
        var act = obj.AddComponent<CoopButton2Action>();
        act.view = obj.GetComponent<CoopButtonsView>();
        act.help = help;
        act.UpdateUI();
        return obj;
    }
    public void UpdateUI()
    {
        this.view.playerNameLabel.text = this.help.helpTeamName;
        this.view.titleLabel.text =  this.help.Coop.title;
        this.view.entryLabel.text = CustomString.Formats(Localization.Get("CoopButton1_Entry_Log"), this.help.entryCount, this.help.Coop.maxEntries);
        {
            if (!CustomList.IsEmpty(this.help.Coop.DamageRewardList))
            {
                var lastStep = CustomList.GetLast(this.help.Coop.DamageRewardList);
                this.view.rewardDetailLabel.text = CustomString.Formats(Localization.Get("CoopButton1_RewardDetail"), lastStep.DisplayName);
                ItemIconAction.Create(this.view.rewardPos, lastStep);
            }
        }
        this.view.numCombatLabel.text = CustomString.Formats(Localization.Get("CoopButton1_PlayerInfo_NumCombat"), this.help.nowEntryCount);
        // Joining a help request shows a cost of 0 CP, and the help button stays disabled.
        this.view.SetUseCp(0);
        this.view.helpBtn.isEnabled = false;
        GameView.UpdateSlider(this.view.hpSlider, this.help.nowHp, this.help.maxHp);
        GameView.UpdateButtonAction(this.view.buttonObj, delegate {
            bool res = GameCore.instance.LoadC<CoopController>().CheckLimitBattleLogCount();
            if (res)
            {
                return;
            }
            // An ended or full request does not warn on this press; it rebinds the whole button
            // object so a later press warns, and closing the warning reloads co-op data with
            // argument 2. Ended is checked first, so a request that is both ended and full gets
            // the no-time message.
            if (this.help.IsEnd)
            {
                // エラー表示
                GameView.UpdateButtonAction(base.gameObject, delegate {
                    WarningAction.CreateSingle(Localization.Get("Warning_CoopHelpBattleTitle_No"), Localization.Get("Warning_CoopHelpBattleDetail_NoTime"), Localization.Get("CLOSE"), delegate {
                        GameCore.instance.StartCoroutine(GameCore.instance.LoadC<CoopController>().DataLoadAndTop(2));
                    }, 1000);
                });
            }
            else if (this.help.IsJoinMax)
            {
                // エラー表示
                GameView.UpdateButtonAction(base.gameObject, delegate {
                    WarningAction.CreateSingle(Localization.Get("Warning_CoopHelpBattleTitle_No"), Localization.Get("Warning_CoopHelpBattleDetail_NoEntry"), Localization.Get("CLOSE"), delegate {
                        GameCore.instance.StartCoroutine(GameCore.instance.LoadC<CoopController>().DataLoadAndTop(2));
                    }, 1000);
                });
            }
            else
            {
                GameCore.instance.StartCoroutine(GameCore.instance.LoadC<CoopController>().CoopBattleConfirm(this.help));
            }
        });
        GameView.UpdateButtonAction(this.view.detailBtn, delegate {
            GameCore.instance.StartCoroutine( GameCore.instance.LoadC<CoopController>().CoopInfo(this.help.Coop));
        });
        //ユーザー
        this.view.SetMark(this.help.userId == UserModel.myUser.userId, this.help.isGuildMember, this.help.isFriend);
        // Filled immediately so the label is correct before the first timer tick one second later.
        SetTimeDate();

        // AddTo ties the subscription to this GameObject, so the timer is disposed when the object
        // is destroyed.
        Observable.Interval(System.TimeSpan.FromSeconds(1)).Subscribe(_ => { SetTimeDate(); }).AddTo(this.gameObject);

        // モンスターの表示
        var enemy = this.help.Coop.TroopsEnemy();
        if (enemy != null)
        {
            var unit = enemy.masterUnit;
            if (unit != null)
            {
                MasterUnitDollAction.CreateCoop(this.view.unitParentObj, unit, 0, 0);
            }
        }
    }
    private void SetTimeDate()
    {
        int time = XDate.GetRemainedTime(this.help.endDateUnixTime);
        // Past deadlines clamp to 0, so -30 seconds shows as 0.
        time = time < 0 ? 0 : time;
        this.view.timeLimitLabel.text = CustomString.Formats(Localization.Get("CoopButton1_Detail_HelpTime"), XDate.ConvertTime2TimeText2(time));
    }
}
