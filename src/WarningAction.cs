/*
 * Builds modal warning and confirmation windows. Most static factories follow the same steps:
 * instantiate a Warning or WarningFit prefab, add this component, set the main panel one depth
 * above the creation depth, fill title and detail, assign the OK/NG callbacks, and then play the
 * window. UpdateConfirmButton turns those callbacks into button actions and hides any button whose
 * callback is null, so callbacks have to be assigned before it runs. Closing runs the base close
 * and then an optional stored close callback. The gacha, title-return and purchase paths start
 * their work as coroutines on GameCore.instance.
 */
using UnityEngine;
using System;

public class WarningAction : CommonWindowAction
{
	/// <summary>
	/// Optional close callback bundle that ActionClose invokes after the base close. It stays null
	/// unless SetCloseCbData is called, and then closing does nothing extra.
	/// </summary>
	private CloseCbData closeCbData;

	public WarningAction() : base()
	{
	}

	public void SetCloseCbData(CloseCbData closecbdata)
	{
		closeCbData = closecbdata;
	}

	/// <summary>
	/// Creates a fit-style window under any parent with no title, detail or callbacks, so the
	/// caller fills in the content afterwards.
	/// </summary>
	public static GameObject CreateFit(GameObject parent, int depth)
	{
		GameObject instance = GameView.CreateObject("UI/Window/WarningFit", parent, depth);
		WarningAction act = CustomGameObject.AddComponentSafe<WarningAction>(instance);
		// The main panel sits one above the depth given to CreateObject (220 becomes 221) so its
		// contents draw over the window layer.
		act.MainPanel.GetComponent<UIPanel>().depth = depth + 1;

		act.PlayWindow();
		return instance;
	}

	/// <summary>
	/// Single-callback fit variant. callbackNG is not assigned here, and UpdateConfirmButton hides
	/// the NG button and centres OK whenever callbackNG is null.
	/// </summary>
	static GameObject CreateFit(string title, string detail, GameCore.Callback yesCallback, int depth = 220)
	{
		GameObject instance = GameView.CreateObject("UI/Window/WarningFit", GameCore.instance.Main, depth);
		WarningAction act = instance.AddComponent<WarningAction>();
		act.MainPanel.GetComponent<UIPanel>().depth = depth + 1;

		act.SettingTitle(title);
		act.SettingDetail(detail);
		// yesCallback runs before ActionClose, so the callback still sees the window open.
		act.callbackOK = () => { yesCallback(); act.ActionClose(); };
		act.UpdateConfirmButton();

		act.PlayWindow();
		return instance;
	}
	/// <summary>
	/// Both labels get the same text, so whichever button UpdateConfirmButton left visible shows
	/// buttonName.
	/// </summary>
	public static GameObject CreateFitSingle(string title, string detail, string buttonName, GameCore.Callback yesCallback, int depth = 220)
	{
		GameObject obj = CreateFit(title, detail, yesCallback, depth);
		obj.GetComponent<WarningAction>().UpdateLabelButtonNG(buttonName);
		obj.GetComponent<WarningAction>().UpdateLabelButtonOK(buttonName);
		return obj;
	}
	/// <summary>
	/// Uses a fixed depth of 1350 (panel 1351) instead of a parameter, and sets both callbacks so
	/// both buttons stay visible.
	/// </summary>
	public static GameObject CreateFitConfirm(string title, string detail, GameCore.Callback yesCallback, GameCore.Callback noCallback)
	{
		GameObject instance = GameView.CreateObject("UI/Window/WarningFit", GameCore.instance.Main, 1350);
		WarningAction act = CustomGameObject.AddComponentSafe<WarningAction>(instance);
		act.MainPanel.GetComponent<UIPanel>().depth = 1351;

		act.SettingTitle(title);
		act.SettingDetail(detail);
		act.callbackNG = () => { noCallback(); act.ActionClose(); };
		act.callbackOK = () => { yesCallback(); act.ActionClose(); };
		act.UpdateLabelButtonOK(Localization.Get("YES"));
		act.UpdateLabelButtonNG(Localization.Get("NO"));
		act.UpdateConfirmButton();

		act.PlayWindow();
		return instance;
	}

