/*
 * Shows a network-error window. OK re-runs the request that failed and NG either closes or returns
 * to the title. The request is chosen by GameRetry.retryStatus, and its arguments come from
 * GameRetry.retryData. ActionOK casts retryData to the subclass that each status expects. A
 * missing or mismatched cast is handled per status: some statuses skip the call, some use default
 * arguments, and some open a back-to-title warning. Create runs Init and UpdateUI immediately,
 * before PlayWindow, rather than through the start event. The NG label and ActionNG both read
 * retryData.IsClose, so retryData is expected to be set whenever this window is shown.
 */
using UnityEngine;
using System.Collections.Generic;

public class RetryWindowAction : CommonWindowAction {

	/// <summary>
	/// Extra text shown under the standard message; empty means nothing is appended.
	/// </summary>
	private string tailDetail = string.Empty;
	public static GameObject Create(int depth, string detail = "") {
		GameObject gameObject = GameView.CreateObject("UI/Window/Warning", GameCore.instance.Main, depth);
		var act = gameObject.AddComponent<RetryWindowAction>();
		act.MainPanel.GetComponent<UIPanel>().depth = depth + 1;
		act.Init (detail);
		act.UpdateUI ();
		act.PlayWindow();
		return gameObject;
	}

	protected override string Title {
		get{ 
			return Localization.Get ("NET_ERROR");
		}
	}

	protected override string Detail {
		get{ 
			// The extra text follows a blank line only when it is non-empty; the default "" from
			// Create equals string.Empty, so no gap is added.
			return Localization.Get ("Warning_NetErrorDetail_2") + (tailDetail != string.Empty ? "\n\n" + tailDetail : string.Empty);
		}
	}

	protected override string ButtonTextOK {
		get{ 
			return Localization.Get ("RETRY");
		}
	}

	protected override string ButtonTextNG {
		get{ 
			// Uses the same IsClose check as ActionNG, so the label matches what NG will do.
			return GameRetry.retryData.IsClose () ? Localization.Get ("CLOSE") : Localization.Get ("GO_TITLE");
		}
	}

	public void UpdateUI(){
	}

	/// <summary>
	/// tailDetail is stored before the parameterless Init runs, so Detail already includes it from
	/// then on.
	/// </summary>
	public void Init(string detail){
		this.tailDetail = detail;
		Init();
	}

