/*
 * Offers the revive choice and shows its stone cost from master data. OK starts ReserveRevive and
 * NG starts ConfirmRevive on the battle controller. Each runs on GameCore.instance, so it survives
 * this window destroying itself.
 */
using UnityEngine;

/// <summary>
/// 残りの命数が0の時に出てくるウィンドウ。復活できるかを決定する.
/// </summary>
public class ReviveConfirmAction : CommonWindowAction
{
    public static GameObject Create(int depth)
    {
        var obj = GameView.CreateObject("UI/Window/Warning", GameCore.instance.Main, depth);
        var act = CustomGameObject.AddComponentSafe<ReviveConfirmAction>(obj);
        // The main panel sits one above the given depth, and Init runs before PlayWindow.
        act.MainPanel.GetComponent<UIPanel>().depth = depth + 1;
		act.Init();
        act.PlayWindow();
        return obj;
    }

    protected override string Title {
        get { return Localization.Get("Warning_ReviveConfirmTitle"); }
    }

    protected override string Detail {
        get {
            // Read on each access; the shown cost is -1 when the master key is missing.
            var revive = MasterDefineModel.GetValueToInt("CONSUME_REVIVE_BATTLE", -1);
            return CustomString.Formats(Localization.Get("Warning_ReviveConfirmDetail"), revive, Localization.Get("STONE"));
        }
    }

    protected override string ButtonTextOK {
        get { return Localization.Get("YES"); }
    }
    protected override string ButtonTextNG {
        get { return Localization.Get("NO"); }
    }

    public override void ActionOK() {
        GameCore.instance.StartCoroutine(GameCore.instance.LoadC<Battle.QuizBattleController>().ReserveRevive());
        Destroy(this.gameObject);
    }
    public override void ActionNG() {
        GameCore.instance.StartCoroutine(GameCore.instance.LoadC<Battle.QuizBattleController>().ConfirmRevive());
        Destroy(this.gameObject);
    }
}