	public static GameObject Create(string title, string detail, int depth = 220)
	{
		GameObject instance = GameView.CreateObject("UI/Window/Warning", GameCore.instance.Main, depth);

		WarningAction act = CustomGameObject.AddComponentSafe<WarningAction>(instance);
		act.MainPanel.GetComponent<UIPanel>().depth = depth + 1;

		// UpdateUI makes OK a plain close. The OK label is set only after PlayWindow has started.
		act.UpdateUI(title, detail);
		act.PlayWindow();
		act.UpdateLabelButtonOK(Localization.Get("YES"));
		return instance;
	}
	/// <summary>
	/// No callback is passed, so OK just closes, and both labels carry buttonName.
	/// </summary>
	public static GameObject CreateSingle(string title, string detail, string buttonName, int depth = 220)
	{
		GameObject instance = GameView.CreateObject("UI/Window/Warning", GameCore.instance.Main, depth);

		WarningAction act = CustomGameObject.AddComponentSafe<WarningAction>(instance);
		act.MainPanel.GetComponent<UIPanel>().depth = depth + 1;

		act.UpdateUI(title, detail);
		act.PlayWindow();
		act.UpdateLabelButtonNG(buttonName);
		act.UpdateLabelButtonOK(buttonName);
		return instance;
	}

	/// <summary>
	/// Only callbackOK is assigned, yet both labels are set. The NG label only matters if
	/// callbackNG is non-null when UpdateConfirmButton runs.
	/// </summary>
	public static GameObject Create(string title, string detail, GameCore.Callback yesCallback, int depth = 220)
	{
		GameObject instance = GameView.CreateObject("UI/Window/Warning", GameCore.instance.Main, depth);
		WarningAction act = instance.AddComponent<WarningAction>();
		act.MainPanel.GetComponent<UIPanel>().depth = depth + 1;

		act.SettingTitle(title);
		act.SettingDetail(detail);
		act.callbackOK = () => { yesCallback(); act.ActionClose(); };
		act.UpdateLabelButtonOK(Localization.Get("YES"));
		act.UpdateLabelButtonNG(Localization.Get("NO"));
		act.UpdateConfirmButton();
		act.PlayWindow();
		return instance;
	}

	/// <summary>
	/// Both callbacks run their action and then close, so both buttons remain active.
	/// </summary>
	public static GameObject CreateOkAndNg(string title, string detail, GameCore.Callback yesCallback, GameCore.Callback noCallback, int depth = 220)
	{
		GameObject instance = GameView.CreateObject("UI/Window/Warning", GameCore.instance.Main, depth);
		WarningAction act = instance.AddComponent<WarningAction>();
		act.MainPanel.GetComponent<UIPanel>().depth = depth + 1;

		act.SettingTitle(title);
		act.SettingDetail(detail);
		act.callbackOK = () => { yesCallback(); act.ActionClose(); };
		act.callbackNG = () => { noCallback(); act.ActionClose(); };
		act.UpdateLabelButtonOK(Localization.Get("YES"));
		act.UpdateLabelButtonNG(Localization.Get("NO"));
		act.UpdateConfirmButton();
		act.PlayWindow();
		return instance;
	}
	public static GameObject CreateSingle(string title, string detail, string buttonName, GameCore.Callback yesCallback, int depth = 220)
	{
		// Reuses Create, then overwrites both labels with buttonName after UpdateConfirmButton has
		// already chosen which buttons show.
		GameObject obj = Create(title, detail, yesCallback, depth);
		obj.GetComponent<WarningAction>().UpdateLabelButtonNG(buttonName);
		obj.GetComponent<WarningAction>().UpdateLabelButtonOK(buttonName);
		return obj;
	}
	/// <summary>
	/// Same as CreateFitConfirm but on the plain Warning prefab, at fixed depth 1350/1351.
	/// </summary>
	public static GameObject CreateForConfirm(string title, string detail, GameCore.Callback yesCallback, GameCore.Callback noCallback)
	{
		GameObject instance = GameView.CreateObject("UI/Window/Warning", GameCore.instance.Main, 1350);
		WarningAction act = CustomGameObject.AddComponentSafe<WarningAction>(instance);
		act.MainPanel.GetComponent<UIPanel>().depth = 1351;

		act.SettingTitle(title);
		act.SettingDetail(detail);
		act.callbackNG = () => { noCallback(); act.ActionClose(); };
		act.callbackOK = () => { yesCallback(); act.ActionClose(); };
		act.UpdateLabelButtonOK(Localization.Get("YES"));
		act.UpdateLabelButtonNG(Localization.Get("NO"));
		act.UpdateConfirmButton();

		act.PlayWindow();
		return instance;
	}

