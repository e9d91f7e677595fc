/*
 * Shows a list of daily take entries, each with a description and a take button, and sends a take
 * request to the server when a button is pressed. Row i of descLabel and stateLabel is bound to
 * UserStrengthTakeModels.Instance.Get(i). SetWindow first hides rows that have no model and
 * repositions the rest. UpdateTakeButton then sets the state text and enables buttons only on
 * visible rows. RequestTake blocks input while TakeStrength runs, then stores the returned values
 * and shows a result message.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class StrengthTakeWindow : CommonWindowAction {

	[SerializeField]
	ControlView controlView = new ControlView();	// コントロール

	[System.Serializable]
	public class ControlView
	{
		public UISprite Bg = null;			// 背景
		public UISprite Banner = null;		// バナー

		public UISprite[] descIcon = null;
		public UILabel[] descLabel;			// 説明
		public UILabel[] stateLabel;
	}

	System.Action closbCb;

	/// <summary>
	/// ウィンドウの生成
	/// </summary>
	public static StrengthTakeWindow Create(int depth, System.Action closbcb)
	{
		GameObject go = GameView.CreateObject("UI/Home/StrengthTakeWindow", GameCore.instance.Main);
		StrengthTakeWindow act = CustomGameObject.AddComponentSafe<StrengthTakeWindow>(go);
		GameView.SetUIPanelDepthAll(go, depth);
		act.OnStartAct.AddListener(() =>  {
			act.Init();
			act.UpdateUI();
		});
		// The callback is stored after AddListener but before PlayWindow.
		act.closbCb = closbcb;
		act.PlayWindow();
		return act;
	}

	/// <summary>
	/// NGボタンの文字列
	/// </summary>
	protected override string ButtonTextNG {
		get { return string.Empty; }
	}

	public override void Init ()
	{
		base.Init ();
		SetWindow();
	}

	public void UpdateUI()
	{
		SingleMode();
	}

	void SetWindow()
	{
		// 背景画像けってい
		string SpriteKey = "bg_strength";
		INGUIAtlas atlas = GameCore.instance.CreateUIAtlas(SpriteKey, false);
		if(atlas != null)
		{
			UISprite sp = controlView.Bg;
			if(sp != null)
			{
				string spName = "strength_bg";
				sp.atlas = atlas;
				sp.spriteName = spName;
				sp.color = Color.white;
			}

			if(controlView.Banner != null)
			{
				string spName = "strength_banner";
				controlView.Banner.atlas = atlas;
				controlView.Banner.spriteName = spName;
				controlView.Banner.color = Color.white;	
			}

			if(controlView.descIcon != null)
			{
				for(int i = 0; i < controlView.descIcon.Length; i++)
				{
					UISprite spdesc = controlView.descIcon[i];
					if(spdesc != null)
					{
						string spName = CustomString.Formats("strength_descicon_{0}", i + 1);
						spdesc.atlas = atlas;
						spdesc.spriteName = spName;
						spdesc.color = Color.white;
					}
				}
			}
		}

		if(controlView.descLabel != null)
		{
			List<GameObject> showList = new List<GameObject>();
			for(int i = 0; i < controlView.descLabel.Length; i++)
			{
				// ラベルとオブジェクト取得
				UILabel label = controlView.descLabel[i];
				// The label sits two levels below its row object; the grandparent is the row that
				// gets shown, hidden and moved.
				GameObject parent = CustomGameObject.Parent(label.gameObject);
				GameObject paparent = CustomGameObject.Parent(parent);

				UserStrengthTakeModel takeStrength = UserStrengthTakeModels.Instance.Get(i);
				if(takeStrength != null){
					label.text = CustomString.Formats(
						Localization.Get("NewActivitys_StrengthTakeWin_Describes"),
						takeStrength.name,
						takeStrength.start_time,
						takeStrength.end_time
						);
					// 表示
					paparent.SetActive(true);
					showList.Add(paparent);
				}else{
					// 非表示
					paparent.SetActive(false);
				}
			}

			// 表示数で位置調整
			switch(showList.Count){
			// Visible rows are stacked down from a fixed top position. With two rows the step is
			// 270 - 89 = 181, placing them at 336 and 155. With three rows the step is 217 - 88 =
			// 129, placing them at 377, 248 and 119. Zero rows, or more than three, keep their
			// positions.
			case 1:
				float y = 248;
				GameObject first = CustomList.GetAt(showList, 0);
				CustomGameObject.SetPositionY(first, y);
				break;
			case 2:
				y = 336;
				for(int i = 0; i < showList.Count; i++){
					GameObject go = CustomList.GetAt(showList, i);
					CustomGameObject.SetPositionY(go, y - i * (270 - 89));
				}
				break;
			case 3:
				y = 377;
				for(int i = 0; i < showList.Count; i++){
					GameObject go = CustomList.GetAt(showList, i);
					CustomGameObject.SetPositionY(go, y - i * (217 - 88));
				}
				break;
			}
		}

		// Runs after the rows are hidden, because UpdateTakeButton reads each row's active state.
		UpdateTakeButton();
	}

	void UpdateTakeButton(){
		if(controlView.stateLabel != null)
		{
			for(int i = 0; i < controlView.stateLabel.Length; i++)
			{
				bool isTake = false;
				// ラベルとオブジェクト取得
				UILabel label = controlView.stateLabel[i];
				GameObject parent = CustomGameObject.Parent(label.gameObject);
				GameObject paparent = CustomGameObject.Parent(parent);

				// Relies on the row's own active flag set in SetWindow, so rows without a model
				// are skipped.
				if(paparent.activeSelf)
				{
					UserStrengthTakeModel takeStrength = UserStrengthTakeModels.Instance.Get(i);
					if(takeStrength != null){

						isTake = false;
						// The text depends on the last take time whether or not taking is open
						// now; only an open entry not yet taken today gets an active button.
						if(takeStrength.NowCanTake())
						{
							if(takeStrength.TodayHasTake(UserStrengthTakeModels.Instance.GetLastTakeTime(takeStrength.id)))
							{
								label.text = Localization.Get("NewActivitys_StrengthTakeWin_State_HasTake");
							}
							else
							{
								label.text = Localization.Get("NewActivitys_StrengthTakeWin_State_Take");
								isTake = true;
							}
						}
						else
						{
							if(takeStrength.TodayHasTake(UserStrengthTakeModels.Instance.GetLastTakeTime(takeStrength.id)))
							{
								label.text = Localization.Get("NewActivitys_StrengthTakeWin_State_HasTake");
							}
							else
							{
								label.text = Localization.Get("NewActivitys_StrengthTakeWin_State_NoTake");
							}
						}
						if(isTake)
						{
							parent.GetComponent<UIButton>().enabled = true;
							parent.GetComponent<UIButton>().SetState(UIButtonColor.State.Normal, true);
							// The entry's id is bound as the button's argument and later reaches
							// RequestTake.
							GameView.UpdateButtonAction(parent, RequestTake, takeStrength.id, 1);
						}
						else
						{
							parent.GetComponent<UIButton>().enabled = false;
							parent.GetComponent<UIButton>().SetState(UIButtonColor.State.Disabled, true);
						}
					}
				}


			}
		}
	}

	void RequestTake(object modelId)
	{
		// modelId is the boxed int given when the button was bound.
		int id = (int)modelId;
		// Clicks stay blocked until the request's callback runs, on success or failure.
		GameCore.instance.ActiveClick(false);
		GameCore.instance.StartCoroutine(TakeStrength(id,
			(int ret, object data)=>{
				GameCore.instance.ActiveClick(true);
				if(ret > 0)
				{
					JsonObject jsonObjs = new JsonObject(data);

					string reTime = jsonObjs.GetString("receive_time");
					// The new take time is stored before the refresh, so the pressed button
					// changes to the already-taken state.
					UserStrengthTakeModels.Instance.UpdateTakeTime(id, reTime);
					UpdateTakeButton();

					int type = jsonObjs.GetInt("type");
					int user_num = jsonObjs.GetInt("user_num");
					string tipsArg = string.Empty;
					// The type field picks which user status receives user_num: 1 sets nowAp and
					// its heal time, 2 sets bp and its time, and 3 sets the coop value through
					// SetCoopNowCp. Each case uses reTime as the timestamp.
					switch(type)
					{
						case 1:
						UserModel.myUser.UserStatus.nowAp = user_num;
						UserModel.myUser.UserStatus.LastApHealUnixTime = XDate.GetUnixTime(reTime);
						tipsArg = "NewActivitys_StrengthTakeWin_TakeSucc1";
						break;
						case 2:
						UserModel.myUser.UserStatus.bp = user_num;
						UserModel.myUser.UserStatus.LastBpUnixTime = XDate.GetUnixTime(reTime);
						tipsArg = "NewActivitys_StrengthTakeWin_TakeSucc2";
						break;
						case 3:
						UserModel.myUser.CoopUserStatus.SetCoopNowCp(user_num, reTime);
						tipsArg = "NewActivitys_StrengthTakeWin_TakeSucc3";
						break;
					}

					// receive_num fills the localized success message chosen above.
					int receive_num = jsonObjs.GetInt("receive_num");
					WarningAction.CreateSingle(
						Localization.Get("CONFIRMATION"),
						CustomString.Formats(Localization.Get(tipsArg), receive_num),
						Localization.Get("CLOSE"), 2000);
				}
				else{
					// On failure, data is the error message string from TakeStrength.
					WarningAction.CreateSingle(
						Localization.Get("ERROR"),
						data.ToString(),
						Localization.Get("CLOSE"), 7000);
				}
			}));
	}

	/// <summary>
	/// Reports through closecb: -1 with the API error message when the result check fails, or 1
	/// with the response's data object on success.
	/// </summary>
	IEnumerator TakeStrength(int id, System.Action<int, object> closecb = null){
		GameApi gameApi = new GameApi();
		gameApi.AddParam("scene", "user/user_daily_receive");
		gameApi.AddParam("game_key", GameValue.gameKey);
		gameApi.AddParam("user_token", UserModel.myUser.LoginToken);
		gameApi.AddParam("daily_id", id);

		// Waits for the request to finish, with the loading display, before the result is checked.
		yield return CommonController.ExecuteAndNowLoad(gameApi, true, false);

		JsonObject result = CommonController.CheckErrorForJson(gameApi, 0, false);
		// エラー
		if(result == null)
		{
			string message = string.Empty;
			JsonApiObject apiObj = new JsonApiObject(gameApi.result);
			if(apiObj != null)
				message = apiObj.ErrorMessage;

			if(closecb != null)
				closecb(-1, message);
			yield break;
		}

		object data = result.GetObject("data");

		if(closecb != null)
			closecb(1, data);
	}

	public override void ActionClose()
	{
		// Notifications are set before the base close runs, and the optional callback fires last.
		UserStrengthTakeModels.Instance.SetNotification();
		base.ActionClose();
		if(closbCb != null)
			closbCb();
	}
}
