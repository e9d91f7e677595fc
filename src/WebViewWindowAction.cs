/*
 * Shows a web page inside a window. Create appends the user's game key, game id and OS id as query
 * parameters. CreateOnly instantiates the prefab and defers Init until the window's start event,
 * and ActionOpenWindow sets up the web view, sizes it and loads the stored URL. Pages send
 * comma-separated messages back. A buy message hides the window, loads purchase data and runs the
 * stone order and confirmation coroutines, showing the window again on errors or on certain
 * results. Closing hides the web view and destroys the object.
 */
using UnityEngine;
using System.Collections;
using System;

public class WebViewWindowAction : CommonWindowAction
{
	/// <summary>
	/// Widget whose on-screen rectangle defines the web view margins. When null, CorSetSize uses
	/// fixed fallback margins.
	/// </summary>
	[SerializeField] UIWidget wigetSize;
	[SerializeField] UIButton closeBtn;
	[SerializeField] WebViewObject webViewObject;

	readonly string[] BROWSER_URLS = new[]
	{
		"https://test.app-host.example"
		,"https://app-host.example"
		,"https://partner-site.example/"
		,"https://ejje.weblio.jp"
		,"http://192.168.93.19:8082/"
		,"http://203.0.113.5/"
		,"https://qa.game-studio.example"
		,"http://qa.game-studio.example"
		,"https://gov.game-studio.example"
		,"http://gov.game-studio.example"
		,"https://prod.game-studio.example"
		,"http://prod.game-studio.example"
	};

	/// <summary>
	/// Set by the web view error callback and cleared only by Init(title, url).
	/// </summary>
	bool isError = false;
	[SerializeField] UILabel label;

	string tmpTitle = string.Empty;
	string tURL = string.Empty;

	public static GameObject Create(GameObject parent, string title, string url, int depth = 30000)
	{
		// Parameters are joined with '&', so the passed URL is expected to already contain a query
		// string.
		url += "&gk=" + UserModel.myUser.gameKey + "&gi=" + UserModel.myUser.gameId + "&os=" + GameDefine.OSId;
		return CreateOnly(parent, title, url, depth);
	}

	public static GameObject CreateOnly(GameObject parent, string title, string url, int depth)
	{
		GameObject obj = GameView.CreateObject("UI/Network/NetworkInfo", parent, depth);
		WebViewWindowAction act = CustomGameObject.AddComponentSafe<WebViewWindowAction>(obj);
		act.MainPanel.GetComponent<UIPanel>().depth = depth + 1;
		
		// Title and URL are applied only when the window's start event fires, not at creation.
		act.OnStartAct.AddListener(() =>
		{
			act.Init(title, url);
		});
		act.PlayWindow();
		return obj;
	}

	/// <summary>
	/// A null or empty stored title falls back to the localized INFOMATION text.
	/// </summary>
	string TmpTitle
	{
		set { tmpTitle = value; }
		get
		{
			if (CustomString.IsNullOrEmpty(tmpTitle))
			{
				return Localization.Get("INFOMATION");
			}
			return tmpTitle;
		}
	}

	public void Init(string title, string url)
	{
		TmpTitle = title;
		tURL = url;

		isError = false;

		// Fields are set before the parameterless Init runs, and Title returns TmpTitle.
		Init();
	}

	protected override string Title
	{
		get { return TmpTitle; }
	}

