/*
 * Shows one friend-related confirmation or detail window, whose mode is an integer from 1 to 6
 * chosen by the static factory used. That mode picks the title, detail text and OK label, the
 * extra buttons UpdateUI turns on, and which FriendController coroutine ActionOK starts. Each
 * factory builds the prefab, adds this component and sets the main panel depth one above the given
 * depth. It then registers an OnStartAct listener that calls Init before UpdateUI, because
 * UpdateUI reads the user and type that Init stores, and finally plays the window.
 */
using UnityEngine;

public class FriendConfirmAction : CommonWindowAction
{
	//----------------------------------------------------------------------------------
	//  変数
	UserFriendModel				userFrind;
	/// <summary>
	/// Set only by CreateForBattle and read only when type is 6, by both ActionOK and ActionNG.
	/// </summary>
	MasterDungeonModel          masterDungeon;
	/// <summary>
	/// Window mode: Create gives 1, CreateForApply 2, CreateForReject 3, CreateForDetail 4,
	/// CreateForDelete 5 and CreateForBattle 6; it stays 1 until Init runs.
	/// </summary>
	int							type	= 1;

	//----------------------------------------------------------------------------------
	//  表示
	public static GameObject Create(GameObject parent, int depth, UserFriendModel user)
	{
		GameObject		window	= GameView.CreateObject("UI/Friend/FriendConfrimWindow", parent, depth); 
		FriendConfirmAction	act	= CustomGameObject.AddComponentSafe<FriendConfirmAction>(window);

		act.MainPanel.GetComponent<UIPanel>().depth = depth + 1 ;
		
		// Init and UpdateUI are deferred to whenever OnStartAct fires, so nothing reads the user
		// until the window has started.
		act.OnStartAct.AddListener(() => 
		{
			act.Init(user, 1);
			act.UpdateUI();
		});
		
		act.PlayWindow();
		
		return window;
	}

	public static GameObject CreateForApply(GameObject parent, int depth, UserFriendModel user)
	{
		GameObject		window	= GameView.CreateObject("UI/Friend/FriendConfrimWindow", parent, depth); 
		FriendConfirmAction	act	= CustomGameObject.AddComponentSafe<FriendConfirmAction>(window);

		act.MainPanel.GetComponent<UIPanel>().depth = depth + 1 ;
		
		act.OnStartAct.AddListener(() => 
		{
			act.Init(user, 2);
			act.UpdateUI();
		});
		
		act.PlayWindow();
		
		return window;
	}

	public static GameObject CreateForReject(GameObject parent, int depth, UserFriendModel user)
	{
		GameObject		window	= GameView.CreateObject("UI/Friend/FriendConfrimWindow", parent, depth); 
		FriendConfirmAction	act	= CustomGameObject.AddComponentSafe<FriendConfirmAction>(window);

		act.MainPanel.GetComponent<UIPanel>().depth = depth + 1 ;
		
		act.OnStartAct.AddListener(() => 
		{
			act.Init(user, 3);
			act.UpdateUI();
		});
		
		act.PlayWindow();
		
		return window;
	}

	public static GameObject CreateForDetail(GameObject parent, int depth, UserFriendModel user)
	{
		// Unlike the other factories this loads the FriendDetailWindow prefab, which is where
		// UpdateUI looks for the mail and favorite buttons used by type 4.
		GameObject		window	= GameView.CreateObject("UI/Friend/FriendDetailWindow", parent, depth); 
		FriendConfirmAction	act	= CustomGameObject.AddComponentSafe<FriendConfirmAction>(window);

		act.MainPanel.GetComponent<UIPanel>().depth = depth + 1 ;
		
		act.OnStartAct.AddListener(() => 
		{
			act.Init(user, 4);
			act.UpdateUI();
		});
		
		act.PlayWindow();
		
		return window;
	}

	public static GameObject CreateForDelete(GameObject parent, int depth, UserFriendModel user)
	{
		GameObject		window	= GameView.CreateObject("UI/Friend/FriendConfrimWindow", parent, depth);
		FriendConfirmAction	act	= CustomGameObject.AddComponentSafe<FriendConfirmAction>(window);

		act.MainPanel.GetComponent<UIPanel>().depth = depth + 1 ;

		act.OnStartAct.AddListener(() => 
		{
			act.Init(user, 5);
			act.UpdateUI();
		});

		act.PlayWindow();

		return window;
	}

