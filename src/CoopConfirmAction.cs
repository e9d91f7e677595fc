/*
 * A confirmation before starting a coop battle, reusing the DungeonConfirm prefab and its
 * DungeonConfirmView. Create hands one object to Setting, which sorts it by type into an event,
 * help or history field. ActionOK checks the selected party and then starts Execute, ExecuteJoin
 * or ExecuteRetry on CoopController to match. It then destroys the window.
 */
using UnityEngine;

/// <summary>
/// 出撃確認
/// </summary>
public class CoopConfirmAction : DungeonConfirmAction
{
    private CoopMasterEventModel masterEvent;
    private CoopHelpModel help;
    private CoopHistoryModel history;

    /// <summary>
    /// 生成
    /// </summary>
    public static GameObject Create(GameObject parent, object obj, int depth)
    {
        var go = GameView.CreateObject("UI/Window/DungeonConfirm", parent, depth);
        CoopConfirmAction act = go.AddComponentSafe<CoopConfirmAction>();
        act.view = go.GetComponent<DungeonConfirmView>();
        act.MainPanel.GetComponent<UIPanel>().depth = depth + 1;
        act.Init();
        act.Setting(obj);
        act.UpdateUI();
        act.PlayWindow();
        return go;
    }

    public void Setting(object obj)
    {
        // Each field is non-null only when obj is of that type; an object of any other type leaves
        // all three null.
        this.masterEvent = obj as CoopMasterEventModel;
        this.help = obj as CoopHelpModel;
        this.history = obj as CoopHistoryModel;
    }

    protected override string Detail
    {
        get
        {
            // The "none" text is shown when no party is selected or the selected party fails
            // CheckParty, matching the cases in which ActionOK refuses to act.
            if (UserPartyModels.Instance.GetNowSelect() == null) return Localization.Get("DungeonConfirm_Window_Detail_None");
            if (!UserPartyModels.Instance.GetNowSelect().CheckParty()) return Localization.Get("DungeonConfirm_Window_Detail_None");
            return Localization.Get("DungeonConfirm_Window_Detail_Coop");
        }
    }

    protected override string ButtonTextOK { get { return Localization.Get("YES"); } }

    public override void ActionOK()
    {
        // With no valid party OK returns early, so the window stays open.
        if (UserPartyModels.Instance.GetNowSelect() == null) return;
        if (!UserPartyModels.Instance.GetNowSelect().CheckParty()) return;

        // The index comes from GameValue.selectParty, while the validity checks above use
        // GetNowSelect.
        int partyIndex = GameValue.selectParty;
        // The checks run in the order event, help, history; if all are null nothing is started,
        // but the window is still destroyed.
        if (masterEvent != null)
        {
            GameCore.instance.StartCoroutine(GameCore.instance.LoadC<CoopController>().Execute(masterEvent, partyIndex));
        }
        else if (help != null)
        {
            GameCore.instance.StartCoroutine(GameCore.instance.LoadC<CoopController>().ExecuteJoin(help, partyIndex));
        }
        else if (history != null)
        {
            GameCore.instance.StartCoroutine(GameCore.instance.LoadC<CoopController>().ExecuteRetry(history, partyIndex));
        }
        GameObject.Destroy(this.gameObject);
    }
}