	public override void ActionOpenWindow()
	{
		// The close button is wired before the null check, so it works even without a web view.
		GameView.UpdateButtonAction(closeBtn.gameObject, ActionClose);
		if (webViewObject == null)
		{
			return;
		}
		CustomGameObject.SetParent(webViewObject.gameObject, gameObject);

		bool inEditor = false;
		inEditor = true;

		webViewObject.Init(
			new Action<string>( (string msg) =>
				{
					Debug.Log("WEBVIEW : " + msg);
					// The first comma-separated element is the command name, and later elements
					// are its arguments.
					string[] msgs = msg.Split(new char[] {','});
					if (msgs.Length <= 0)
					{
						return;
					}
					if (msgs[0] == "setAdjustTracking")
					{
						Track.CollaboEntry(msgs[1], msgs[2], msgs[3]);
					}
					else if (msgs[0] == "buy")
					{
						// The window and web view are hidden while the purchase flow runs. Each
						// error or result path below decides whether to show them again.
						gameObject.SetActive(false);
						webViewObject.SetVisibility(false);

						// A missing or non-numeric id leaves 0, which leads to the ParamInvalid
						// error. For example, "buy,abc" gives goodsId 0.
						int goodsId = 0;
						if (msgs.Length > 1)
						{
							if (!int.TryParse(msgs[1], out goodsId))
							{
								goodsId = 0;
							}
						}
						// page defaults to 0 in the same way, and is used only when a result
						// reloads the page.
						int page = 0;
						if (msgs.Length > 2)
						{
							if (!int.TryParse(msgs[2], out page))
							{
								page = 0;
							}
						}
						int paymentType = 3;
						Debug.Log(CustomString.Formats("WEBVIEW.buy : msgs.Length = {0}, goodsId = {1}, paymentType = {2}", msgs.Length, goodsId, paymentType));
						if (goodsId > 0)
						{
							GameCore.instance.StartCoroutine(LoadPurchaseData(goodsId, () =>
							{
								// After purchase data loads, the id must match a shop stone that
								// is sellable. Otherwise the cache is cleared, and a depth-7000
								// error appears whose button shows the window again.
								MasterStoneModel stone = MasterStoneModels.Instance.Shops.Find(x => x.id == goodsId);
								if (stone == null)
								{
									MasterStoneModels.Instance.AllClear();
									WarningAction.CreateSingle(Localization.Get("ERROR"),
										Localization.Get("Warning_MasterStone_WebBuy_NotExists"),
										Localization.Get("CLOSE"),
										() =>
										{
											gameObject.SetActive(true);
											webViewObject.SetVisibility(true);
										},
										7000);
								}
								else if (!stone.CheckEnableSell)
								{
									MasterStoneModels.Instance.AllClear();
									WarningAction.CreateSingle(Localization.Get("ERROR"),
										Localization.Get("Warning_MasterStone_WebBuy_CanotSell"),
										Localization.Get("CLOSE"),
										() =>
										{
											gameObject.SetActive(true);
											webViewObject.SetVisibility(true);
										},
										7000);
								}
								else
								{
									// The order runs first and then the confirmation. If the
									// order's failure callback runs, the cache is cleared and the
									// window closes.
									GameCore.instance.StartCoroutine(GameCore.instance.LoadC<CoinController>().GetOrderStone(stone, paymentType, () =>
									{
										GameCore.instance.StartCoroutine(GameCore.instance.LoadC<CoinController>().ExecuteStonePaymentConfirm(stone, paymentType,
											(int ret, string data) =>
											{
												Debug.Log(CustomString.Formats("WebViewPurchase.closeCb : ret = {0}, data = {1}", ret, data));
												// Results of 0 or less, and 99, clear the cache and
												// show the window again. 99 also reloads with the
												// page appended, so tURL "a b?x=1" with page 2
												// becomes "a%20b?x=1&page=2". Other positive results
												// leave the window hidden.
												if (ret < 0 || ret == 0 || ret == 99)
												{
													MasterStoneModels.Instance.AllClear();
													gameObject.SetActive(true);
													webViewObject.SetVisibility(true);
													if (ret == 99)
													{
														string url = tURL.Replace(" ", "%20") + CustomString.Formats("&page={0}", page);
														Debug.Log(CustomString.Formats("WebView.LoadURL : page = {0}", page));
														webViewObject.LoadURL(url);
													}
												}
											}));
									}, () =>
										{
											MasterStoneModels.Instance.AllClear();
											ActionClose();
										}));
								}
							},
							() =>
							{
								// If purchase data fails to load, the whole window closes.
								ActionClose();
							}));
						}
						else
						{
							WarningAction.CreateSingle(Localization.Get("ERROR"),
								Localization.Get("Warning_MasterStone_WebBuy_ParamInvalid"),
								Localization.Get("CLOSE"),
								() =>
								{
									gameObject.SetActive(true);
									webViewObject.SetVisibility(true);
								},
								7000);
						}
					}
				}),
			inEditor,
			"Mozilla/5.0 (iPhone; CPU iPhone OS 7_1_2 like Mac OS X) AppleWebKit/537.51.2 (KHTML, like Gecko) Version/7.0 Mobile/11D257 Safari/9537.53",
			( string error ) =>
			{
				isError = true;
				Debug.Log("ERROR:" + error);
			},
			( string loaded ) =>
			{
				// An error earlier in the load replaces the loading text with the localized
				// failure message when loading finishes.
				if (isError)
				{
					if (label != null)
					{
						label.text = Localization.Get("NetworkInfo_Window_LoadingText_Failed");
					}
				}
				Debug.Log("LOADED:" + loaded);
			}
			, false);
		StartCoroutine(CorSetSize());
		webViewObject.SetBrowserURL(BROWSER_URLS);
		webViewObject.SetVisibility(true);
		// Only spaces are encoded before loading, and every other character passes through
		// unchanged.
		webViewObject.LoadURL(tURL.Replace(" ", "%20"));
	}