    public static GameObject CreateForBattle(GameObject parent, int depth, UserFriendModel user, MasterDungeonModel masterDungeon)
    {
        GameObject window = GameView.CreateObject("UI/Friend/FriendConfrimWindow", parent, depth);
        FriendConfirmAction act = CustomGameObject.AddComponentSafe<FriendConfirmAction>(window);

        act.MainPanel.GetComponent<UIPanel>().depth = depth + 1;
        // Stored before the listener and PlayWindow, so the dungeon is in place before any OK or
        // NG handler can run.
        act.masterDungeon = masterDungeon;

        act.OnStartAct.AddListener(() =>
        {
            act.Init(user, 6);
            act.UpdateUI();
        });

        act.PlayWindow();

        return window;
    }

	//----------------------------------------------------------------------------------
	//  規約メソッド
	protected override string Title {
		get {

            // Type 6 reuses type 1's title, detail and OK label; any type outside 1 to 6 gets the
            // generic CONFIRMATION title here and empty detail and OK text below.
            if (type == 1 || type == 6)
            {
				return Localization.Get("FriendConfrimWindow_Window_Title1");
			}
            else if (type == 2)
            {
				return Localization.Get("FriendConfrimWindow_Window_Title2");
			}
            else if (type == 3)
            {
				return Localization.Get("FriendConfrimWindow_Window_Title3");
			}
            else if (type == 4)
            {
				return Localization.Get("FriendConfrimWindow_Window_Title4");
			}
            else if (type == 5)
            {
				return Localization.Get("FriendConfrimWindow_Window_Title5");
			}
            else
            {
				return Localization.Get("CONFIRMATION");
			}
		}
	}

	protected override string Detail {
		get {

            if (type == 1 || type == 6)
            {
				// The localized template is filled with the value from
				// MasterDefineModel.GetDeleteFriendApplyTimeToDay through CustomString.Formats.
				return CustomString.Formats(Localization.Get("FriendConfrimWindow_Window_Detail1"), MasterDefineModel.GetDeleteFriendApplyTimeToDay());
			}
            else if (type == 2)
            {
				return Localization.Get("FriendConfrimWindow_Window_Detail2");
			}
            else if (type == 3)
            {
				return Localization.Get("FriendConfrimWindow_Window_Detail3");
			}
            else if (type == 4)
            {
				return Localization.Get("FriendConfrimWindow_Window_Detail4");
			}
            else if (type == 5)
            {
				return Localization.Get("FriendConfrimWindow_Window_Detail5");
			}
            else
            {
				return string.Empty;
			}
		}
	}

	protected override string ButtonTextOK {
		get {
            if (type == 1 || type == 6)
            {
				return Localization.Get("FriendConfrimWindow_ButtonOK_Label1");
			}
            else if (type == 2)
            {
				return Localization.Get("FriendConfrimWindow_ButtonOK_Label2");
			}
            else if (type == 3)
            {
				return Localization.Get("FriendConfrimWindow_ButtonOK_Label3");
			}
            else if (type == 4)
            {
				return Localization.Get("FriendConfrimWindow_ButtonOK_Label4");
			}
            else if (type == 5)
            {
				return Localization.Get("FriendConfrimWindow_ButtonOK_Label5");
			}
            else
            {
				return string.Empty;
			}
		}
	}

	protected override string ButtonTextNG {
		get {
			// Empty for every type.
			return string.Empty;
		}
	}


	//----------------------------------------------------------------------------------
	//  プロパティパラメーター
	int userId
	{
		get
		{
			// Dereferences userFrind, so it needs the non-null user that Init stores.
			return userFrind.userId;
		}
	}
	UserFriendModel FindUserFriend
	{
		get {
			// Looks in the friend list for the entry whose friendUserId equals this user's userId,
			// and returns null when there is none.
			return UserFriendModels.Instance.Find(x => x.friendUserId == userId);
		}
 	}


	//----------------------------------------------------------------------------------
	//  初期化
	public void Init(UserFriendModel user, int type)
	{
		userFrind	= user;
		this.type	= type;

		// The user and type are stored before the base Init runs.
		Init();
	}