	/// <summary>
	/// Depth 10000 places this above the other warnings here. A null or empty msg falls back to the
	/// localized default detail. NG only closes, while OK returns to the title.
	/// </summary>
	public static GameObject CreateForTitleBack(string msg = null)
	{
		GameObject instance = GameView.CreateObject("UI/Window/Warning", GameCore.instance.Main, 10000);
		WarningAction act = CustomGameObject.AddComponentSafe<WarningAction>(instance);
		act.MainPanel.GetComponent<UIPanel>().depth = 10001;

		act.SettingTitle(Localization.Get("CONFIRMATION"));
		if (!CustomString.IsNullOrEmpty(msg))
		{
			act.SettingDetail(msg);
		}
		else
		{
			act.SettingDetail(Localization.Get("Warning_TitleBackDetail"));
		}
		act.callbackNG = act.ActionClose;
		act.callbackOK = act.ActionTitleBack;
		act.UpdateLabelButtonOK(Localization.Get("YES"));
		act.UpdateLabelButtonNG(Localization.Get("NO"));
		act.UpdateConfirmButton();

		act.PlayWindow();
		return instance;
	}

	/// <summary>
	/// Both buttons return to the title. The NG label is written directly, and SingleMode is
	/// applied after the buttons are wired.
	/// </summary>
	public static GameObject CreateForTitleBackOnly(string msg = null)
	{
		GameObject instance = GameView.CreateObject("UI/Window/Warning", GameCore.instance.Main, 10000);
		WarningAction act = instance.AddComponent<WarningAction>();
		act.MainPanel.GetComponent<UIPanel>().depth = 10001;

		act.SettingTitle(Localization.Get("CONFIRMATION"));
		if (!CustomString.IsNullOrEmpty(msg))
		{
			act.SettingDetail(msg);
		}
		else
		{
			act.SettingDetail(Localization.Get("Warning_TitleBackDetail"));
		}
		act.callbackNG = act.ActionTitleBack;
		act.callbackOK = act.ActionTitleBack;
		act.ButtonNgLabel.text = Localization.Get("GO_TITLE");
		act.UpdateConfirmButton();
		act.SingleMode();
		act.PlayWindow();
		return instance;
	}
	public static GameObject CreateForStoreReview(int type = 0)
	{
		return null;
	}
	public static GameObject CreateForPayConfirm(MasterPackageModel masterPackage)
	{
		// All panels under the instance are set to depth 2000, instead of just the main panel.
		GameObject instance = GameView.CreateObject("UI/Window/WarningFit", GameCore.instance.Main);
		WarningAction act = CustomGameObject.AddComponentSafe<WarningAction>(instance);
		GameView.SetUIPanelDepthAll(instance, 2000);

		//ダイアログ初期化
		act.SettingTitle(Localization.Get("Warning_CoinShopTitle_Confirm"));
		// Detail is the package's own confirm text followed by the localized buy line formatted
		// with masterPackage.sell.
		string msg = masterPackage.ConfirmDetail;
		msg += CustomString.Formats(Localization.Get("Warning_PackageBuyDetail"), masterPackage.sell);
		act.SettingDetail(msg);

		act.UpdateLabelButtonNG(Localization.Get("NO"));
		act.UpdateLabelButtonOK(Localization.Get("YES"));

		act.callbackNG = act.ActionClose;
		// Buttons are wired directly instead of through UpdateConfirmButton, so this method hides
		// neither button.
		GameView.UpdateButtonAction(act.ButtonNG, act.callbackNG);

		GameView.UpdateButtonAction(act.ButtonOK, () => {
			// IsOpen is checked at tap time, not at creation. A package that closed while the
			// dialog was open shows a depth-3000 notice and closes this window without paying.
			if (!masterPackage.IsOpen)
			{
				WarningAction.CreateSingle(Localization.Get("CONFIRMATION"),
					Localization.Get("Warning_PackageBuyDetail_Limit"), Localization.Get("CLOSE"), 3000);
				act.ActionClose();
				return;
			}
			Debug.Log(GameDefine.OSId);
			Debug.Log(masterPackage.storeCode);
			// Starts payment as the Package type with no completion callback, then closes
			// immediately without waiting for the payment coroutine.
			ActionPay((int)PayWindowAction.PaymentType.Package, masterPackage.id, null);
			act.ActionClose();
		});

		act.DetailLabel.alignment = NGUIText.Alignment.Center;
		act.PlayWindow();
		return instance;
	}

