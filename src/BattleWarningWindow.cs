/*
 * Builds the warning windows that let the player continue or give up an unfinished battle,
 * dungeon, ranking battle or co-op battle. Each Create method instantiates a prefab under
 * GameCore.instance.Main and attaches this component. It wires OK to a continue action and NG to a
 * give-up action, then calls UpdateConfirmButton and PlayWindow. Continue actions start the
 * matching controller coroutine on GameCore.instance. Give-up actions open a second OK/NG
 * confirmation, whose OK ends the battle and whose cancel runs an empty callback. Every action
 * closes this window after starting its follow-up.
 */
using System;
using UnityEngine;

/// <summary>
/// バトル入れ直し警告ウインドウ
/// </summary>
public class BattleWarningWindow : CommonWindowAction
{
    /// <summary>
    /// Both button text overrides return empty strings, so this class supplies no button labels of
    /// its own.
    /// </summary>
    protected override string ButtonTextNG {
        get { return string.Empty; }
    }

    protected override string ButtonTextOK {
        get { return string.Empty; }
    }

    // ----------------------------------------------------------
    // 入れ直し警告
    // ----------------------------------------------------------
	public static GameObject CreateForBattleRetry()
	{
		// The battle, ranking and co-op windows share this prefab; the dungeon window loads its
		// own.
		var obj = GameView.CreateObject("UI/Window/BattleWarning", GameCore.instance.Main, 1000);
		var window = CustomGameObject.AddComponentSafe<BattleWarningWindow>(obj);
		window.callbackNG = window.ActionBattleRetryNG;
        window.callbackOK = window.ActionBattleRetryOK;
		window.UpdateConfirmButton();
		window.PlayWindow();
		return(obj);
	}

	private void ActionBattleRetryNG()
	{
        // A failure in Load2 is only logged, so the dungeon end request still starts even if
        // restoring the saved battle throws.
        GameCore.Callback actOk = () => {
			try {
				GameBattle.Load2();
			} catch (Exception e) {
				Debug.Log(e);
            }
            GameCore.instance.StartCoroutine(GameCore.instance.LoadC<DungeonController>().End(2, -1));
        };
        GameCore.Callback actCancel = () => {
        };
        // The cancel callback is empty and this window is closed right after, so cancelling the
        // confirmation starts nothing and does not bring this warning back.
        WarningAction.CreateOkAndNg(
            Localization.Get("WARNING"),
            Localization.Get("Warning_BattleRetryConfirmDetail"),
            actOk, actCancel,
            1000);
        ActionClose();
    }

	private void ActionBattleRetryOK()
	{
        // With an active quest the quiz battle is started again; otherwise the player is sent to
        // the home screen.
        if (UserModel.myUser.UserQuestAction.IsQuest)
        {
            GameCore.instance.StartCoroutine(GameCore.instance.LoadC<Battle.QuizBattleController>().BattleStart());
        }
        else
        {
            GameCore.instance.StartCoroutine(GameCore.instance.LoadC<HomeController>().MainFromNonTitle());
        }
        ActionClose();
    }

    // ----------------------------------------------------------
    // ダンジョン入れ直し警告ウインドウ
    // ----------------------------------------------------------
	public static GameObject CreateForDungeonRetry()
	{
		var obj = GameView.CreateObject("UI/Window/DungeonWarning", GameCore.instance.Main, 1000);
		var window = CustomGameObject.AddComponentSafe<BattleWarningWindow>(obj);
		window.callbackNG = window.ActionDungeonRetryNG;
        window.callbackOK = window.ActionDungeonRetryOK;
        window.UpdateConfirmButton();
        window.PlayWindow();
		return(obj);
	}

    private void ActionDungeonRetryOK()
    {
        GameCore.instance.StartCoroutine(GameCore.instance.LoadC<DungeonController>().Lobby());
        ActionClose();
    }

    private void ActionDungeonRetryNG()
    {
        // Opens the same give-up confirmation as the battle window, through the shared static
        // builder, before this window closes.
        CreateForRetireConfirm();
        ActionClose();
    }

    /// <summary>
    /// Being public and static, it can be called without a window instance; it returns the object
    /// created by CreateOkAndNg.
    /// </summary>
    public static GameObject CreateForRetireConfirm()
    {
        GameCore.Callback actOk = () => {
            try {
				GameBattle.Load2();
			} catch (Exception e) {
				Debug.Log(e);
            }
            GameCore.instance.StartCoroutine(GameCore.instance.LoadC<DungeonController>().End(2, -1));
        };
        GameCore.Callback actCancel = () => {
        };
        return WarningAction.CreateOkAndNg(
            Localization.Get("WARNING"),
            Localization.Get("Warning_BattleRetryConfirmDetail"),
            actOk, actCancel,
            1000);
    }