	/// <summary>
	/// Runs VipBounsDataLoad to completion and reads its last yielded value as an int. A value of 0
	/// or less calls failcb, and anything higher calls succcb. Both callbacks are optional.
	/// </summary>
	public IEnumerator LoadPurchaseData(int goodsId, Action succcb = null, Action failcb = null)
	{
		//アイテム一覧取得
		IEnumerator coroutine = GameCore.instance.LoadC<CoinController>().VipBounsDataLoad(goodsId, 0);
		yield return coroutine;
		if (CustomIEnumrator.CurrentCast<int>(coroutine) <= 0)
		{
			if (failcb != null)
			{
				failcb();
			}
			yield break;
		}

		//データ取得完了時処理
		if (succcb != null)
		{
			succcb();
		}
	}
	IEnumerator CorSetSize()
	{
		// Half-screen margins on every side shrink the view to nothing until real sizing. On a
		// 1080x1920 screen, that gives margins of 540 and 960.
		int w = Screen.width / 2;
		int h = Screen.height / 2;
		webViewObject.SetMargins(w, h, w, h);

		// Waiting two frames lets the widget's corners be read after layout has updated.
		yield return null;
		yield return null;

		if (wigetSize == null)
		{
			// Fallback margins are 10 at each side, 105 at the bottom and up + 105 at the top. For
			// example, a width of 1080 with baseWidth 720 gives up = 180, so the top margin is
			// 285.
			int up = Mathf.FloorToInt(Screen.width / (GameValue.baseWidth / 120f));
			int down = 105;
			webViewObject.SetMargins(10, up + down, 10, down);
			yield break;
		}

		//Global
		Vector3 topLeft = wigetSize.worldCorners[0];
		Vector3 bottomRight = wigetSize.worldCorners[2];

		//Local
		Camera cam = GameCore.instance.ACamera.GetComponent<Camera>();
		Vector3 screenTopLeft = cam.WorldToScreenPoint(topLeft);
		Vector3 screenBottomRight = cam.WorldToScreenPoint(bottomRight);

		int marginLeft = (int)screenTopLeft.x;
		// Screen y grows upward, so the top margin is the height minus the top-right y. For
		// example, 1920 - 1700 gives 220.
		int marginTop = (int)(Screen.height - screenBottomRight.y);
		int marginRight = (int)(Screen.width - screenBottomRight.x);
		int marginBottom = (int)screenTopLeft.y;

		webViewObject.SetMargins(marginLeft, marginTop, marginRight, marginBottom);
	}
	/// <summary>
	/// Hides the native view first, then destroys the whole object instead of running the base
	/// close.
	/// </summary>
	public override void ActionClose()
	{
		if (webViewObject != null)
		{
			webViewObject.SetVisibility(false);
		}
		UnityEngine.Object.Destroy(gameObject);
	}
}
