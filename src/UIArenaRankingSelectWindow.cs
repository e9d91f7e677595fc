/*
 * Popup listing ranking start ranges plus an optional button for the player's own position, used
 * for both user and guild rankings. Each Create overload instantiates the prefab, forces every
 * panel to depth 1000 and defers Init and UpdateUI to OnStartAct. The caller sets OnSelectBtn
 * afterwards, and each button invokes it with the start rank it stands for.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UniRx;

public class UIArenaRankingSelectWindow : CommonWindowAction {
	[Serializable]
	public class View {
		public UIGrid grid;
	}
	[SerializeField]
	private View view;
	private int rankingGetStartNum;
	private UnityEngine.Events.UnityAction<int> onSelectBtn;

	public static UIArenaRankingSelectWindow Create(
		GameObject parent,
		List<int> startNumList,
		int num,
		UserRankingModel rankingData) {
		const int depth = 1000;
		var obj = GameView.CreateObject("UI/Arena/ArenaRankingSelectWindow", parent);
		GameView.SetUIPanelDepthAll(obj, depth);
		var act = obj.AddComponentSafe<UIArenaRankingSelectWindow>();
		act.rankingGetStartNum = num;
		act.OnStartAct.AddListener(() => {
			act.Init();
			act.UpdateUI(startNumList, rankingData);
		});

		act.PlayWindow();

		return act;
	}

	public static UIArenaRankingSelectWindow Create(
		GameObject parent,
		List<int> startNumList,
		int num,
		GuildRankingModel rankingData) {
		const int depth = 1000;
		var obj = GameView.CreateObject("UI/Arena/ArenaRankingSelectWindow", parent);
		GameView.SetUIPanelDepthAll(obj, depth);
		var act = obj.AddComponentSafe<UIArenaRankingSelectWindow>();
		act.rankingGetStartNum = num;
		act.OnStartAct.AddListener(() => {
			act.Init();
			act.UpdateUI(startNumList, rankingData);
		});

		act.PlayWindow();

		return act;
	}

	public UnityEngine.Events.UnityAction<int> OnSelectBtn {
		get { return onSelectBtn; }
		set { onSelectBtn = value; }
	}
	protected override string ButtonTextNG { get { return string.Empty; } }
	
	private void UpdateUI(List<int> startNumList, UserRankingModel myRankingData) {
		
		var isShowNum = false;
		foreach (var v in startNumList)
		{
			var startNum = v;
			var endNum = UIArenaRankingAction.GetRankingConfigData.RankingGetCount;
			// End ranks come from RankingGetCount. With a count of 50, start 1 gives 1 to 50,
			// while start 100 gives 100 to 150, because the count is added only above 1.
			if (startNum > 1) {
				endNum += v;
			}
			bool select = false;
			// isShowNum records whether any fixed range matches the current start rank.
			if (rankingGetStartNum == v) {
				select = true;
				isShowNum = true;
			}
			var button = ArenaRankingSelectButton.Create(view.grid.gameObject, startNum, endNum, select);
			// startNum is a per-iteration local, so each button's callback reports its own start
			// rank.
			button.OnBtn.AsObservable().Subscribe(_ => {
				OnSelectBtn.Invoke(startNum);
			})
				.AddTo(this.gameObject);
		}

		if (myRankingData != null && myRankingData.isActive)
		{
			// Starts the own-position page half a count above the player. With a count of 50, rank
			// 130 gives 105, and rank 10 gives -15, which is raised to 1.
			var num = myRankingData.rank - UIArenaRankingAction.GetRankingConfigData.RankingGetCount / 2;
			if (num <= 0) num = 1;
			bool select = false;
			// The own-position button is selected only when no fixed range was.
			if (!isShowNum) {
				select = !isShowNum;
			}
			var button = ArenaRankingSelectButton.Create(view.grid.gameObject, Localization.Get("ButtonArenaRankingSelect_Mode_Mine"), select);
			button.OnBtn.AsObservable().Subscribe(_ => {
				OnSelectBtn.Invoke(num);
			})
				.AddTo(this.gameObject);
		}
		view.grid.Reposition();
	}

	/// <summary>
	/// Same layout as the user overload, but reads rank and isActive from a GuildRankingModel.
	/// </summary>
	private void UpdateUI(List<int> startNumList, GuildRankingModel myRankingData) {

		var isShowNum = false;
		foreach (var v in startNumList)
		{
			var startNum = v;
			var endNum = UIArenaRankingAction.GetRankingConfigData.RankingGetCount;
			if (startNum > 1) {
				endNum += v;
			}
			bool select = false;
			if (rankingGetStartNum == v) {
				select = true;
				isShowNum = true;
			}
			var button = ArenaRankingSelectButton.Create(view.grid.gameObject, startNum, endNum, select);
			button.OnBtn.AsObservable().Subscribe(_ => {
				OnSelectBtn.Invoke(startNum);
			})
				.AddTo(this.gameObject);
		}

		if (myRankingData != null && myRankingData.isActive)
		{
			var num = myRankingData.rank - UIArenaRankingAction.GetRankingConfigData.RankingGetCount / 2;
			if (num <= 0) num = 1;
			bool select = false;
			if (!isShowNum) {
				select = !isShowNum;
			}
			var button = ArenaRankingSelectButton.Create(view.grid.gameObject, Localization.Get("ButtonArenaRankingSelect_Mode_Mine"), select);
			button.OnBtn.AsObservable().Subscribe(_ => {
				OnSelectBtn.Invoke(num);
			})
				.AddTo(this.gameObject);
		}
		view.grid.Reposition();
	}
}
