/*
 * Runs the first-run tutorial and the first-visit help popups. Next and End call the
 * "tutorial/next" and "tutorial/end" APIs and store the returned user data, then either route the
 * user onward or start the guide that ExecuteMajorTutorial picks from
 * UserModel.myUser.tutorialPoint. Each step guide waits for any scene transition to finish, finds
 * its target UI object, plays a story script through EasyStoryManager and points at the object
 * with TapNavigator. Callbacks chain each step into the next coroutine, or back into Next or End.
 * Battle guidance is a separate step counter held in BattleTutorialPoint and IsAttacked.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Transition;
using UniRx;

public class TutorialController : CommonController {
	// ゲームアセットと保存名の紐づけ
	public static Dictionary<string, string> AssetNames;

	/// <summary>
	/// Runs once before the class is first used, so AssetNames is filled before any lookup.
	/// "tutorial_battle" and "tutorial_study" both map to "tutorial_9", so a lookup from value back
	/// to key does not give a single key.
	/// </summary>
	static TutorialController() {
		AssetNames = new Dictionary<string, string>() {
			{"tutorial_arena", "tutorial_1"},
			{"tutorial_town", "tutorial_2"},
			{"unit_evolution", "tutorial_3"},
			{"unit_fusion", "tutorial_7"},
			{"unit_limit", "tutorial_8"},
			{"unit_skill", "tutorial_99"},
			{"tutorial_coop", "tutorial_6"},
			{"tutorial_battle", "tutorial_9"},
			{"tutorial_battle1", "tutorial_20"},
			{"tutorial_battle2", "tutorial_21"},
			{"tutorial_battle3", "tutorial_22"},
			{"tutorial_battle4", "tutorial_23"},
			{"tutorial_study", "tutorial_9"},
			{"unit_top", "tutorial_4"},
			{"unit_equip", "tutorial_5"},
			{"tutorial_guild", "tutorial_10"},
			{"tutorial_first", "tutorial_11"},
			{"tutorial_shop", "tutorial_12"},
			{"tutorial_normal_quest", "tutorial_13"},
			{"tutorial_event_quest", "tutorial_14"},
			{"tutorial_tower", "tutorial_15"},
			{"tutorial_gacha", "tutorial_16"}
		};
	}

	/// <summary>
	/// When TutorialPoint is not the default -1, it is sent as "tutorial_point" (TutorialManga
	/// passes TutorialType.Convert). If the call fails, input is re-enabled and the coroutine
	/// stops. On success, isTransition true routes through UserController.Route(false). With false,
	/// the guide for the new point runs directly.
	/// </summary>
	public IEnumerator Next(bool isTransition = true, int TutorialPoint = -1) {
		GameCore.instance.ActiveClick(false);
		GameApi api = new GameApi();
		api.AddParam("scene", "tutorial/next");
		api.AddParam("game_key", GameValue.gameKey);
		api.AddParam("user_token", UserModel.myUser.LoginToken);

		if(TutorialPoint != -1) {
			api.AddParam("tutorial_point", TutorialPoint);
		}

		yield return ExecuteAndNowLoad(api);

		// CheckErrorForJson returns null when the call failed, and both failure paths below depend
		// on that. The retry status None and the value 3500 are passed through as they stand.
		JsonObject result = CheckErrorForJson(api, GameRetry.RetryStatus.None, 3500);
		if(result == null) {
			GameCore.instance.ActiveClick(true);
			yield break;
		}

		yield return null;

		GameDataModel.SetDataForUser(result);

		yield return null;

		if(isTransition) {
			yield return GameCore.instance.LoadC<UserController>().Route(false);
		} else {
			// tutorialPoint here is the new value just stored from the server response. For
			// GachaExecute no guide runs; ExecuteMajorTutorial would call Next again for that
			// point.
			if(UserModel.myUser.tutorialPoint != TutorialType.GachaExecute)
				yield return ExecuteMajorTutorial();
		}
	}

	/// <summary>
	/// Marks the tutorial as finished on the server and stores the returned user data. With
	/// isTransition, HomeController.MainFromTitle is started on GameCore and is not awaited, so End
	/// returns right after starting it.
	/// </summary>
	public IEnumerator End(bool isTransition = true) {
		GameCore.instance.ActiveClick(false);
		GameApi api = new GameApi();
		api.AddParam("scene", "tutorial/end");
		api.AddParam("game_key", GameValue.gameKey);
		api.AddParam("user_token", UserModel.myUser.LoginToken);

		yield return ExecuteAndNowLoad(api);

		JsonObject result = CheckErrorForJson(api, GameRetry.RetryStatus.None);
		if(result == null) {
			yield break;
		}
		GameDataModel.SetDataForUser(result);

		yield return null;

		if(isTransition) {
			GameCore.instance.StartCoroutine(GameCore.instance.LoadC<HomeController>().MainFromTitle());
		}
	}

	/// <summary>
	/// Loads the name-entry scene. The menu BGM starts and input is re-enabled only after the
	/// transition has finished.
	/// </summary>
	public IEnumerator Name() {
		GameCore.instance.ActiveClick(false);
		SceneLoader.LoadScene("TutorialName");
		yield return SceneLoader.OnTransitionFinished.ToYieldInstruction();
		SoundManager.Instance.PlayBGM(GameSoundDefine.BGM_MENU);
		GameCore.instance.ActiveClick(true);
	}

	public IEnumerator NameConfirm(string name) {
		GameCore.instance.ActiveClick(false);

		// Only creates the confirmation window. Input is re-enabled one frame later, without
		// waiting for the user's answer.
		TutorialNameConfirmAction.Create(1000, name);

		yield return null;

		GameCore.instance.ActiveClick(true);
	}

	public IEnumerator ExecuteRename(string text) {
		GameCore.instance.ActiveClick(false);
		GameApi api = new GameApi();
		api.AddParam("scene", "user/rename");
		api.AddParam("game_key", GameValue.gameKey);
		api.AddParam("user_token", UserModel.myUser.LoginToken);
		// The name is URL-escaped before it is added as a parameter.
		api.AddParam("name", WWW.EscapeURL(text));

		yield return ExecuteAndNowLoad(api);

		JsonObject result = CheckErrorForJson(api, 0, false);
		if(result == null) {
			// The generic network warning appears only when the API has not already shown its own
			// window, so the user never sees two error windows.
			if(!api.IsShowWindow) {
				WarningAction.CreateSingle(Localization.Get("NET_ERROR"), Localization.Get("Warning_NetErrorDetail_2"), Localization.Get("CLOSE"), 10000);
			}
			yield break;
		}

		GameDataModel.SetDataForUser(result);
		yield return null;

		// On success the user is routed onward through Next with isTransition true, started but
		// not awaited.
		StartCoroutine(Next());
	}

	public IEnumerator MainFromTutorial() {
		GameCore.instance.ActiveClick(false);
		SceneLoader.LoadScene("Home");
		yield return SceneLoader.OnTransitionFinished.ToYieldInstruction();
		SoundManager.Instance.PlayBGM(GameSoundDefine.BGM_MENU);
		GameCore.instance.ActiveClick(true);
	}

	/// <summary>
	/// Same as the overload above, except endAct runs after the BGM starts and before input is
	/// re-enabled. A null endAct is skipped.
	/// </summary>
	public IEnumerator MainFromTutorial(System.Action endAct) {
		GameCore.instance.ActiveClick(false);
		SceneLoader.LoadScene("Home");
		yield return SceneLoader.OnTransitionFinished.ToYieldInstruction();
		SoundManager.Instance.PlayBGM(GameSoundDefine.BGM_MENU);
		if(null != endAct) endAct();
		GameCore.instance.ActiveClick(true);
	}

	public IEnumerator PlayMovie() {
		GameCore.instance.ActiveClick(false);
		SceneLoader.LoadScene("VideoPlayer");
		yield return SceneLoader.OnTransitionFinished.ToYieldInstruction();
		// The BGM is stopped only after the video scene has finished loading.
		SoundManager.Instance.StopBGM();
		SoundManager.Instance.RemoveNotNowBGM();
		GameCore.instance.ActiveClick(true);
	}

	// 最初に表示されるはず（無理矢理ルートを組んでるみたいだけれど）
	public IEnumerator ExecuteMajorTutorial() {
		// Picks the guide for the current tutorialPoint. Any point not listed runs nothing and
		// only yields one frame.
		switch(UserModel.myUser.tutorialPoint) {
			case TutorialType.Quest:
				yield return TutorialQuest();
				break;
			case TutorialType.Gacha:
				yield return TutorialGacha();
				break;
			case TutorialType.GachaExecute:
				// At point 6 the server is moved on; Home, reached at point 7, runs the unit step (case 7).
				yield return Next();
				break;
			case TutorialType.Unit:
				yield return TutorialUnit();
				break;
			case TutorialType.Mission:
				yield return TutorialMission();
				break;
			case TutorialType.Convert:
				yield return TutorialConvert();
				break;
		}

		yield return null;
	}


	// Bコーの場合は一回だけしか呼ばれないため
	// ステート管理を流用する
	int _BattleTutorialPoint;
	/// <summary>
	/// Step counter for ExecuteBattleTutorial. It is incremented only inside the last dialog
	/// callback of a step, so a step counts as done only once its final dialog closes.
	/// </summary>
	public int BattleTutorialPoint {
		set { _BattleTutorialPoint = value; }
		get { return _BattleTutorialPoint; }
	}

	// 戦闘終了時に攻撃したかどうかを保存しておく
	bool _isAttacked;
	/// <summary>
	/// Read by ExecuteBattleTutorial and cleared by it on every call, so each call sees only what
	/// was set since the previous call.
	/// </summary>
	public bool IsAttacked {
		set { _isAttacked = value; }
		get { return _isAttacked; }
	}

	/// <summary>
	/// Each call plays at most one step. 0 shows the briefing, 1 shows a story followed by two
	/// dialogs in turn, and 2 plays only when _isAttacked is set. Points of 3 and above do nothing.
	/// Example: at point 2 with no attack, nothing is shown and the point stays 2, so the next call
	/// checks again.
	/// </summary>
	public IEnumerator ExecuteBattleTutorial() {
		switch(BattleTutorialPoint) {
			// 最初に表示される作戦会議
			case 0:
				EasyStoryManager.Load("tutorial_battle1.txt", (x, index) => {
					TutorialFirstAccessAction.Create(1000, "tutorial_battle1", () => {
						BattleTutorialPoint++;
					});
				});

				break;

			// ２回目とか３回目から
			// （Bコーの修正により１回でOK）
			// （リストに反映されてから１つは選択状態）
			case 1:
				EasyStoryManager.Load("tutorial_battle4.txt", (x, index) => {
					TutorialFirstAccessAction.Create(1000, "tutorial_battle2", () => {
						TutorialFirstAccessAction.Create(1000, "tutorial_battle3", () => {
							BattleTutorialPoint++;
						});
					});
				});

				break;

			case 2:
				if(_isAttacked) {
					EasyStoryManager.Load("tutorial_battle5.txt", (x, index) => {
						TutorialFirstAccessAction.Create(1000, "tutorial_battle4", () => {
							BattleTutorialPoint++;
						});
					});
				}
				break;
		}

		// Cleared whichever case ran, including 0 and 1.
		_isAttacked = false;
		yield return null;
	}

	/// <summary>
	/// Advances the tutorial only when the user is at GachaExecute; at any other point nothing
	/// happens.
	/// </summary>
	public void CheckTutorialEndPoint() { 
		if(UserModel.myUser.tutorialPoint == TutorialType.GachaExecute)
			GameCore.instance.StartCoroutine(Next());
	}
	

	#region TUTORIAL_PROGRESS
	// チュートリアル開始
	public IEnumerator TutorialIntroduction() {
		// A dungeon or quest still in progress is ended first, through DungeonController.End(2).
		if(UserModel.myUser.UserDungeonAction.IsDungeon || UserModel.myUser.UserQuestAction.IsQuest) {
			yield return GameCore.instance.LoadC<DungeonController>().End(2);
		}

		// Polls once per frame until no loading indicator is active, so the error flag checked
		// below belongs to finished requests.
		while(true) {
			if(GameCore.instance.IsActiveNowLoad()) {
				yield return null;
			} else {
				break;
			}
		}

		if(GameApi.isResultError) {
			yield break;
		}

		// クエスト遷移を省いてロードする
		EasyStoryManager.LoadNewScene("tutorial_pre_battle.txt", (x, index) => {
			// When the story callback reports index 2, the step is advanced. Any other index
			// starts the tutorial quest through WorldController.
			if(index == 2)
				GameCore.instance.StartCoroutine(Next());
			else
				GameCore.instance.StartCoroutine(GameCore.instance.LoadC<WorldController>().BeginTutorialQuest());

		});

		yield return null;
	}

	/// <summary>
	/// Only advances the step; Next is started on GameCore and not awaited.
	/// </summary>
	public IEnumerator TutorialIntroductionEnd() {
		GameCore.instance.StartCoroutine(Next());
		yield return null;
	}

	
	// ガチャ
	public IEnumerator TutorialGacha() {
		GameCore.instance.ActiveClick(false);
		yield return null;

		// Waits until the transition overlay is gone, so the objects looked up below belong to the
		// newly shown scene.
		while(SceneLoader.IsShowTransiton)
			yield return null;

		// 遷移抜け
		if(UserModel.myUser.totalStone < 300) {
			yield return Next();
			yield break;
		}

		// Looks for the footer button by its path under HomeMainAction first, then by name across
		// the scene. The story callback searches again if the object is still null by then.
		GameObject tapObj = null;
		var act = SceneLoader.GetRootUIComponent<HomeMainAction>();
		if(null != act)	tapObj = CustomGameObject.FindChild(act.gameObject, "FooterAnchor/Footer/Block5");
		if(null == tapObj) tapObj = GameObject.Find("Block5");

		EasyStoryManager.Load("tutorial_gacha1.txt", (x, index) => {
			if(null == tapObj) tapObj = GameObject.Find("Block5");
			TapNavigator.Create(tapObj, () => {
			});
		});
	}


	// ページ選択
	public IEnumerator TutorialGachaPage(GameObject btn) {
		GameCore.instance.ActiveClick(false);
		yield return null;

		while(SceneLoader.IsShowTransiton)
			yield return null;

		// 遷移抜け
		if(UserModel.myUser.totalStone < 300) {
			yield return Next();
			yield break;
		}


		// The button passed in is used when given; otherwise "Button1" is found by name.
		GameObject tapObj = btn;
		if(null == tapObj) tapObj = GameObject.Find("Button1");

		EasyStoryManager.Load("tutorial_gacha2.txt", (x, index) => {
			// 他チュートリアルとの連携
			TutorialFirstAccessAction.Create(1000, "tutorial_gacha", () => {
				if(null == tapObj) tapObj = GameObject.Find("Button1");
				TapNavigator.Create(tapObj, () => {
					Debug.Log("TutorialGachaPage Next");
				});
			});
		});
	}


	// 二重ガチャ選択
	public IEnumerator TutorialGachaExecuteConfirm(GameObject btn) {
		GameCore.instance.ActiveClick(false);
		// Waits in 0.1 s steps of real time, unaffected by Time.timeScale, until the previous
		// TapNavigator finishes, so two pointers are never shown at once.
		while(TapNavigator.isPlay)
			yield return new WaitForSecondsRealtime(0.1f);

		// 遷移抜け
		if(UserModel.myUser.totalStone < 300) {
			yield return Next();
			yield break;
		}

		yield return null;
		yield return null;

		// Falls back to a scene-wide search for "ButtonOK" when no button is passed.
		if(null == btn) btn = GameObject.Find("ButtonOK");
		TapNavigator.Create(btn, () => {
			Debug.Log("TutorialGachaExecuteConfirm ButtonOK");
		});
		yield return null;
	}


	// ユニット選択
	public IEnumerator TutorialUnit() {
		GameCore.instance.ActiveClick(false);
		yield return null;

		while(SceneLoader.IsShowTransiton)
			yield return null;

		// Same lookup as the gacha step, for the Block2 footer button.
		GameObject tapObj = null;
		var act = SceneLoader.GetRootUIComponent<HomeMainAction>();
		if(null != act)		tapObj = CustomGameObject.FindChild(act.gameObject, "FooterAnchor/Footer/Block2");
		if(null == tapObj)	tapObj = GameObject.Find("Block2");

		EasyStoryManager.Load("tutorial_unit1.txt", (x, index) => {
			TapNavigator.Create(tapObj, () => {
			});
		});
	}


	// ページ
	public IEnumerator TutorialUnitPage(GameObject btn) {
		GameCore.instance.ActiveClick(false);
		yield return null;

		while(SceneLoader.IsShowTransiton)
			yield return null;

		EasyStoryManager.Load("tutorial_unit2.txt", (x, index) => {
			// btn is used as passed, with no fallback search.
			TapNavigator.Create(btn, () => {
			});
		});
	}

	// 編成（１体目）
	public IEnumerator TutorialPartyEdit(GameObject btn) {
		GameCore.instance.ActiveClick(false);
		while(TapNavigator.isPlay)
			yield return new WaitForSecondsRealtime(0.1f); 	// STORYが微妙にかぶるのでウエイット

		yield return null;
		yield return null;

		// Falls back to "ButtonOK" when no button is passed.
		if(null == btn) btn = GameObject.Find("ButtonOK");
		TapNavigator.Create(btn, ()=>{ });
		yield return null;
	}

	// 編成（３体目）
	public IEnumerator TutorialPartyEditConfirm() {
		// After the story and the "unit_top" help, Next advances the step.
		EasyStoryManager.Load("tutorial_unit3.txt", (x, index) => {
			TutorialFirstAccessAction.Create(1000, "unit_top", () => {
				GameCore.instance.StartCoroutine(Next());
			});
		});

		yield return null;
	}

	// クエスト
	public IEnumerator TutorialQuest() {
		GameCore.instance.ActiveClick(false);
		yield return null;

		while(SceneLoader.IsShowTransiton)
			yield return null;
		yield return null;

		GameObject tapObj = null;
		var act = SceneLoader.GetRootUIComponent<HomeMainAction>();
		if(null != act)		tapObj = CustomGameObject.FindChild(act.gameObject, "FooterAnchor/Footer/Block7");
		if(null == tapObj)	tapObj = GameObject.Find("Block7");

		EasyStoryManager.Load("tutorial_quest1.txt", (x, index) => {
			// Tapping Block7 starts TutorialQuest2, which continues the quest guide.
			TapNavigator.Create(tapObj, () => {
				if(null == tapObj) tapObj = GameObject.Find("Block7");
				GameCore.instance.StartCoroutine(TutorialQuest2());
			});
		});
		yield return null;
	}

	public IEnumerator TutorialQuest2() {
		GameCore.instance.ActiveClick(false);
		// Waits 0.2 s of real time before checking the transition, so a transition started by the
		// tap has begun.
		yield return new WaitForSecondsRealtime(0.2f);

		while(SceneLoader.IsShowTransiton)
			yield return null;

		EasyStoryManager.Load("tutorial_quest2.txt", (x, index) => {
			// When the second quest story ends, the step is advanced.
			GameCore.instance.StartCoroutine(Next());
		});
		yield return null;
	}

	public IEnumerator TutorialQuestWorld(GameObject obj) {
		GameCore.instance.ActiveClick(false);
		// Only shows the pointer; nothing follows the tap here.
		TapNavigator.Create(obj, () => {
			// なし
		});
		yield return null;
	}

	public IEnumerator TutorialQuestDungeon(GameObject obj) {
		GameCore.instance.ActiveClick(false);

		// The "tutorial_normal_quest" help is shown before the pointer appears.
		TutorialFirstAccessAction.Create(1000, "tutorial_normal_quest", () => {
			TapNavigator.Create(obj, () => {
				// なし
			});
		});
		yield return null;
	}

	public IEnumerator TutorialQuestHelper(GameObject obj) {
		GameCore.instance.ActiveClick(false);

		EasyStoryManager.Load("tutorial_quest5.txt", (x, index) => {
			TapNavigator.Create(obj, () => {
				// Tapping the helper starts TutorialQuestStart, which points at the start button.
				GameCore.instance.StartCoroutine(TutorialQuestStart());
			});
		});
		yield return null;
	}

	public IEnumerator TutorialQuestStart() {
		GameCore.instance.ActiveClick(false);
		yield return null;
		yield return null;

		EasyStoryManager.Load("tutorial_quest6.txt", (x, index) => {
			// "ButtonOK" is looked up when the story ends, not when the coroutine starts.
			TapNavigator.Create(GameObject.Find("ButtonOK"), () => {
			});
		});
	}

	// ミッション
	public IEnumerator TutorialMission() {
		GameCore.instance.ActiveClick(false);
		yield return null;

		while(SceneLoader.IsShowTransiton)
			yield return null;

		GameObject tapObj = null;
		var act = SceneLoader.GetRootUIComponent<HomeMainAction>();
		if(null != act)		tapObj = CustomGameObject.FindChild(act.gameObject, "Main/TopAnchor/Mission/Balloon");
		// Falls back to the "Balloon" child of a scene object named "Mission".
		if(null == tapObj)	tapObj = CustomGameObject.FindChild(GameObject.Find("Mission"), "Balloon");

		EasyStoryManager.Load("tutorial_mission1.txt", (x, index) => {
			TapNavigator.Create(tapObj, () => {
				EasyStoryManager.Load("tutorial_mission2.txt", (x2, index2) => {
					// After the second mission story, End(false) finishes the tutorial without a
					// scene change. Input is re-enabled at once, without waiting for End.
					GameCore.instance.StartCoroutine(End(false));
					GameCore.instance.ActiveClick(true);
				});
			}, true);
		});
	}

	// マンガの後
	public IEnumerator TutorialManga() {
		TutorialFirstAccessAction.Create(1000, "tutorial_first", () => {
			// Sends TutorialType.Convert as the explicit point, so the server is set to that step
			// rather than simply moved to the next one.
			GameCore.instance.StartCoroutine(Next(true, TutorialType.Convert));
		});
		yield return null;
	}

	// 上陸の宴
	public IEnumerator TutorialConvert() {
		// Unlike the other steps, input is enabled here, because the OK/NG window below needs
		// taps.
		GameCore.instance.ActiveClick(true);
		yield return null;

		// OK points at the Menu button to continue the guide. NG calls Next, which skips this
		// step.
		WarningAction.CreateOkAndNg(Localization.Get("Warning_TutorialConvertTitle"), Localization.Get("Warning_TutorialConvertDetail"),
			() => {
				GameObject tapObj = null;
				var act = SceneLoader.GetRootUIComponent<HomeMainAction>();
				if(null != act)		tapObj = CustomGameObject.FindChild(act.gameObject, "Main/TopAnchor/Menu");
				if(null == tapObj)	tapObj = GameObject.Find("Menu");

				TapNavigator.Create(tapObj, () => {
				});
			},
			() => {
				GameCore.instance.StartCoroutine(Next());
			}, 220
		);
	}

	/// <summary>
	/// Index of the button to point at in TutorialConvertPage. The target name is "List" plus this
	/// number, so 3 targets "List3".
	/// </summary>
	int convertButtonNumber;
	public int ConvertButtonNumber {
		set { convertButtonNumber = value; }
		get { return convertButtonNumber; }
	}

	public IEnumerator TutorialConvertPage() {
		GameCore.instance.ActiveClick(false);
		yield return null;

		TapNavigator.Create(GameObject.Find("List" + convertButtonNumber), () => {
			// Tapping the chosen button ends the tutorial without a scene change.
			GameCore.instance.StartCoroutine(End(false));
			GameCore.instance.ActiveClick(true);
		});
	}

	#endregion


	#region FIRST_ACCESS_HELP

	// 判定
	public IEnumerator FirstAccess(string key) {
		// チュートリアルには表示しない
		if(UserModel.myUser.IsTutorial) {
			yield break;
		}

		// Keys that have a help URL (only "tutorial_night" in HelpURL) open a web view with the
		// matching title. Any other key shows TutorialFirstAccessAction with no callback.
		string url = HelpURL(key);

		    // URLが存在するなら別扱い
		if(!string.IsNullOrEmpty(url)) {
			string title = HelpTitle(key);
			yield return HelpOpen(url, title);
			yield break;
		}

		GameCore.instance.ActiveClick(false);
		TutorialFirstAccessAction.Create(1000, key, null);
		yield return null;
		GameCore.instance.ActiveClick(true);
	}

	// URL
	public IEnumerator HelpOpen(string url, string title) {
		GameCore.instance.ActiveClick(false);

		// Input is re-enabled one frame after the web view is created, not when it closes.
		WebViewWindowAction.Create(GameCore.instance.Main, title, url);

		yield return null;
		GameCore.instance.ActiveClick(true);
	}

	/// <summary>
	/// Returns an empty string for any other key, which FirstAccess treats as "no URL".
	/// </summary>
	public static string HelpURL(string key) {
		switch(key) {
			case "tutorial_night":
				return MasterDefineModel.GetNightURL();
		}

		return string.Empty;
	}

	/// <summary>
	/// Returns an empty string for any key without a help URL.
	/// </summary>
	public static string HelpTitle(string key) {
		switch(key) {
			case "tutorial_night":
				return Localization.Get("WorldList_Header_Title_Ex");
		}

		return string.Empty;
	}

	#endregion

}
