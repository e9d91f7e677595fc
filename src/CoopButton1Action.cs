/*
 * Builds one list button, from the shared CoopButton1 prefab, for a co-op event the player can
 * join. Create instantiates the prefab, adds this component, binds the view and fills it once
 * through UpdateUI, which blanks player fields, fills the HP bar and disables help. A press first
 * checks entry conditions, then Action chooses between the battle confirmation and the CP recovery
 * prompt.
 */
using System;
using UnityEngine;

public class CoopButton1Action : MonoBehaviour
{
    [SerializeField]
    private CoopButtonsView view = null;

    public static GameObject Create(GameObject parent, CoopMasterEventModel coop)
    {
        var obj = GameView.CreateObject("UI/Coop/CoopButton1", parent);
        // Returns null, with no component added, when the prefab cannot be created.
        if (obj == null)
        {
            return null;
        }
        var act = CustomGameObject.AddComponentSafe<CoopButton1Action>(obj);
        act.view = obj.GetComponent<CoopButtonsView>();
        act.UpdateUI(coop);
        return obj;
    }

    public void UpdateUI(CoopMasterEventModel coop)
    {
        this.view.titleLabel.text = coop.title;
        this.view.timeLimitLabel.text = CustomString.Formats(Localization.Get("CoopButton1_Detail_LimitTime"), XDate.ConvertTime2TimeText2(coop.time));
        {
            if (!CustomList.IsEmpty(coop.DamageRewardList))
            {
                // Only the last damage reward step is shown; with an empty list, the reward label
                // and icon keep their prefab state.
                var lastStep = CustomList.GetLast(coop.DamageRewardList);
                this.view.rewardDetailLabel.text = CustomString.Formats(Localization.Get("CoopButton1_RewardDetail"), lastStep.DisplayName);
                ItemIconAction.Create(this.view.rewardPos, lastStep);
            }
        }
        this.view.entryLabel.text = CustomString.Formats(Localization.Get("CoopButton1_Entry"), coop.maxEntries);
        this.view.SetUseCp(coop.cp);
        this.view.SetMark(false, false, false);
        this.view.playerNameLabel.text = string.Empty;
        this.view.numCombatLabel.text = string.Empty;
        this.view.helpBtn.isEnabled = false;
        GameView.UpdateSlider(this.view.hpSlider, 1, 1);

        //残り時間
        this.view.timeLabel.text = coop.TimeLeftText;
        // The time label is only switched on here, never off.
        if (!CustomString.IsNullOrEmpty(this.view.timeLabel.text))
        {
            this.view.timeLabel.gameObject.SetActive(true);
        }

        // モンスターの表示
        var enemy = coop.TroopsEnemy();
        if (enemy != null)
        {
            var unit = enemy.masterUnit;
            if (unit != null)
            {
                MasterUnitDollAction.CreateCoop(this.view.unitParentObj, unit, 0, 0);
            }
        }
        GameView.UpdateButtonAction(this.view.detailBtn, delegate {
            GameCore.instance.StartCoroutine( GameCore.instance.LoadC<CoopController>().CoopInfo(coop));
        });
        GameView.UpdateButtonAction(base.gameObject, delegate {
            // A non-null warning means an entry condition is unmet, so the press stops there.
            if (WarningCondintionAction.Create(1000, coop.conditionType, coop.conditionId) != null)
            {
                return;
            }
            Action(coop);
        });
    }
    public void Action(CoopMasterEventModel coop)
    {
        // A true result stops the press before any CP check.
        bool res = GameCore.instance.LoadC<CoopController>().CheckLimitBattleLogCount();
        if (res)
        {
            return;
        }
        //挑戦可能かを検査する=>可能
        if (UserModel.myUser.CoopUserStatus.CalcCoopNowCp >= coop.cp)
        {
            // CP is enough when the current amount is at least the event cost, for example 3 of 3.
            GameCore.instance.StartCoroutine(GameCore.instance.LoadC<CoopController>().CoopBattleConfirm(coop));
        }
        //回復アイテム操作へ誘導
        else
        {
            //回復アイテム操作へ誘導
            GameCore.instance.LoadC<CoopController>().RecoveryCpConfirm(delegate
            {
                // Passes int.MaxValue where CoopButton3Action.RetryAction passes the clamped
                // remaining time.
                GameCore.instance.StartCoroutine(GameCore.instance.LoadC<CoopController>().RecoveryCp());
            }, int.MaxValue);
        }

    }

}