    // ----------------------------------------------------------
    // ランキング入れ直し警告
    // ----------------------------------------------------------
	public static GameObject CreateForBattleArenaRetry()
	{
		var obj = GameView.CreateObject("UI/Window/BattleWarning", GameCore.instance.Main, 1000);
		var window = CustomGameObject.AddComponentSafe<BattleWarningWindow>(obj);
		window.callbackNG = window.ActionBattleArenaRetryNG;
		window.callbackOK = window.ActionBattleArenaRetryOK;
		window.UpdateConfirmButton();
		window.PlayWindow();
		return(obj);
	}

	private void ActionBattleArenaRetryNG()
	{
        GameCore.Callback actOk = () => {
            GameCore.instance.StartCoroutine(GameCore.instance.LoadC<ArenaBattleController>().Result(-1));
        };
        GameCore.Callback actCancel = () => {
        };
        WarningAction.CreateOkAndNg(
            Localization.Get("CONFIRMATION"),
            Localization.Get("Warning_BattleRetryConfirmDetail"),
            actOk, actCancel,
            1000);
		ActionClose();
	}

	private void ActionBattleArenaRetryOK()
	{
		var now = UserModel.myUser.UserArenaStatus.nowMasterArenaRank;
        // Without an initial save, battle data for the current arena rank is fetched first; with
        // one, BattleStart is called directly for that rank.
        if (!GameBattle.CheckInitSave()) {
            GameCore.instance.StartCoroutine(GameCore.instance.LoadC<ArenaBattleController>().GetBattleData(now));
        } else {
			GameCore.instance.StartCoroutine(GameCore.instance.LoadC<ArenaBattleController>().BattleStart(now, null, false));
		}
		ActionClose();
	}

	// ----------------------------------------------------------
    // 対戦入れ直し警告
    // ジョインの時は生成しない
    // ----------------------------------------------------------
	public static GameObject CreateForBattleCoopRetry()
    {
        // Callers must handle a null return, which happens whenever the user is not in co-op.
        if (!UserModel.myUser.IsCoop) return null;

        var obj = GameView.CreateObject("UI/Window/BattleWarning", GameCore.instance.Main, 1000);
		var window = CustomGameObject.AddComponentSafe<BattleWarningWindow>(obj);
		window.callbackNG = window.ActionBattleCoopRetryNG;
		window.callbackOK = window.ActionBattleCoopRetryOK;
		window.UpdateConfirmButton();
        // If the prefab has a Detail2 child, it is shown and the default detail label is hidden;
        // without it, the default label stays visible.
        var detail2 = CustomGameObject.FindChild(window.Window, "Detail2");
        if (detail2 != null) {
            detail2.SetActive(true);

            // CoopBattleWarningWindowの詳細文の親文をアクティブになってない子文に置き換える
            // 勝利時におじゃま文は非表示になってしまう為
            window.DetailLabel.gameObject.SetActive(false);
        }
		window.PlayWindow();
		return(obj);
	}

	private void ActionBattleCoopRetryNG()
	{
        GameCore.Callback actOk = () => {
            GameCore.instance.StartCoroutine(GameCore.instance.LoadC<Battle.QuizBattleCoopController>().BattleEnd(-1));
        };
        GameCore.Callback actCancel = () => {
        };
        WarningAction.CreateOkAndNg(
            Localization.Get("CONFIRMATION"),
            Localization.Get("Warning_BattleRetryConfirmDetail"),
            actOk, actCancel,
            1000);
		ActionClose();
	}

	private void ActionBattleCoopRetryOK()
	{
        // IsCoop is checked again when the button is pressed; if it no longer holds, the player
        // goes home instead of restarting the co-op battle.
        if (UserModel.myUser.IsCoop) {
			var now = UserModel.myUser.CoopUserAction.CoopMasterEvent;
			GameCore.instance.StartCoroutine(GameCore.instance.LoadC<Battle.QuizBattleCoopController>().BattleStart(now, false));
        } else {
			GameCore.instance.StartCoroutine(GameCore.instance.LoadC<HomeController>().MainFromNonTitle());
        }
		ActionClose();
	}
}
