/*
 * Shows the arena ranking for the current period or, when the incoming ArenaRankingSceneDataPack
 * has IsOld set, for the previous one. StartInit reads that pack, picks the matching
 * UserRankingModel from MyUserRankingModels and sets the header text. It then builds rows from a
 * copy of ArenaRankingDataModel.Instance.UserList in a coroutine. The range button opens
 * UIArenaRankingSelectWindow with the shared RankingConfigData and RankingGetStartNum, and a
 * chosen start rank reloads the ranking through ArenaController with the same isOld flag.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UniRx;
using Transition;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;

/// <summary>
/// ランキング.
/// </summary>
public class UIArenaRankingAction : CommonUIAction {
	[SerializeField]
	private UIArenaRankingView view;
	
	/// <summary>
	/// Static defaults shared by every instance and read by UIArenaRankingSelectWindow.
	/// ShowRankingNumList holds the start ranks offered as buttons (1, 50, 100, 1000), and
	/// RankingGetCount is added to a start rank to give a button's end rank.
	/// </summary>
	[Serializable]
	public class RankingConfigData
	{
		public int RankingGetCount;
		public List<int> ShowRankingNumList;

		public RankingConfigData()
		{
			RankingGetCount = 50;

			ShowRankingNumList = new List<int>();
			ShowRankingNumList.Add(1);
			ShowRankingNumList.Add(50);
			ShowRankingNumList.Add(100);
			ShowRankingNumList.Add(1000);
		}
	}
	private static RankingConfigData _rankingConfigData = new RankingConfigData();
	/// <summary>
	/// Start rank shown in rankingSelectLabel and marked as selected in the select window;
	/// UIArenaRankRankingAction reads it too.
	/// </summary>
	public static int RankingGetStartNum = 1;
	public static RankingConfigData GetRankingConfigData { get { return _rankingConfigData; } }

	private bool isOld = false;
	private UserRankingModel userRanking;

	/// <summary>
	/// Captures the active scene name when constructed, so it must be built before leaving the
	/// scene that should become PreviousGameScene.
	/// </summary>
	public class ArenaRankingSceneDataPack : SceneDataPack
	{
		private readonly string _prevGameScenes;

		public ArenaRankingSceneDataPack(bool isOld)
		{
			_prevGameScenes = SceneManager.GetActiveScene().name;
			IsOld = isOld;
		}

		public bool IsOld { get; set; }

		public override string PreviousGameScene {
			get { return _prevGameScenes; }
		}
		
		public override string[] PreviousAdditiveScene { get { return null; } }
	}
	
	protected override void StartInit() {
		base.StartInit();
		// A pack of any other type, or no pack, leaves isOld false and shows the current ranking.
		var pack = Transition.SceneLoader.PreviousSceneData as ArenaRankingSceneDataPack;
		if (pack != null) {
			isOld = pack.IsOld;
		}

		if (isOld)
		{
			userRanking = MyUserRankingModels.Instance.GetPrevRankingData;

			if (view.updateTimeLabel != null) {
				view.updateTimeLabel.text = string.Empty;
			}
		}
		else
		{
			userRanking = MyUserRankingModels.Instance.GetNowRankingData;

			if (view.updateTimeLabel != null) {
				view.updateTimeLabel.text = Localization.Get("ArenaRanking_Header_Note").Formats(XDate.ConvertTime2Text(MasterDefineModel.GetArenaRankingUpdateIntervalTime()));
			}
		}

		UpdateButton();
		UpdateList();
		SettingTitle(GetTitleName());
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
		
		// Iterates a copy, so later changes to the model's list do not disturb the running
		// coroutine.
		var tmp = new List<ArenaRankingDataModel.UserRankingDatas>(list);
		
		StartCoroutine(CorUpdateList(tmp));
	}

	private void UpdateButton() {
		if (view.infoBtn != null) {
			GameView.UpdateButtonAction(view.infoBtn.gameObject, ()=> GameCore.instance.StartCoroutine(GameCore.instance.LoadC<ArenaController>().ArenaWebView()));
		}

		if (view.rankingSelectLabel != null) {
			view.rankingSelectLabel.text = Localization.Get("ArenaRankingDetail_Rank01_Text").Formats(RankingGetStartNum);
		}
		if (view.rankingSelectBtn != null) {
			GameView.UpdateButtonAction(view.rankingSelectBtn.gameObject,
			                            () =>
			                            {
				var window = UIArenaRankingSelectWindow.Create(GameCore.instance.Main, GetRankingConfigData.ShowRankingNumList, RankingGetStartNum, userRanking);
				window.OnSelectBtn = (num) => {
					GameCore.instance.StartCoroutine(GameCore.instance.LoadC<ArenaController>().LoadAndRanking(num, isOld));
				};
			}
			);
		}
	}

	private IEnumerator CorUpdateList(List<ArenaRankingDataModel.UserRankingDatas> rankingList) {
		int rankingNum = 1;

		// isOwn is true while the player's own row is still ahead. Until that row is created the
		// loop does not yield, so every row up to it is built in a single frame.
		bool isOwn = false;
		foreach (var v in rankingList) {
			if (v.UserId == UserModel.myUser.userId) {
				isOwn = true;
				break;
			}
		}

		foreach (var user in rankingList) {
			var act = ArenaRankingButtonAction.Create(view.grid.gameObject, user, user.RankingNum);

			++rankingNum;
			view.grid.Reposition();
			if (rankingNum <= 2) {
				view.scrollView.ResetPosition();
			}

			if (act.IsOwn) {
				// Centers the own row after a 0.1 s timer. AddTo drops the timer if this
				// GameObject is destroyed first. Clearing isOwn restores one yield per row.
				Observable.Timer(TimeSpan.FromSeconds(0.1f)).Subscribe(_ => {
					UIScrollViewCustom.SetCenterTarget(view.scrollView, act.gameObject.transform, 0.5f);
				})
					.AddTo(this.gameObject);
				isOwn = false;
			}

			if (!isOwn)
			{
				yield return null;
			}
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
		if (isOld)
		{
			return Localization.Get("ArenaRanking_Header_Title_Pre");
		}
			return Localization.Get("ArenaRanking_Header_Title");
	}

	public override int GetFooterType() {
		return FooterType.Quest;
	}

}