	//----------------------------------------------------------------------------------
	//  初期化
	public void UpdateUI()
	{
		// ヘルパー情報
		GameObject helper = CustomGameObject.FindChild(Window, "HelperPos");
		// With no HelperPos child, the friend button is attached to the window root instead.
		if(helper == null)
		{
			helper	= Window;
		}
		FriendButtonAction.Create(helper, userFrind);

		// Only the detail window (type 4) wires up mail and favorites; if the user is not found in
		// the friend list, both favorite buttons keep their prefab state.
		if(type == 4)
		{
			// メールボタンを有効
			GameView.UpdateButtonAction(CustomGameObject.FindChild(Buttons, "ButtonMail"), ActionMail);

			// フレンド情報の取得
			UserFriendModel	friend	= FindUserFriend;

			if(friend != null)
			{
				// Exactly one of the two buttons is shown, chosen by IsFriendFavorite. Its action
				// flips that state: Off removes the favorite and On adds it.
				GameObject	buttonFavOn		= CustomGameObject.FindChild(Window, "Favorite/ButtonFavoriteOn");
				GameObject	buttonFavOff	= CustomGameObject.FindChild(Window, "Favorite/ButtonFavoriteOff");

				// フレンドステータス
				if(friend.IsFriendFavorite)
				{
					// お気に入り解除ボタン
					buttonFavOff.SetActive(true);
					buttonFavOn.SetActive(false);
					GameView.UpdateButtonAction(buttonFavOff, ActionRemoveFavorite);
				}
				else
				{
					// 不気に入り登録ボタン
					buttonFavOff.SetActive(false);
					buttonFavOn.SetActive(true);
					GameView.UpdateButtonAction(buttonFavOn, ActionAddFavorite);
				}
			}
		}

		// The apply window (type 2) reveals Button3 as a reject button when it exists. That button
		// starts RejectConfirm with the whole model and destroys this window straight away.
		if(type == 2)
		{
			// 拒否ボタンを有効
			GameObject buttonReject	= CustomGameObject.FindChild(Buttons, "Button3");

			if(buttonReject != null)
			{
				buttonReject.SetActive(true);
				GameView.UpdateButtonAction(buttonReject, () => 
				{
					GameCore.instance.StartCoroutine(GameCore.instance.LoadC<FriendController>().RejectConfirm(userFrind));
					GameObject.Destroy(gameObject);
				});
			}
		}
	}

	/// <summary>
	/// メールボタン
	/// </summary>
	public void ActionMail()
	{
		// Starts the mail coroutine without closing the window.
		GameCore.instance.StartCoroutine(GameCore.instance.LoadC<FriendController>().SendConfirm(userId));
	}

	//----------------------------------------------------------------------------------
	//  アクション

	public override void ActionOK()
	{
		// Dispatches on type; type 1 sends a plain friend request with false and null as its extra
		// arguments.
		if(type == 1)
		{
			GameCore.instance.StartCoroutine(GameCore.instance.LoadC<FriendController>().FriendRequest(userId, false, null));
		}
		else if(type == 2)
		{
			// フレンド承認
			GameCore.instance.StartCoroutine(GameCore.instance.LoadC<FriendController>().Apply(userId));
		}
		else if(type == 3)
		{
			// フレンド拒否
			GameCore.instance.StartCoroutine(GameCore.instance.LoadC<FriendController>().FriendRequestReject(userId));
		}
		else if(type == 4)
		{
			GameCore.instance.StartCoroutine(GameCore.instance.LoadC<FriendController>().RemoveConfirm(userFrind));
		}
		else if(type == 5)
		{
			GameCore.instance.StartCoroutine(GameCore.instance.LoadC<FriendController>().FriendRemove(userId));
		}
		else if (type == 6)
		{
            GameCore.instance.StartCoroutine(GameCore.instance.LoadC<FriendController>().BattleFriendRequest(userId, masterDungeon));
		}
		
		// Runs for every type, including values outside 1 to 6. The coroutines are started on
		// GameCore.instance rather than on this component, so destroying the window does not stop
		// them.
		Destroy (gameObject);
	}
    public override void ActionNG()
    {
        // Cancelling the battle window starts DungeonController.Route for the stored dungeon
        // without sending a friend request, then does the base cancel handling.
        if (type == 6)
        {
            GameCore.instance.StartCoroutine(GameCore.instance.LoadC<DungeonController>().Route(masterDungeon));
        }
        base.ActionNG();
    }
	/// <summary>
	/// Starts ApplyFavorite only in type 4, then calls the base ActionNG directly, which bypasses
	/// this class's ActionNG override and its type 6 branch.
	/// </summary>
	private void ActionAddFavorite()
	{
		if (type == 4)
		{
			GameCore.instance.StartCoroutine(GameCore.instance.LoadC<FriendController>().ApplyFavorite(userId));
		}
		base.ActionNG();
	}
	/// <summary>
	/// Mirrors ActionAddFavorite but starts RemoveFavorite.
	/// </summary>
	private void ActionRemoveFavorite()
	{
		if (type == 4)
		{
			GameCore.instance.StartCoroutine(GameCore.instance.LoadC<FriendController>().RemoveFavorite(userId));
		}
		base.ActionNG();
	}
}
