/*
 * Builds and fills the player profile window: a static factory instantiates the prefab, sets its
 * panel depth and, once the window's start event fires, runs Init and then UpdateUI. UpdateUI
 * copies the current user's name, ids, rank, experience gap, titles and dungeon score into the
 * labels. It also wires the rename, copy and title-change buttons, and subscribes to rename and
 * title-change events so those labels refresh later. It then sums right answers across all major
 * categories and passes the same category list to UpdateList, which spawns one achievement row per
 * category and marks the best and worst ones.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UniRx;

public class UIUserInfoWindowAction : CommonWindowAction 
{
	/// <summary>
	/// Widget references assigned in the inspector; any of them may be left empty, and every use
	/// below is guarded by a null check, so a prefab that lacks a widget just skips it.
	/// </summary>
	[SerializeField]
	View view;

	/// <summary>
	/// Returns the GameObject rather than the component; Init and UpdateUI are deferred to
	/// OnStartAct so the labels are filled only once the window starts, and PlayWindow is called
	/// after that listener is registered.
	/// </summary>
	public static GameObject Create(int depth)
	{
		GameObject obj = GameView.CreateObject("UI/UserInfo/UserInfoWindow", GameCore.instance.Main);
		UIUserInfoWindowAction act = obj.AddComponentSafe<UIUserInfoWindowAction>();
		obj.SetUIPanelDepthAll(depth);

		act.OnStartAct.AddListener(() =>
		{
			act.Init();
			act.UpdateUI();
		});
		act.PlayWindow();
		return obj;
	}

	public void UpdateUI()
	{
		if(view.playerName != null)
		{
			view.playerName.text = UserModel.myUser.displayName;
		}

		if(view.playerId != null)
		{
			view.playerId.text = UserModel.myUser.gameId;
		}

		if(view.friendId != null)
		{
			view.friendId.text = UserModel.myUser.friendId;
		}

		if(view.rank != null)
		{
			view.rank.text = UserModel.myUser.level.ToString();
		}

		// At maximum level the gap label is blanked; otherwise it shows needExp minus exp, e.g.
		// needExp 1200 and exp 950 give 250.
		if(view.nextRankExp != null)
		{
			if(UserModel.myUser.IsMaxLv)
			{
				view.nextRankExp.text = string.Empty;
			}
			else
			{
				view.nextRankExp.text = CustomString.Formats(Localization.Get("UserInfoWindow_Window_PlayerRankNextExp"), UserModel.myUser.needExp - UserModel.myUser.exp);		
			}
		}

		if(view.beforeDegreeLabel != null)
		{
			view.beforeDegreeLabel.text = UserModel.myUser.UserStatus.FrontTitleName;
		}

		if (view.afterDegreeLabel != null)
		{
			view.afterDegreeLabel.text = UserModel.myUser.UserStatus.BackTitleName;
		}

		if(view.totalScore != null)
		{
			view.totalScore.text = UserDungeonModels.Instance.CalcTotalScore().ToString();
		}

		// The same list feeds both the totals here and UpdateList below, and null entries are
		// skipped in both.
		List<UserQuestionMajorCategoryAggregateModel> list = UserQuestionMajorCategoryAggregateModels.Instance.AllMajorCategory();
		int totalAllRightCount = 0;
		int totalAllCount = 0;
		foreach(UserQuestionMajorCategoryAggregateModel model in list)
		{
			if(model == null) continue;
			totalAllRightCount += model.rightCount;
			totalAllCount += model.TotalCount;
		}

		if(view.totalNum != null)
		{
			view.totalNum.text = totalAllRightCount.ToString();
		}

		if(view.totakRate != null)
		{
			// The division runs only when at least one answer is right, so with no right answers
			// the label shows 0; e.g. 30 right out of 40 in total gives 30 / 40 * 100 = 75.
			float rate = 0f;
			if(totalAllRightCount > 0)
			{
				rate = (float)((float)totalAllRightCount / (float)totalAllCount) * 100f;
			}
			view.totakRate.text = CustomString.Formats(Localization.Get("UserInfoWindow_CategoryAll_AllPercent"), rate);
		}

		if(view.changeNameBtn != null)
		{
			GameView.UpdateButtonAction(view.changeNameBtn.gameObject, () => UserInfoChangeNameWindow.Create(2000));
		}

		// Puts the friend id on the system clipboard and confirms with a single-button notice at
		// depth 2000.
		if(view.copyFriendIdBtn != null)
		{
			GameView.UpdateButtonAction(view.copyFriendIdBtn.gameObject, 
				() =>
				{
					UniClipboard.SetText(UserModel.myUser.friendId);
					WarningAction.CreateSingle(Localization.Get("CONFIRMATION"), Localization.Get("Warning_CopyDetail_End"), Localization.Get("CLOSE"), 2000 );
				});
		}

		// Both title buttons open the same title-change flow, passing 1 for the front-title button
		// and 2 for the back-title button.
		if(view.changeBeforeDegreeBtn != null)
		{
			GameView.UpdateButtonAction(view.changeBeforeDegreeBtn.gameObject, () => GameCore.instance.StartCoroutine(GameCore.instance.LoadC<UserController>().ChangeDegreeWindow(1)));
		}

		if(view.changeAfterDegreeBtn != null)
		{
			GameView.UpdateButtonAction(view.changeAfterDegreeBtn.gameObject, () => GameCore.instance.StartCoroutine(GameCore.instance.LoadC<UserController>().ChangeDegreeWindow(2)));
		}

		// AddTo ties each subscription to this GameObject, so it is disposed when the window is
		// destroyed; the handlers reread UserModel.myUser instead of using the event payload.
		GameCore.instance.LoadC<UserController>().OnRename
			.AsObservable()
				.Subscribe(_ =>
				           {
					if(view.playerName != null)
					{
						view.playerName.text = UserModel.myUser.displayName;
					}
				})
				.AddTo(gameObject);

		GameCore.instance.LoadC<UserController>().OnChangePlayerTitle
			.AsObservable()
				.Subscribe(_ => 
				           {
					if(view.beforeDegreeLabel != null)
					{
						view.beforeDegreeLabel.text = UserModel.myUser.UserStatus.FrontTitleName;
					}

					if(view.afterDegreeLabel != null)
					{
						view.afterDegreeLabel.text = UserModel.myUser.UserStatus.BackTitleName;
					}
				})
				.AddTo(gameObject);

		UpdateList(list);
	}

	/// <summary>
	/// Creates one UserInfoAchievement row per non-null category under the grid, tagging the
	/// highest RightRate with type 1 and the lowest with type 2, then resets the scroll view and
	/// lays out the grid. An empty list returns at once.
	/// </summary>
	void UpdateList(List<UserQuestionMajorCategoryAggregateModel> list)
	{
		if(CustomList.IsEmpty(list)) return;

		GameObject parent = null;
		if(view.grid != null)
		{
			parent = view.grid.gameObject;
		}

		// Both extremes start at the first entry, and the strict comparisons keep the earliest
		// entry when rates tie.
		UserQuestionMajorCategoryAggregateModel maxModel = list[0];
		UserQuestionMajorCategoryAggregateModel minModel = list[0];
		foreach(UserQuestionMajorCategoryAggregateModel model in list)
		{
			if(model == null) continue;
			if(maxModel.RightRate < model.RightRate)
			{
				maxModel = model;
			}
			if(minModel.RightRate > model.RightRate)
			{
				minModel = model;
			}
		}

		foreach(UserQuestionMajorCategoryAggregateModel model in list)
		{
			if(model == null) continue;
			int type = 0;
			// The min check runs second, so a model that is both extremes (for example when every
			// rate is equal) ends up as 2; e.g. rates 80, 50, 50 mark the first row 1, the second
			// 2 and the third 0.
			if(maxModel == model)
			{
				type = 1;
			}
			if(minModel == model)
			{
				type = 2;
			}

			UserInfoAchievement.Create(parent, model, type);
		}

		// The scroll reset and grid reposition run once, after all rows exist.
		if(view.scrollView != null)
		{
			view.scrollView.ResetPosition();
		}
		if(view.grid != null)
		{
			view.grid.Reposition();
		}
	}

	protected override string ButtonTextNG 
	{
		get{ return string.Empty;}
	}

	[Serializable]
	public class View
	{
		public UILabel rank;
		public UILabel nextRankExp;
		public UILabel playerId;
		public UILabel playerName;
		public UILabel friendId;
		public UIButton changeNameBtn;
		public UIButton copyFriendIdBtn;
		public UILabel beforeDegreeLabel;
		public UILabel afterDegreeLabel;
		public UIButton changeBeforeDegreeBtn;
		public UIButton changeAfterDegreeBtn;
		public UILabel totalScore;
		public UILabel totalNum;
		public UILabel totakRate;
		public UIPanel gridPanel;
		public UIScrollView scrollView;
		public UIGrid grid;
	}
}
