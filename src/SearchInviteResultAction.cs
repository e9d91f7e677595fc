/*
 * Guild invite screen with two tabs: tab 0 lists GuildUserListModel.list, tab 1 lists the user's
 * friends who are neither guild members nor already in that list. UpdateList restarts
 * AsyncUpdateList, which clears the grid and adds one row per frame. ChangeTab first fetches the
 * tab's data through GuildController and switches tabs and rebuilds only when that request returns
 * 1. The header back action returns to the guild top.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UniRx;

public class SearchInviteResultAction : CommonUIAction {
	[SerializeField] GameObject				BtnTabAll;
	[SerializeField] GameObject				BtnTabFriend;
	[SerializeField] UIGrid					Grid;
	[SerializeField] GameObject				noListObj;

	int tabIndex = 0;
	/// <summary>
	/// Handle to the running list build, so a new build can stop the previous one.
	/// </summary>
	IDisposable disposableAsync;

	protected override void StartInit() {
		// Runs before base.StartInit, and the back handler is set after it.
		UpdateUI();
		base.StartInit();
		onHeaderBacked = delegate {
			GameCore.instance.StartCoroutine(GameCore.instance.LoadC<GuildController>().GuildTop());
		};
	}

	public void UpdateUI() {
		GameView.UpdateButtonAction(BtnTabAll, delegate() {
			ChangeTab(0);
		}, 1);
		GameView.UpdateButtonAction(BtnTabFriend, delegate() {
			ChangeTab(1);
		}, 1);
		UpdateList();
		
		UpdateBg();
	}
	
	public void UpdateList() {
		SettingScroll();

		// Disposing stops an earlier build still yielding, so two builds never add rows to the
		// grid at once.
		if (disposableAsync != null) {
			disposableAsync.Dispose();
		}
		disposableAsync = Observable.FromCoroutine(() => AsyncUpdateList(), false)
				.Subscribe(_ => {})
					.AddTo(this);
	}
	
	public IEnumerator AsyncUpdateList(){
		Grid.gameObject.AllClearChildImmediate();
		GameObject parent = Objects;
		// Shown first and hidden as soon as any row is added, so it stays visible only when
		// nothing is listed.
		if(noListObj != null) noListObj.SetActive(true);
		#region 通常
		if(tabIndex == 0) {
			// A copy is enumerated so changes to the shared list during the per-frame yields
			// cannot break the loop.
			var userList = new List<GuildUserListModel>(GuildUserListModel.list);
			foreach(var user in userList){
				if(noListObj != null) noListObj.SetActive(false);
				var obj = SearchInviteResultButtonAction.Create(parent, user);
				// One row is added and the grid repositioned per frame.
				Grid.Reposition();
				yield return null;
			}
		}
		#endregion
		#region フレンド
		else if(tabIndex == 1) {
			foreach(var user in UserFriendModels.Instance.List()){
				// 所属済みは入れない
				if(GuildMemberModel.list.Find(x => x.userId == user.userId) != null) continue;
				// 招待済みは入れない
				if(GuildUserListModel.list.Find(x => x.userId == user.userId) != null) continue;
				if(noListObj != null) noListObj.SetActive(false);
				var obj = SearchInviteResultButtonAction.Create(parent, user);
				Grid.Reposition();
				yield return null;
			}
		}
		#endregion
	}

	void UpdateBg(){
		BgSprite.atlas = GameCore.instance.CreateUIAtlas(GameUIDefine.BgGuildAtlasKey, false);
		BgSprite.spriteName = GameUIDefine.BgSpriteKey();
	}

	public void ChangeTab(int index) {
		// Selecting the current tab does nothing; otherwise the tab stays unchanged unless the
		// data request returns 1.
		if (tabIndex == index) return;
		if( index == 0 ) {
			Observable.FromCoroutineValue<int>(() => GameCore.instance.LoadC<GuildController>()
				.SearchInvite())
					.Where(x => x == 1)
						.Subscribe(_ => {
							tabIndex = index;
							GameView.UpdateAllSprite(BtnTabAll, "btn_01_on");
							GameView.UpdateAllSprite(BtnTabFriend, "btn_01_off");
							// Called only on the tab 0 path.
							GameCore.instance.ActiveClick(true);
							UpdateList();
						}).AddTo(this.gameObject);
		}else if ( index == 1) {
			Observable.FromCoroutineValue<int>(() => GameCore.instance.LoadC<GuildController>()
				.InviteList(false))
					.Where(x => x == 1)
						.Subscribe(_ => {
							tabIndex = index;
							GameView.UpdateAllSprite(BtnTabAll, "btn_01_off");
							GameView.UpdateAllSprite(BtnTabFriend, "btn_01_on");
							UpdateList();
						}).AddTo(this.gameObject);
		}
	}
	
	public override string GetTitleName() {
		return Localization.Get("GuildSearchInviteResult_Header_Title");
	}
}