	public void UpdateUI(string title, string detail)
	{
		SettingTitle(title);
		SettingDetail(detail);
		// OK becomes a plain close, replacing any callbackOK set before this call.
		callbackOK = ActionClose;
		UpdateConfirmButton();
	}
	/// <summary>
	/// Base close runs first. The stored callback fires only when both the bundle and its CloseCb
	/// are non-null, and receives Ret and Data.
	/// </summary>
	public override void ActionClose()
	{
		base.ActionClose();
		if (closeCbData != null && closeCbData.CloseCb != null)
		{
			closeCbData.CloseCb(closeCbData.Ret, closeCbData.Data);
		}
	}

	public void UpdateGachaPay(InfoGachaModel infoGacha, GameConsumeRewardModel reward)
	{
		SettingTitle(infoGacha.name);
		SettingDetail(infoGacha.WarningSingleDetail(reward));
		callbackNG = ActionClose;
		callbackOK = () =>
		{
			// The coroutine is owned by GameCore.instance rather than this component, so closing
			// this window does not stop it. One round is started, and SelectedBtn records which
			// button led here.
			GameCore.instance.StartCoroutine(GameCore.instance.LoadC<GachaController>().GachaStart(1, infoGacha, reward));
			GachaExecuteResultActionEx.SelectedBtn = GachaExecuteResultActionEx.SELECTED_BTN.BTN_PAY;
			ActionClose();
		};
		ButtonOkLabel.text = Localization.Get("ROUND");
		ButtonNgLabel.text = Localization.Get("CLOSE");
		UpdateConfirmButton();
	}
	public void UpdateGachaSingle(InfoGachaModel infoGacha, GameConsumeRewardModel reward)
	{
		SettingTitle(infoGacha.name);
		SettingDetail(infoGacha.WarningSingleDetail(reward));
		callbackNG = ActionClose;
		callbackOK = () =>
		{
			// Identical to UpdateGachaPay except that SelectedBtn is BTN_SINGLE.
			GameCore.instance.StartCoroutine(GameCore.instance.LoadC<GachaController>().GachaStart(1, infoGacha, reward));
			GachaExecuteResultActionEx.SelectedBtn = GachaExecuteResultActionEx.SELECTED_BTN.BTN_SINGLE;
			ActionClose();
		};
		ButtonOkLabel.text = Localization.Get("ROUND");
		ButtonNgLabel.text = Localization.Get("CLOSE");
		UpdateConfirmButton();
	}

