/*
 * Builds an arena ranking screen from ArenaRankingDataModel.Instance.UserList. StartInit fills the
 * update-interval note, wires the header buttons, then starts a coroutine that adds one row per
 * user into view.grid. It also preloads the ranking detail prefab in the background and sends the
 * header back action to ArenaController.Top.
 */
using System.Collections;
using System.Collections.Generic;
using UniRx;
using UnityEngine;
using UnityEngine.Events;
public class UIArenaRankRankingAction : CommonUIAction {
	[SerializeField]
	private UIArenaRankingView view;

	protected override void StartInit() {
		base.StartInit();
		if (view.updateTimeLabel != null) {
			view.updateTimeLabel.text = Localization.Get("ArenaRanking_Header_Note").Formats(XDate.ConvertTime2Text(MasterDefineModel.GetArenaRankingUpdateIntervalTime()));
		}
		UpdateButton();
		UpdateList();
		SettingTitle(GetTitleName());
		// Runs on GameCore rather than on this component, so the load continues even if this
		// screen is destroyed.
		GameCore.instance.StartCoroutine(AsyncLoadPrefabs());
		onHeaderBacked = () => GameCore.instance.StartCoroutine(GameCore.instance.LoadC<ArenaController>().Top());
	}
	private void UpdateList() {
		var list = ArenaRankingDataModel.Instance.UserList;
		if (view.none != null) {
			view.none.SetActive(list.IsEmpty());
		}
		if (list.IsEmpty()) {
			return;
		}
		StartCoroutine(CorUpdateList(list));
	}
	private void UpdateButton() {
		if (view.infoBtn != null) {
			GameView.UpdateButtonAction(view.infoBtn.gameObject, () => GameCore.instance.StartCoroutine(GameCore.instance.LoadC<ArenaController>().ArenaWebView()));
		}
		if (view.rankingSelectLabel != null) {
			view.rankingSelectLabel.text = Localization.Get("ArenaRankingDetail_Rank01_Text").Formats(UIArenaRankingAction.RankingGetStartNum);
		}
		if (view.rankingSelectBtn != null) {
			GameView.UpdateButtonAction(view.rankingSelectBtn.gameObject, () => { });
		}
	}
	/// <summary>
	/// rankingNum only counts rows, and each row's shown rank comes from user.RankingNum. After the
	/// first row it becomes 2, so the scroll view is reset exactly once. Every later row only
	/// repositions the grid.
	/// </summary>
	private IEnumerator CorUpdateList(List<ArenaRankingDataModel.UserRankingDatas> rankingList) {
		int rankingNum = 1;
		var parent = view.grid.gameObject;
		foreach (var user in rankingList) {
			ArenaRankingButtonAction.CreateRank(parent, user, user.RankingNum);
			
			++rankingNum;
			view.grid.Reposition();
			if (rankingNum <= 2) {
				view.scrollView.ResetPosition();
			}
			
			// Yielding here spreads row creation over frames, one row per frame.
			yield return null;
		}
	}
	private IEnumerator AsyncLoadPrefabs() {
		yield return null;
		var req = Resources.LoadAsync("UI/Arena/ArenaRankingDetail");
		while(!req.isDone) {
			yield return null;
		}
		Debug.Log("{0}完了！".Formats(req.asset.name));
	}
	public override string GetTitleName() {
		return Localization.Get("ArenaRankRanking_Header_Title");
	}
	public override int GetFooterType() {
		return FooterType.Quest;
	}
}