	/// <summary>
	/// Each status is tried in turn. A status with no branch does nothing but still reaches the
	/// closing call at the end.
	/// </summary>
	public override void ActionOK(){
		if (GameRetry.retryStatus == GameRetry.RetryStatus.ArenaBegin) {
			GameRetry.ArenaBeginRetryData data = GameRetry.retryData as GameRetry.ArenaBeginRetryData;
			// ArenaBegin, ArenaEnd, the quiz and coop statuses that carry data silently skip the
			// call when the cast fails.
			if (data != null) {
				GameCore.instance.StartCoroutine(GameCore.instance.LoadC<ArenaBattleController>().Execute(data.MasterArenaRank, data.UserParty));
			}
		}else if (GameRetry.retryStatus == GameRetry.RetryStatus.ArenaEnd) {
			GameRetry.TypeRetryData data = GameRetry.retryData as GameRetry.TypeRetryData;
			if (data != null) {
				GameCore.instance.StartCoroutine(GameCore.instance.LoadC<ArenaBattleController>().Result(data.Type));
			}
		}else if (GameRetry.retryStatus == GameRetry.RetryStatus.CoinDataLoad) {
			// CoinDataLoad falls back to type 0 and still loads when the data is missing.
			int type = 0;
			GameRetry.TypeRetryData data = GameRetry.retryData as GameRetry.TypeRetryData;
			if (data != null) {
				type = data.Type;
			}
			GameCore.instance.StartCoroutine(GameCore.instance.LoadC<CoinController>().LoadAndList(type));
		}else if (GameRetry.retryStatus == GameRetry.RetryStatus.CoinExecutePaymentPhase) {
			// Payment retry falls back to type 0 and id 0, and the call is still made.
			int type = 0;
			int id = 0;
			GameRetry.ExecutePaymentRetryData data = GameRetry.retryData as GameRetry.ExecutePaymentRetryData;
			if (data != null) {
				type = data.Type;
				id = data.Id;
			}
			GameCore.instance.StartCoroutine(GameCore.instance.LoadC<CoinController>().ExecutePaymentPhase(type, id));
		}else if (GameRetry.retryStatus == GameRetry.RetryStatus.ComposeExecute) {
			GameCore.instance.StartCoroutine(GameCore.instance.LoadC<ComposeController>().UnitCompose());
		}else if (GameRetry.retryStatus == GameRetry.RetryStatus.LimitBreak) {
			// Without data, limit break is still called, with a null unit and an empty material
			// list.
			UserUnitModel userUnit = null;
			List<int> selectMaterialList = new List<int>();
			GameRetry.UnitLimitBreakRetryData data = GameRetry.retryData as GameRetry.UnitLimitBreakRetryData;
			if (data != null) {
				userUnit = data.UserUnit;
				selectMaterialList = data.SelectMaterialList;
			}
			GameCore.instance.StartCoroutine(GameCore.instance.LoadC<ComposeController>().UnitLimitBreak(userUnit, selectMaterialList));
		}else if (GameRetry.retryStatus == GameRetry.RetryStatus.DungeonEnd) {
			// DungeonEnd falls back to type 0 and still calls End.
			int type = 0;
			GameRetry.TypeRetryData data = GameRetry.retryData as GameRetry.TypeRetryData;
			if (data != null) {
				type = data.Type;
			}
			GameCore.instance.StartCoroutine(GameCore.instance.LoadC<DungeonController>().End(type));
		}else if (GameRetry.retryStatus == GameRetry.RetryStatus.EvolutionExecute) {
			GameCore.instance.StartCoroutine(GameCore.instance.LoadC<EvolutionController>().Execute());
		}else if (GameRetry.retryStatus == GameRetry.RetryStatus.ItemUserForUser) {
			// This status reuses TypeRetryData, with Type holding the master item id.
			int masterItemId = 0;
			GameRetry.TypeRetryData data = GameRetry.retryData as GameRetry.TypeRetryData;
			if (data != null) {
				masterItemId = data.Type;
				GameCore.instance.StartCoroutine(GameCore.instance.LoadC<ItemController>().ItemUsed(masterItemId));
			}else {
				// When the data is missing, a back-to-title warning is opened instead;
				// OrganizeParty, TownCompose, UnitSell, WorldHelper and WorldExecute do the same.
				WarningBackTitleAction.Create(WarningBackTitleAction.PrefabDepth.Indicator, string.Empty);
			}
		}else if (GameRetry.retryStatus == GameRetry.RetryStatus.OrganizeParty) {
			GameRetry.PartyOrganizeRetryData data = GameRetry.retryData as GameRetry.PartyOrganizeRetryData;
			if (data != null) {
				GameCore.instance.StartCoroutine(GameCore.instance.LoadC<PartyController>().OrganizeParty(data.Number, data.Type, data.EquipJsonText, data.UnitJsonText));
			}else {
				WarningBackTitleAction.Create(WarningBackTitleAction.PrefabDepth.Indicator, string.Empty);
			}
		}else if (GameRetry.retryStatus == GameRetry.RetryStatus.TownCompose) {
			MasterComposeItemModel composeItemMaster = null;
			int count = 0;
			GameRetry.TownComposeRetryData data = GameRetry.retryData as GameRetry.TownComposeRetryData;
			if (data != null) {
				composeItemMaster = data.MasterComposeItem;
				count = data.Count;
				GameCore.instance.StartCoroutine(GameCore.instance.LoadC<TownController>().ComposeExecuteMulti (composeItemMaster, count));
			}else {
				WarningBackTitleAction.Create(WarningBackTitleAction.PrefabDepth.Indicator, string.Empty);
			}
		}else if (GameRetry.retryStatus == GameRetry.RetryStatus.UnitSell) {
			GameRetry.UnitSellRetryData data = GameRetry.retryData as GameRetry.UnitSellRetryData;
			if (data != null) {
				GameCore.instance.StartCoroutine(GameCore.instance.LoadC<UnitSellController>().UnitSell(data.SellIdList));
			}else {
				WarningBackTitleAction.Create(WarningBackTitleAction.PrefabDepth.Indicator, string.Empty);
			}
		}else if (GameRetry.retryStatus == GameRetry.RetryStatus.WorldHelper) {
			GameRetry.WorldHelpwerRetryData data = GameRetry.retryData as GameRetry.WorldHelpwerRetryData;
			if (data != null) {
				GameCore.instance.StartCoroutine(GameCore.instance.LoadC<WorldController>().Helper (data.MasterDungeon));
			}else {
				WarningBackTitleAction.Create(WarningBackTitleAction.PrefabDepth.Indicator, string.Empty);
			}
		}else if (GameRetry.retryStatus == GameRetry.RetryStatus.WorldExecute) {
			int type = GameValue.selectParty;
			int masterDungeonId = 0;
			// The dungeon is started only when both Type and MasterDungeonId come from the retry
			// data.
			GameRetry.ExecuteDungeonRetryData data = GameRetry.retryData as GameRetry.ExecuteDungeonRetryData;
			if (data != null) {
				type = data.Type;
				masterDungeonId = data.MasterDungeonId;
				GameCore.instance.StartCoroutine(GameCore.instance.LoadC<WorldController>().Execute (type, masterDungeonId));
			}else {
				WarningBackTitleAction.Create(WarningBackTitleAction.PrefabDepth.Indicator, string.Empty);
			}
		}else if (GameRetry.retryStatus == GameRetry.RetryStatus.QuizBattleExecute) {
			GameRetry.QuizBattleExecuteRetryData data = GameRetry.retryData as GameRetry.QuizBattleExecuteRetryData;
			if (data != null) {
				GameCore.instance.StartCoroutine(GameCore.instance.LoadC<Battle.QuizBattleController>().Execute(data.MasterQuest));
			}
		}else if (GameRetry.retryStatus == GameRetry.RetryStatus.QuizBattleResult) {
			GameRetry.QuizBattleResultRetryData data = GameRetry.retryData as GameRetry.QuizBattleResultRetryData;
			if (data != null) {
				GameCore.instance.StartCoroutine(GameCore.instance.LoadC<Battle.QuizBattleController>().Result(data.ResultType));
			}
		}else if (GameRetry.retryStatus == GameRetry.RetryStatus.QuizBattleReserveRevive) {
			// ReserveRevive, Revive, WatchAdVideo, ComposeExecute, EvolutionExecute and
			// CoopRecoveryCp take no data, so they run whatever retryData holds.
			GameCore.instance.StartCoroutine(GameCore.instance.LoadC<Battle.QuizBattleController>().ReserveRevive());
		}else if (GameRetry.retryStatus == GameRetry.RetryStatus.QuizBattleRevive) {
			GameCore.instance.StartCoroutine(GameCore.instance.LoadC<Battle.QuizBattleController>().Revive());
		}else if (GameRetry.retryStatus == GameRetry.RetryStatus.WatchAdVideo) {
			GameCore.instance.StartCoroutine(GameCore.instance.LoadC<AdVideoController>().WatchAdVideReward());
		}else if (GameRetry.retryStatus == GameRetry.RetryStatus.BattleCoopBattleEnd) {
			GameRetry.TypeRetryData data = GameRetry.retryData as GameRetry.TypeRetryData;
			if (data != null) {
				GameCore.instance.StartCoroutine(GameCore.instance.LoadC<Battle.QuizBattleCoopController>().BattleEnd(data.Type));
			}
		}else if (GameRetry.retryStatus == GameRetry.RetryStatus.BattleCoopResult) {
			GameRetry.TypeRetryData data = GameRetry.retryData as GameRetry.TypeRetryData;
			if (data != null) {
				GameCore.instance.StartCoroutine(GameCore.instance.LoadC<Battle.QuizBattleCoopController>().BattleResult(data.Type));
			}
		}else if (GameRetry.retryStatus == GameRetry.RetryStatus.CoopSearchRoom) {
			// Room search retries with the text held in StringRetryData.
			GameRetry.StringRetryData data = GameRetry.retryData as GameRetry.StringRetryData;
			if (data != null) {
				GameCore.instance.StartCoroutine(GameCore.instance.LoadC<CoopController>().SearchRoom(data.Text));
			}
		}else if (GameRetry.retryStatus == GameRetry.RetryStatus.CoopAfterResult) {
			GameRetry.CoopAfterResultRetryData data = GameRetry.retryData as GameRetry.CoopAfterResultRetryData;
			if (data != null) {
				GameCore.instance.StartCoroutine(GameCore.instance.LoadC<CoopController>().AfterResult(data.CoopHistory));
			}
		}else if (GameRetry.retryStatus == GameRetry.RetryStatus.CoopSendHelp) {
			// SendHelp receives Value1 and Value2 from ValuesRetryData in that order.
			GameRetry.ValuesRetryData data = GameRetry.retryData as GameRetry.ValuesRetryData;
			if (data != null) {
				GameCore.instance.StartCoroutine(GameCore.instance.LoadC<CoopController>().SendHelp(data.Value1, data.Value2));
			}
		}else if (GameRetry.retryStatus == GameRetry.RetryStatus.CoopExecute) {
			GameRetry.CoopExecuteRetryData data = GameRetry.retryData as GameRetry.CoopExecuteRetryData;
			if (data != null) {
				GameCore.instance.StartCoroutine(GameCore.instance.LoadC<CoopController>().Execute(data.Coop, data.PartyNumber));
			}
		}else if (GameRetry.retryStatus == GameRetry.RetryStatus.CoopExecuteJoin) {
			GameRetry.CoopExecuteJoinRetryData data = GameRetry.retryData as GameRetry.CoopExecuteJoinRetryData;
			if (data != null) {
				GameCore.instance.StartCoroutine(GameCore.instance.LoadC<CoopController>().ExecuteJoin(data.CoopHelp, data.PartyNumber));
			}
		}else if (GameRetry.retryStatus == GameRetry.RetryStatus.CoopExecuteRetry) {
			GameRetry.CoopExecuteRetryRetryData data = GameRetry.retryData as GameRetry.CoopExecuteRetryRetryData;
			if (data != null) {
				GameCore.instance.StartCoroutine(GameCore.instance.LoadC<CoopController>().ExecuteRetry(data.CoopHistory, data.PartyNumber));
			}
		}else if (GameRetry.retryStatus == GameRetry.RetryStatus.CoopRecoveryCp) {
			GameCore.instance.StartCoroutine(GameCore.instance.LoadC<CoopController>().RecoveryCp());
		}
		// Calls the base NG handler directly rather than this class's ActionNG, so a retry never
		// triggers the go-to-title step.
		base.ActionNG();
	}

	public override void ActionNG(){
		// Returns to the title unless the retry data says the window should only close.
		if (!GameRetry.retryData.IsClose ()) {
			GameCore.instance.StartCoroutine (GameCore.instance.LoadC<MainController> ().Title ());
		}
		base.ActionNG ();
	}
}