	public void UpdateGachaMulti(InfoGachaModel infoGacha, GameConsumeRewardModel reward)
	{
		SettingTitle(infoGacha.name);
		SettingDetail(infoGacha.WarningMultiDetail(reward));
		callbackNG = ActionClose;
		callbackOK = () =>
		{
			// The multi path starts 10 rounds, uses the multi detail text and records BTN_MULTI.
			GameCore.instance.StartCoroutine(GameCore.instance.LoadC<GachaController>().GachaStart(10, infoGacha, reward));
			GachaExecuteResultActionEx.SelectedBtn = GachaExecuteResultActionEx.SELECTED_BTN.BTN_MULTI;
			ActionClose();
		};
		ButtonOkLabel.text = Localization.Get("ROUND");
		ButtonNgLabel.text = Localization.Get("CLOSE");
		UpdateConfirmButton();
	}

	//交換時の警告
	public static GameObject GachaConsume(GameConsumeRewardModel reward)
	{
		// A null reward creates no window, and the method returns null.
		if (reward == null)
		{
			return null;
		}

		string msg = CustomString.Formats(Localization.Get("Warning_GachaConsumeDetail"), reward.name);
		GameObject obj = WarningAction.CreateOkAndNg(Localization.Get("CONFIRMATION"), msg,
		() =>
		{
			//コイン or ガチャ券
			if (reward.type == GameRewardType.Stone || reward.type == GameRewardType.PayStone)
			{
				// Stone and PayStone rewards open the coin list with argument 0. Every other
				// reward type opens the coin shop top. Cancel does nothing beyond closing, and the
				// window sits at depth 1000.
				GameCore.instance.StartCoroutine(GameCore.instance.LoadC<CoinController>().LoadAndList(0));
			}
			else
			{
				GameCore.instance.StartCoroutine(GameCore.instance.LoadC<CoinShopController>().Top());
			}
		},
		() => { },
		1000);
		return obj;
	}

	public void UpdateConfirmButton()
	{
		// The else-if means that when both callbacks are null only OK is hidden. This method never
		// re-activates a button, so a button hidden by an earlier call stays hidden.
		if (callbackOK == null)
		{
			ButtonOK.SetActive(false);
			CustomGameObject.SetPositionX(ButtonNG, 0.0f);
		}
		else if (callbackNG == null)
		{
			ButtonNG.SetActive(false);
			CustomGameObject.SetPositionX(ButtonOK, 0.0f);
		}

		// Both buttons are bound even when hidden, and a null callback is passed through as is.
		GameView.UpdateButtonAction(ButtonOK, callbackOK);
		GameView.UpdateButtonAction(ButtonNG, callbackNG);
	}

	public void ActionTitleBack()
	{
		// The title coroutine runs on GameCore.instance, so it continues after this window closes.
		GameCore.instance.StartCoroutine(GameCore.instance.LoadC<MainController>().Title());
		ActionClose();
	}

	/// <summary>
	/// 購入処理.
	/// </summary>
	/// <param name="type">購入タイプ(1：アイテム、2：消費)</param>
	/// <param name="id">購入制御用アイテムID</param>
	/// <param name="closecb">購入完了結果</param>
	public static void ActionPay(int type, int id, Action<int, string> closecb = null)
	{
		// A master value of exactly 1 selects the debug payment path. A missing key yields -1 and
		// so takes the normal CheckPaymentPhase path.
		bool isDebugPayment = MasterDefineModel.GetValueToInt("IS_DEBUG_PAYMENT", -1) == 1;

		if (isDebugPayment)
		{
			//デバッグ用処理
			GameCore.instance.StartCoroutine(GameCore.instance.LoadC<CoinController>().ExecutePaymentForDebug(type , id, closecb));
		}
		else
		{
			GameCore.instance.StartCoroutine(GameCore.instance.LoadC<CoinController>().CheckPaymentPhase(type , id, closecb));
		}
	}
}
