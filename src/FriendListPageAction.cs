/*
 * Drives the friend screen's four tabs: friends, friend requests, ID search and recommended users.
 * ActionButton sets selectTabNumber, then ActionPage clamps the page and dispatches to the tab's
 * update method. That method draws rows through SetFirnedList using the pooled row objects in
 * objList. The page number, page size and page count properties all switch on selectTabNumber, so
 * it must be set before ActionPage runs. Recommendations live in UserRecommendFriends, whose shown
 * slice and next index persist between visits, and the sort type is read from the save-data key
 * that FriendSortWindowAction writes.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using UniRx;

/// <summary>
/// フレンド一覧画面アクション.
/// </summary>
public class FriendListPageAction : CommonUIAction
{
	/// <summary>
	/// Inspector-assigned references to the screen's widgets: the bottom window holds paging,
	/// topInfo holds the search area, and tab2Count is the pending-request badge.
	/// </summary>
	[Serializable]
	public class View
	{
		public GameObject bottomWindow;
		public GameObject bottomLeft;
		public GameObject bottomRight;
		public UILabel bottomCount;

		/// <summary>
		/// Add-all and show-next buttons for recommendations; Init and ActionButton make them
		/// visible only while tab 4 is selected.
		/// </summary>
		public GameObject bottonAddAll;
		public GameObject bottonRdmNext;

		public GameObject topInfo;
		public UILabel topFrindId;
		public GameObject topButton;
		public UILabel maxFriendLabel;

		public GameObject frindIdBtn;
		public UIInput friendIdInput;

		public GameObject tab1;
		public GameObject tab2;
		public GameObject tab3;
		public GameObject tab4;

		public GameObject tab2Count;
		public UILabel tab2CountLabel;

		public UIButton sortBtn;
	}
	[SerializeField] private View view;

	/// <summary>フレンドの現在のページ番号</summary>
	protected int friendsNowPage;
	/// <summary>申請の現在のページ番号</summary>
	protected int requestsNowPage;
	/// <summary>選択中のタブ番号</summary>
	public int selectTabNumber = 1;
		
	/// <summary>フレンド一覧</summary>
	private List<UserFriendModel> friendListSort {
		get {
			// Copies the model list into a new List, so the sort below reorders only this copy.
			List<UserFriendModel> friendList = new List<UserFriendModel>(UserFriendModels.Instance.List());
			// Reads the same key that FriendSortWindowAction.ActSort stores; 0 or any value other
			// than 1 and 2 keeps the list order.
			int sortType = UserModel.myUser.GetSaveDataTable<int>("FirendSortType");
			if (sortType == 1)
			{
				// Sort type 1 puts the most recent login first; equal dates compare equal.
				friendList.Sort((a, b) => b.lastLoginDate.CompareTo(a.lastLoginDate));
			} else if (sortType == 2)
			{
				// Sort type 2 puts higher rank first by subtraction: comparing ranks 5 and 9 gives
				// 9 - 5 = 4, so 9 comes first.
				friendList.Sort((a, b) => (b.rank - a.rank));
			}
			return friendList;
		}
	}
	/// <summary>
	/// Unsorted view, used where only the count matters, such as friendsMaxPage.
	/// </summary>
	private List<UserFriendModel> friendList {
		get {
			List<UserFriendModel> friendList = new List<UserFriendModel>(UserFriendModels.Instance.List());
			return friendList;
		}
	}
	/// <summary>申請一覧</summary>
	private List<UserMailModel> requestListSort {
		get {
			// Same sort keys as the friend list, applied to each request mail's date and rank
			// fields.
			List<UserMailModel> requestList = UserMailModels.Instance.GetRequest ();
			int sortType = UserModel.myUser.GetSaveDataTable<int>("FirendSortType");
			if (sortType == 1)
			{
				requestList.Sort((a, b) => b.GetDate ().CompareTo(a.GetDate ()));
			} else if (sortType == 2)
			{
				requestList.Sort((a, b) => (b.GetInt ("rank") - a.GetInt ("rank")));
			}
			return requestList;
		}
	}
	private List<UserMailModel> requestList {
		get {
			List<UserMailModel> requestList = UserMailModels.Instance.GetRequest ();
			return requestList;
		}
	}
	/// <summary>おすすめフレンド</summary>
	private List<UserMailModel> recommendList {
		get {
			List<UserMailModel> list = UserRecommendFriends.Instance.List();
			return list;
		}
	}

	/// <summary>おすすめフレンド (表示用)</summary>
	private List<UserMailModel> recommendShowList {
		get {
			return UserRecommendFriends.Instance.showList;
		}
	}

	/// <summary>おすすめフレンド (表示用欠け補填計算)</summary>
	private int recommendShowNextIdx {
		get {
			return UserRecommendFriends.Instance.showNextIdx;
		}
		set {
			UserRecommendFriends.Instance.showNextIdx = value;
		}
	}

	/// <summary>おすすめフレンド (過去にロード済み)</summary>
	private bool recommendHasLoaded {
		get {
			return UserRecommendFriends.Instance.hasLoaded;
		}
		set {
			UserRecommendFriends.Instance.hasLoaded = value;
		}
	}

	/// <summary>現在のページ番号</summary>
	protected int nowPage {
		// Tabs 3 and 4 have no stored page, so they read as page 0, and the setter ignores writes
		// for them.
		get {
			if (selectTabNumber == 1)
			{
				return friendsNowPage;
			} else if (selectTabNumber == 2)
			{
				return requestsNowPage;
			} else if (selectTabNumber == 3)
			{
				return 0;
			} else {
				return 0;
			}
		} 
		set {
			if (selectTabNumber == 1)
			{
				friendsNowPage = value;
			} else if (selectTabNumber == 2)
			{
				requestsNowPage = value;
			}
		}
	}
	/// <summary>フレンドページ内項目数</summary>
	protected int friendsPageItemCount = 10;
	/// <summary>申請ページ内項目数</summary>
	protected int requestsPageItemCount = 10;
	/// <summary>現在のページ内項目数</summary>
	protected int pageItemCount {
		// Tab 4 shows five recommendations at a time; tab 3 shows none, since search draws no list
		// rows.
		get {
			if (selectTabNumber == 1)
			{
				return friendsPageItemCount;
			} else if (selectTabNumber == 2)
			{
				return requestsPageItemCount;
			} else if (selectTabNumber == 4) {
				return 5;
			} else {
				return 0;
			}
		}
	}
	/// <summary>
	/// Pooled row objects: entry i is reused for slot i on whatever page and tab is shown, and the
	/// row callbacks append new ones when a slot has none.
	/// </summary>
	[SerializeField] private List<GameObject> objList = new List<GameObject>();

	/// <summary>現在のページ番号最大数</summary>
	protected int maxPage {
		// Tabs 3 and 4 report 0 pages, so ActionPage keeps their page at 0.
		get {
			if (selectTabNumber == 1)
			{
				return friendsMaxPage;
			} else if (selectTabNumber == 2)
			{
				return requestsMaxPage;
			} else if (selectTabNumber == 3)
			{
				return 0;
			} else {
				return 0;
			}
		} 
	}
	/// <summary>フレンドページ番号最大数</summary>
	protected int friendsMaxPage {
		get {
			return GameValue.CalMaxPageCount(friendList.Count, friendsPageItemCount);
		}
	}
	/// <summary>申請ページ番号最大数</summary>
	protected int requestsMaxPage {
		get {
			return GameValue.CalMaxPageCount (requestList.Count, requestsPageItemCount);
		}
	}

	/// <summary>
	/// 開始時１回目の処理.
	/// </summary>
	protected override void StartInit()
	{
		base.StartInit ();
		Init ();

		// 申請完了
		GameCore.instance.LoadC<FriendController>().OnRequestComplete.AsObservable().Subscribe(_ => 
		{
			// 情報更新
			UpdateRequestUI();
		}).AddTo(gameObject);

		// フレンド完了
		GameCore.instance.LoadC<FriendController>().OnFreindComplete.AsObservable().Subscribe(_ => 
		{
			// 情報更新
			UpdateFriendUi();
		}).AddTo(gameObject);
		//　ヘッダーボタンに戻る表示にし、フレンドページの戻るボタンを押したかのようにする。
		onHeaderBacked = () =>
		{
			// The back handler returns to the menu list when EnterFriendMode is 1 and to home
			// otherwise; the subscriptions above use AddTo(gameObject), so they are disposed when
			// this screen's object is destroyed.
			if (GameCore.instance.EnterFriendMode == 1)
			{
				GameCore.instance.StartCoroutine (GameCore.instance.LoadC<MenuController>().List ());
			} else
			{
				GameCore.instance.StartCoroutine (GameCore.instance.LoadC<HomeController>().MainFromNonTitle ());
			}
		};
	}
	/// <summary>
	/// 初期化.
	/// </summary>
	public void Init()
	{
		// UpdateButtons only binds tab handlers and refreshes the badge, so it does not depend on
		// selectTabNumber. ActionPage(0) then draws tab 1 at its stored page.
		UpdateButtons();
		selectTabNumber = 1;
		ActionPage (0);

		// The paging arrows pass -1 or +1 as the boxed ActionPage parameter.
		GameView.UpdateButtonAction (view.bottomLeft, ActionPage, -1);
		GameView.UpdateButtonAction (view.bottomRight, ActionPage, 1);

		GameView.UpdateButtonAction (view.frindIdBtn, () =>
		{
			// Copies the player's own friend ID, shown in the search area, to the clipboard; an
			// empty label does nothing.
			string val = view.topFrindId.text;
			if (!val.IsNullOrEmpty ())
			{
				UniClipboard.SetText (val);
				string title = Localization.Get("CONFIRMATION");
				string detail = Localization.Get("Warning_CopyDetail_End");
				string button = Localization.Get("CLOSE");
				
				WarningAction.CreateSingle (title, detail, button);
			}
		});
		if(view.sortBtn != null)
		{
			GameView.UpdateButtonAction (view.sortBtn.gameObject, () =>
			{
				// The sort window stores the new sort type before invoking this callback, and
				// ActionPage(0) redraws the current tab with it.
				FriendSortWindowAction.Create(GameCore.instance.Main, 1000, () =>
				{
					ActionPage (0);
				});
			});
		}
		// The three outcome buckets used by add-all must exist before AddAllRecommendFriends runs;
		// calling Init again replaces them with empty lists.
		recommendShowAddResults[0] = new List<int>();
		recommendShowAddResults[1] = new List<int>();
		recommendShowAddResults[2] = new List<int>();
		GameView.UpdateButtonAction (view.bottonAddAll, AddAllRecommendFriends);
		// selectTabNumber was just set to 1, so both recommendation buttons start hidden.
		view.bottonAddAll.SetActive(selectTabNumber == 4);
		GameView.UpdateButtonAction (view.bottonRdmNext, () =>
		{
			SwitchRecommendFriends();
		});
		view.bottonRdmNext.SetActive(selectTabNumber == 4);
	}

	/// <summary>
	/// ページ送りアクション.
	/// </summary>
	public void ActionPage(object param)
	{
		// Adds the step to the current tab's page and clamps it to 0..maxPage; the update methods
		// lower it further to maxPage - 1. Example: page 2 of 3 plus 1 gives 3, which is kept
		// here, then UpdateFriendUi sets it back to 2.
		int p = (int)param;
		nowPage += p;
		if (nowPage < 0) {
			nowPage = 0;
		} else if (nowPage > maxPage){
			nowPage = maxPage;
		}
		
		// タブ別に処理
		if (selectTabNumber == 1) {
			UpdateFriendUi ();
		}else if (selectTabNumber == 2) {
			UpdateRequestUI ();
		}else if (selectTabNumber == 3) {
			SearchUI ();
		}else if (selectTabNumber == 4) {
			UpdateRecommendUi ();
		}
	}

	/// <summary>
	/// 好友数の更新.
	/// </summary>
	private void SetMaxFrinedCount() {
		if (view.maxFriendLabel != null)
		{
			view.maxFriendLabel.text = "{0} / {1}".Formats(UserModel.myUser.nowFriendCount, UserModel.myUser.maxFriendCount);
		}
	}
	/// <summary>
	/// ページ番号の更新.
	/// </summary>
	private void SetPageCount() {
		if (view.bottomCount != null)
		{
			// Shows a one-based page number. The left arrow hides on the first page, and the right
			// arrow hides on the last page (nowPage == maxPage - 1).
			view.bottomCount.text = string.Format ("{0} / {1}", nowPage+1, maxPage);
		}
		view.bottomLeft.SetActive (nowPage > 0);
		view.bottomRight.SetActive (nowPage < maxPage - 1);
	}

	/// <summary>
	/// フレンド/申請リストの更新
	/// </summary>
	/// <param name="list">List.</param>
	private void SetFirnedList<T>(List<T> list, Action<T, GameObject, int> act = null) 
	{
		// リストの表示非表示
		for(int i = 0; i < objList.Count; ++i)
		{
			// Every pooled row is hidden first, so rows from a longer previous page or from
			// another tab do not stay visible.
			GameObject obj = objList[i];
			if (obj != null)
			{
				obj.SetActive(false);
			}
		}
		for(int i = 0; i < pageItemCount; ++i)
		{
			GameObject obj = objList.GetAt(i);
			// Slot i on page p shows list entry p * pageItemCount + i; for example, page 1 with 10
			// per page puts entry 13 in slot 3.
			int userIndex = (nowPage * pageItemCount) + i;
			// Past the end of the list the slot stays hidden; a slot with no pooled object needs
			// nothing.
			if (list == null || list.Count <= userIndex)
			{
				if (obj != null)
				{
					obj.SetActive(false);
				} else
				{
					continue;
				}
			} else
			{
				if (obj != null)
				{
					obj.SetActive(true);
				}
				if (act != null)
				{
					// obj may be null here; the callback then creates the row object and registers
					// it in objList.
					act(list[userIndex], obj, i);
				}
			}
		}
		// Re-lays out the grid after rows were shown or hidden, then refreshes the scroll setup.
		UIGrid grid = ScrollGrid;
		if (grid != null) grid.Reposition ();
		SettingScroll ();
	}

	/// <summary>
	/// フレンドUIの更新.
	/// </summary>
	public void UpdateFriendUi()
	{
		// CalMaxPageCount gives at least 1 (an empty list is one empty page), so nowPage stays at
		// 0 or more.
		if (nowPage >= maxPage) {
			nowPage = maxPage - 1;
		}
		SetMaxFrinedCount ();
		view.bottomWindow.SetActive(true);
		SetPageCount ();
		view.topInfo.SetActive (false);
		// Rows are filled from the sorted copy, and tapping a row opens that friend's detail
		// through the controller.
		SetFirnedList (friendListSort, delegate (UserFriendModel userFriend, GameObject obj, int i) {
			if (obj != null)
			{
				obj.SetActive(true);
				obj.GetComponent<FriendButtonAction>().Init(userFriend);
				obj.GetComponent<FriendButtonAction>().UpdateUI();
			}
			else
			{
				// A missing slot object is created under Objects and appended to the pool for
				// later reuse.
				obj = FriendButtonAction.Create(Objects, userFriend);
				obj.SetActive(true);
				objList.Add(obj);
			}
			GameView.UpdateButtonAction(obj, () =>
			{
				GameCore.instance.StartCoroutine(
					GameCore.instance.LoadC<FriendController>().Detail(userFriend)
					);
			});
		});

		UpdateButtons ();
	}

	/// <summary>
	/// 申請UIの更新.
	/// </summary>
	public void UpdateRequestUI()
	{
		// Same clamp as UpdateFriendUi, against the request page count.
		if (nowPage >= maxPage) {
			nowPage = maxPage - 1;
		}

		SetMaxFrinedCount ();
		view.bottomWindow.SetActive(true);
		SetPageCount ();
		view.topInfo.SetActive (false);
		SetFirnedList (requestListSort, delegate (UserMailModel userMail, GameObject obj, int i) {
			if (obj != null)
			{
				obj.SetActive(true);
				// Each request mail's raw object is wrapped as a UserFriendModel so the same row
				// component can draw it; tapping a row starts ResponseConfirm for that mail.
				obj.GetComponent<FriendButtonAction>().Init (new UserFriendModel(userMail.castObject));
				obj.GetComponent<FriendButtonAction>().UpdateUI();
			}
			else
			{
				obj = FriendButtonAction.Create(Objects, new UserFriendModel(userMail.castObject));
				obj.SetActive(true);
				objList.Add(obj);
			}
			GameView.UpdateButtonAction(obj, () =>
			{
				GameCore.instance.StartCoroutine(
					GameCore.instance.LoadC<FriendController>().ResponseConfirm (userMail)
					);
			});
		});

		UpdateButtons ();
	}

	/// <summary>
	/// 検索UIの更新.
	/// </summary>
	public void SearchUI()
	{
		view.bottomWindow.SetActive(false);
		view.topInfo.SetActive(true);
		view.topFrindId.text = UserModel.myUser.friendId;
		// The search button ignores empty input and otherwise asks the controller to look up the
		// entered ID.
		GameView.UpdateButtonAction(view.topButton, () =>
		{
			if (view.friendIdInput.value.IsNullOrEmpty ())
			{
				return;
			}
			GameCore.instance.StartCoroutine(
				GameCore.instance.LoadC<FriendController>().SearchID(view.friendIdInput.value)
				);
		});

		// Hides pooled rows up to the number of children under Objects, since search draws no
		// list.
		int childCount = Objects.transform.childCount;
		for (int i = 0; i < childCount; ++i)
		{
			GameObject obj = objList.GetAt(i);
			if (obj != null)
			{
				obj.SetActive(false);
			}
		}
	}

	/// <summary>
	/// おすすめフレンドUI更新
	/// </summary>
	public void UpdateRecommendUi()
	{
		view.bottomWindow.SetActive(false);
		view.topInfo.SetActive (false);
		// Draws the current shown slice of recommendations; on this tab pageItemCount is 5 and
		// nowPage is 0, so the slice fills the page from its start.
		SetFirnedList (recommendShowList, delegate (UserMailModel userMail, GameObject obj, int i) {
			if (obj != null)
			{
				obj.SetActive(true);
				obj.GetComponent<FriendButtonAction>().Init (new UserFriendModel(userMail.castObject));
				obj.GetComponent<FriendButtonAction>().UpdateUI();
				
			}
			else
			{
				obj = FriendButtonAction.Create(Objects, new UserFriendModel(userMail.castObject));
				obj.SetActive(true);
				objList.Add(obj);
			}
			GameObject actBtn = obj;
			FriendButtonAction act = obj.GetComponent<FriendButtonAction>();
			// Rows that have a dedicated action button get the add-friend handler on that button
			// and none on the row itself; otherwise the whole row sends the request.
			if (act.actBtn != null && act.actBtnLabel != null) {
				actBtn = act.actBtn;
				act.actBtn.SetActive(true);
				act.actBtnLabel.text = Localization.Get ("ButtonFriend_AddFriend_Label");
			}
			GameView.UpdateButtonAction(obj, null);
			// The target user ID is passed as the boxed parameter that AddRecommendFriend unboxes.
			GameView.UpdateButtonAction(actBtn, AddRecommendFriend, act.data.userId);
		});

		UpdateButtons ();
	}

	private void AddRecommendFriend(object param)
	{
		int userId = (int)param;
		GameCore.instance.StartCoroutine(
			GameCore.instance.LoadC<FriendController>().FriendRequest(userId, false, delegate(int ret, string data)
			{
				if (ret >= 0)
				{
					// data carries the added user's ID as text; it is matched against each entry's
					// user_id.
					int addId = int.Parse(data);
					foreach(UserMailModel userMail in recommendList)
					{
						JsonObject itemBase = new JsonObject(userMail.castObject);
						if (itemBase.GetInt ("user_id") == addId)
						{
							// Breaking right after Remove is required, because continuing a
							// foreach over a List after changing it throws.
							recommendList.Remove(userMail);
							break;
						}
					}
					foreach(UserMailModel userMail in recommendShowList)
					{
						JsonObject itemBase = new JsonObject(userMail.castObject);
						if (itemBase.GetInt ("user_id") == addId)
						{
							recommendShowList.Remove(userMail);
							break;
						}
					}
					ActionPage(0);
					// The removed entry lay before the next index, so stepping the index back
					// keeps it on the same unseen entry. Example: with entries 5..9 shown and the
					// index at 10, removing entry 7 moves the old entry 10 to 9, and the index
					// becomes 9.
					recommendShowNextIdx--;
				}
			})
		);
	}

	/// <summary>
	/// Outcome buckets for one add-all run, indexed by FriendReqResult values; allocated in Init
	/// and emptied by AddAllRecommendFriendsOver.
	/// </summary>
	private List<int>[] recommendShowAddResults = new List<int>[3];
	private void AddAllRecommendFriends()
	{
		// Sends requests one at a time: each callback calls this method again, so the next request
		// starts only after the previous one returns.
		if (recommendShowList != null && recommendShowList.Count > 0)
		{
			UserMailModel addTarget = null;
			foreach (UserMailModel userMail in recommendShowList)
			{
				JsonObject itemBase = new JsonObject(userMail.castObject);
				int addId = itemBase.GetInt ("user_id");
				// Users that already hit LIMIT stay in the shown list, so they are skipped; the
				// chain ends once every remaining user is in that bucket or the list is empty.
				if (recommendShowAddResults[(int)LiverPowerAPI.FriendReqResult.LIMIT].IndexOf(addId) < 0)
				{
					addTarget = userMail;
					break;
				}
			}
			if (addTarget != null)
			{
				JsonObject itemBase = new JsonObject(addTarget.castObject);
				int userId = itemBase.GetInt ("user_id");
				GameCore.instance.StartCoroutine(
					GameCore.instance.LoadC<FriendController>().FriendRequest (userId, true, delegate(int ret, string data)
			           {
							int addId = int.Parse(data);
							// A ret of 0 or more removes the user from both lists so the next pass
							// picks another. The sign of ret then picks the bucket: above 0 is
							// NORMAL, below 0 is LIMIT, exactly 0 is FRIEND_MAX.
							if (ret >= 0)
							{
								foreach(UserMailModel userMail2 in recommendList)
								{
									JsonObject itemBase2 = new JsonObject(userMail2.castObject);
									if (itemBase2.GetInt ("user_id") == addId)
									{
										recommendList.Remove(userMail2);
										break;
									}
								}
								foreach(UserMailModel userMail2 in recommendShowList)
								{
									JsonObject itemBase2 = new JsonObject(userMail2.castObject);
									if (itemBase2.GetInt ("user_id") == addId)
									{
										recommendShowList.Remove(userMail2);
										break;
									}
								}
								ActionPage(0);
								recommendShowNextIdx--;
							}
							if (ret > 0)
							{
								recommendShowAddResults[(int)LiverPowerAPI.FriendReqResult.NORMAL].Add(addId);
							} else if (ret < 0)
							{
								recommendShowAddResults[(int)LiverPowerAPI.FriendReqResult.LIMIT].Add(addId);
							} else {
								recommendShowAddResults[(int)LiverPowerAPI.FriendReqResult.FRIEND_MAX].Add(addId);
							}
							// Continues with the remaining shown users, or reports once none are
							// left.
							if (recommendShowList != null && recommendShowList.Count > 0)
							{
								AddAllRecommendFriends();
							} else {
								AddAllRecommendFriendsOver();
							}
						})
				);
			}
			else
			{
				AddAllRecommendFriendsOver();
			}
		} else
		{
			AddAllRecommendFriendsOver();
		}
	}

	private void AddAllRecommendFriendsOver()
	{
		string detail;
		// Nothing recorded gives the empty-list message and only successes give the all-added
		// message. Any LIMIT or FRIEND_MAX entry gives the partial message with all three counts.
		if (recommendShowAddResults[(int)LiverPowerAPI.FriendReqResult.NORMAL].Count == 0 &&
		    recommendShowAddResults[(int)LiverPowerAPI.FriendReqResult.LIMIT].Count == 0 &&
		    recommendShowAddResults[(int)LiverPowerAPI.FriendReqResult.FRIEND_MAX].Count == 0)
		{
			detail = Localization.Get("Warning_FriendRequestDetail_EmptyList");
		} else if (recommendShowAddResults[(int)LiverPowerAPI.FriendReqResult.NORMAL].Count > 0 &&
		           recommendShowAddResults[(int)LiverPowerAPI.FriendReqResult.LIMIT].Count == 0 &&
		           recommendShowAddResults[(int)LiverPowerAPI.FriendReqResult.FRIEND_MAX].Count == 0)
		{
			detail = Localization.Get("Warning_FriendRequestDetail_HasAddAll");
		} else {
			detail = Localization.Get("Warning_FriendRequestDetail_HasAddSome").Formats(
				recommendShowAddResults[(int)LiverPowerAPI.FriendReqResult.NORMAL].Count, 
				recommendShowAddResults[(int)LiverPowerAPI.FriendReqResult.LIMIT].Count, 
				recommendShowAddResults[(int)LiverPowerAPI.FriendReqResult.FRIEND_MAX].Count);
		}
		string title = Localization.Get("CONFIRMATION");
		string button = Localization.Get("CLOSE");
		WarningAction.CreateSingle (title, detail, button);
		// Clearing lets the next add-all run count from zero instead of skipping users because of
		// old LIMIT results.
		recommendShowAddResults[(int)LiverPowerAPI.FriendReqResult.NORMAL].Clear();
		recommendShowAddResults[(int)LiverPowerAPI.FriendReqResult.LIMIT].Clear();
		recommendShowAddResults[(int)LiverPowerAPI.FriendReqResult.FRIEND_MAX].Clear();
	}

	private void RefreshRecommendFriends()
	{
		GameCore.instance.StartCoroutine(
			GameCore.instance.LoadC<FriendController>().FriendRecommend(delegate(int ret, object data)
			{
				// Each server entry is reshaped into a friend-request mail object so it can be
				// held in UserRecommendFriends and drawn by the same row code as requests;
				// user_level becomes rank and last_login becomes date.
				if (ret >= 0)
				{
					List<object> list = new List<object>();
					JsonObject resultBase = new JsonObject(data);
					foreach(var res in resultBase.GetList())
					{
						JsonObject jsonObj = new JsonObject();
						JsonObject itemBase = new JsonObject(res);
						jsonObj.SetInt("id", 0);
						jsonObj.SetInt("user_id", itemBase.GetInt ("user_id"));
						jsonObj.SetInt("type", (int)GameDefine.UserMailType.FRIEND);
						jsonObj.SetString("text", string.Empty);
						jsonObj.SetInt("Status", (int)GameDefine.UserMailStatus.SENDING);
						jsonObj.SetString("name", itemBase.GetString ("name"));
						jsonObj.SetInt("rank", itemBase.GetInt ("user_level"));
						jsonObj.SetString("date", itemBase.GetString ("last_login"));
						jsonObj.SetInt("front_master_title_id", itemBase.GetInt ("front_master_title_id"));
						jsonObj.SetInt("back_master_title_id", itemBase.GetInt ("back_master_title_id"));
						jsonObj.SetObject("unit", itemBase.GetObject("unit"));
						list.Add(jsonObj.GetObject());
					}
					JsonObject json = new JsonObject(list);
					UserRecommendFriends.Instance.Set(json);
					// Marks the list as loaded so ActionButton does not fetch again when it is
					// empty, and starts the shown slice from the first entry.
					recommendHasLoaded = true;
					recommendShowNextIdx = 0;
					SwitchRecommendFriends(true);
				}
			})
		);
	}

	private void SwitchRecommendFriends(bool showWarn = true)
	{
		// Takes the next pageItemCount entries starting at the stored index, wrapping to 0 once
		// the index has reached the end, so repeated presses cycle through the list.
		int oldCount = recommendShowList.Count;

		recommendShowList.Clear();
		int count = recommendList.Count;
		if (count <= recommendShowNextIdx)
		{
			recommendShowNextIdx = 0;
		}
		for(int i = 0; i < pageItemCount; ++i)
		{
			if (count > recommendShowNextIdx)
			{
				recommendShowList.Add(recommendList[recommendShowNextIdx]);
				recommendShowNextIdx++;
			} else {
				break;
			}
		}
		ActionPage (0);
		// Warns when the whole list fit in one slice that was already shown. Example: with 3
		// entries shown and the index at 3, the index wraps to 0, refills 3 and ends at 3, equal
		// to both counts, so the warning appears. With 12 entries and 5 shown, oldCount 5 differs
		// from 12 and no warning appears.
		if (oldCount == recommendList.Count && recommendShowNextIdx == oldCount && showWarn)
		{
			string title = Localization.Get("CONFIRMATION");
			string detail = Localization.Get("Warning_FriendRecommendShow_NoChange");
			string button = Localization.Get("CLOSE");
			WarningAction.CreateSingle (title, detail, button);
		}
	}

	/// <summary>
	/// ボタンUIの更新
	/// </summary>
	public void UpdateButtons() {
		// Rebinds the four tab buttons to ActionButton with their tab numbers, then refreshes the
		// request badge.
		GameView.UpdateButtonAction (view.tab1, () =>
		{
			ActionButton (1);
		});
		GameView.UpdateButtonAction (view.tab2, () =>
		{
			ActionButton (2);
		});
		GameView.UpdateButtonAction (view.tab3, () =>
		{
			ActionButton (3);
		});
		GameView.UpdateButtonAction (view.tab4, () =>
		{
			ActionButton (4);
		});

		UpdateTabCount ();
	}

	/// <summary>
	/// ボタンのカウント情報更新.
	/// </summary>
	public void UpdateTabCount()
	{
		List<UserMailModel> requestList = this.requestList;
		// The badge on tab 2 shows the pending request count and hides when there are none.
		if (requestList.Count > 0)
		{
			view.tab2Count.SetActive(true);
			view.tab2CountLabel.text = requestList.Count.ToString();
		} else {
			view.tab2Count.SetActive(false);
		}
	}

	/// <summary>
	/// タブアクション.
	/// </summary>
	public void ActionButton(int param) {
		// The tab number is set first because ActionPage and the page properties read it.
		selectTabNumber = param;
		UpdateTabCount ();
		ActionPage (0);
		if (view.sortBtn != null)
		{
			// Sorting applies only to the friend and request tabs.
			if (selectTabNumber == 1 || selectTabNumber == 2)
			{
				view.sortBtn.isEnabled = true;
			} else {
				view.sortBtn.isEnabled = false;
			}
		}
		view.bottonAddAll.SetActive(selectTabNumber == 4);
		view.bottonRdmNext.SetActive(selectTabNumber == 4);
		if (selectTabNumber == 4)
		{
			// An empty recommendation list is fetched only if it was never loaded; a loaded list
			// with an empty shown slice is refilled quietly, without the no-change warning.
			if ((recommendList == null || recommendList.Count == 0) && !recommendHasLoaded)
			{
				RefreshRecommendFriends();
			} else if (recommendShowList.Count == 0)
			{
				SwitchRecommendFriends(false);
			}
		}
	}

	/// <summary>
	/// タイトル文言を入れて返却する.
	/// </summary>
	public override string GetTitleName()
	{
		return Localization.Get ("FRIEND");
	}
}
