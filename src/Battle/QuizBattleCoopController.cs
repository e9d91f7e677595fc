/*
 * Runs the cooperative quiz battle. BattleStart prepares coop data, performs a first sync, loads
 * the "CoopBattle" scene and reuses QuizBattleController.InitBattleUI with type 2 before starting
 * in mode 3. During the battle, SyncBattleData pulls the latest room actions into CoopGameBattle,
 * while SendBattleDamage and SendStamp push actions to battle_server/execute. At the end,
 * BattleEnd or BattleResult posts the answers, merges the returned user data and hands a
 * CoopResultModel to ResultUI, which loads the success or failure scene. Result coroutines yield 1
 * for success, 0 when there was nothing to send and -1 on failure.
 */
using Transition;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Events;
using System;
using System.Linq;
using System.Collections; 
using System.Collections.Generic;

using UniRx;


namespace Battle
{
	// /////// おおきな部屋　インスタンスごとに別の用意
	public class QuizBattleCoopController : CommonController {

		#region  非同期データ取りのときに使用するイベント

		/// <summary>
		/// Raised only after a sync response has been applied without an exception.
		/// </summary>
		public UnityEvent OnAsyncBattleData = new UnityEvent();

		#endregion

		#region コルーチン系

		/// <summary>
		/// 戦闘スタート
		/// </summary>
		public IEnumerator BattleStart(CoopMasterEventModel coopEvent, bool first = false) {
			GameCore.instance.ActiveClick(false);
			GameCore.instance.ActiveNowLoad(true, Localization.Get("NwetworkNowLoad_NwetworkNowLoad_Label_Load"));
			if (coopEvent == null) {
				// A missing event is only logged; InitCoop still runs and SetSystemData is skipped
				// later.
				UnityEngine.Debug.Log("!!! none CoopMasterEventModel ");
			}

			// 戦闘関連のデータを取得
			BaseGameBattle.InitCoop(coopEvent, first);
			if (CustomList.IsEmpty(BaseGameBattle.UnitManager.GetUnitByPlayersAndHelper()) ||
				!BaseGameBattle.IsDataOk (BaseGameBattle.InitType.Coop) ||
				BaseGameBattle.IsErrorLoad ()) {
				// データが無いみたいです。
				WarningAction.CreateForTitleBackOnly(Localization.Get("Warning_ErrorBattleDetail"));
				AnalyticsManager.Instance.SendEvent("coop_battle_start_savedata_error", new Dictionary<string, object>() {
						{"mode", CustomString.Formats("mode:{0} plCount:{3} load:{1}/{2}",
								BaseGameBattle.battleMode, BaseGameBattle.IsDataOk (BaseGameBattle.InitType.Coop), BaseGameBattle.IsErrorLoad (), BaseGameBattle.UnitManager.GetUnitByPlayersAndHelper ().Count)}
				});

				GameCore.instance.ActiveClick(true);
				GameCore.instance.ActiveNowLoad(false, null);
				yield break;
			}
			// ここで対戦本番作成
			GameBattle.CoopManager.InitStart();

			// The first sync starts from the highest room action id already known; a negative
			// result sends the player back to the title.
			var corAsync = SyncBattleData(GameBattle.CoopManager.CoopGameBattle.MaxSyncUserRoomActionId, -1);
			yield return corAsync;
			if (corAsync.CurrentCast<int>() < 0) {
				WarningAction.CreateForTitleBackOnly(Localization.Get("Warning_ErrorTitleBackDetail"));
				GameCore.instance.ActiveClick(true);
				GameCore.instance.ActiveNowLoad(false, null);
				yield break;
			}

			Transition.SceneLoader.LoadScene ("CoopBattle");
			var corSceneLoaded = SceneLoader.OnScenesLoaded.ToYieldInstruction();

			//ロードされるまで待つ
			yield return corSceneLoaded;

			// ここで安定させる・・・・
			SoundManager.Instance.StopBGM ();

			// 最初の準備
			yield return GameCore.instance.LoadC<QuizBattleController>().InitBattleUI(2);
			BattleUIAction act = BattleUIAction.Instance;
			
			// 怒濤とローディングを閉じる
			GameCore.instance.ActiveNowLoad(false, null);
			
			//BGMもここから！
			if (BaseGameBattle.CheckAppearEnemy ()) {
				act.UpdateAlphaByEnemyPanel (1.0f);
				BaseGameBattle.PlayBgm ();
			}
			
			//ゲーム情報の設定
			if (coopEvent != null) {
				GameBattle.SetSystemData(coopEvent);
			}
			BattleUICoopAction.Instance.InitStart();
			// Enemy status is applied after the coop UI is initialised and the system data is set.
			GameBattle.CoopManager.ApplyEnemyStatus(false);

			//休憩・・・
			SceneLoader.Open ();
			GameCore.instance.StartCoroutine (AsyncLoadBattlePrefab ());
			//戦闘開始
			yield return SceneLoader.OnTransitionFinished.ToYieldInstruction();
			// Mode 3 is the coop start; single player uses 0.
			act.BattleStart(3);
		}

		/// <summary>
		/// 戦闘終了
		/// </summary>
		public IEnumerator BattleEnd(int type = 0) {
			GameCore.instance.ActiveClick(false);
			if (BattleUICoopAction.Instance != null) {
				// Background battle syncing is stopped before the end request is sent.
				BattleUICoopAction.Instance.StopBattleAsync ();
			}

			// Types 0 and below, including None, reload the saved battle; if loading throws, the
			// stored battle data is deleted and the end request still goes ahead.
			if (type <= 0) {
				try {
					GameBattle.Load2 ();
				} catch (Exception e) {
					UnityEngine.Debug.Log (e);
					GameBattle.BattleDataOnlyDelete ();
				}
			}

			yield return null;

			//速度を戻す
			Time.timeScale = GameBattle.GetDefaultGameSpeed();

			// //////////////////////
			// 通信前に変化の原因となる事項を取っておく
			var enemyList = new List<GameBattleUnit>(BaseGameBattle.UnitManager.GetUnitByEnemies());
			var coop = UserModel.myUser.CoopUserAction.CoopMasterEvent;
			// A clone is kept here, whereas BattleResult passes the live CoopUserAction after it
			// has been updated.
			var coopUserAct = UserModel.myUser.CoopUserAction.Clone();
			var battleUserNum = GameBattle.CoopManager.CoopGameBattle.GetBattleUserCount;

			GameApi gameApi = new GameApi();
			gameApi.AddParam("scene", "battle_server/end");
			gameApi.AddParam("game_key", GameValue.gameKey);
			gameApi.AddParam("user_token", UserModel.myUser.LoginToken);
			//ゲームのプレイ履歴送信
			string answerData = GameBattle.AnswerManger.ToResultData ();
			gameApi.AddParam("a_data", answerData);
			yield return CommonController.ExecuteAndNowLoad(gameApi, true, false);

			//リトライ
			GameRetry.retryData = new GameRetry.TypeRetryData(type);

			var responseJson = this.CheckErrorForJson(gameApi, GameRetry.RetryStatus.BattleCoopBattleEnd, 0, false, false); // データの取得
			//失敗
			if (responseJson == null) {
				yield break;
			}
			yield return null;

			// 戦闘をジャンクションさせる
			yield return GameDataModel.JunctionForUser(responseJson);

			// 取ったデータを優先的にセット
			GameDataModel.SetDataForUser(responseJson);

			//クリア失敗以外はリザルト画面へ行くよ
			if (type != (int)QuizBattleController.ResultType.None && type != (int)QuizBattleController.ResultType.TimeUp) {
				var coopResult = new CoopResultModel(responseJson, coop, enemyList, coopUserAct, battleUserNum);
				GameCore.instance.StartCoroutine(ResultUI(type, coopResult));				
			} else {
				//リザルト画面へ行かないなら、Coopへ戻るしかないよね
				GameCore.instance.StartCoroutine(GameCore.instance.LoadC<CoopController>().DataLoadAndTop(3));
			}
		}

		/// <summary>
		/// 結果送信
		/// </summary>
		public IEnumerator BattleResult (int type) {
			GameCore.instance.ActiveClick(false);

			if (type <= 0) {
				try {
					GameBattle.Load2 ();
				} catch (Exception e) {
					UnityEngine.Debug.Log (e);
					GameBattle.BattleDataOnlyDelete ();
				}
			}

			yield return null;

			//速度を戻す
			Time.timeScale = GameBattle.GetDefaultGameSpeed();

			GameApi gameApi = new GameApi();
			gameApi.AddParam("scene", "battle_server/result");
			gameApi.AddParam("game_key", GameValue.gameKey);
			gameApi.AddParam("user_token", UserModel.myUser.LoginToken);
			// Only the result request sends the room id.
			int roomId = UserModel.myUser.CoopUserAction.userRoomId;
			gameApi.AddParam("room_id", roomId);
			JsonObject json = new JsonObject();
			// is_clear is 1 only for Win; the JSON is then encrypted like the single-player
			// result.
			json.SetInt("is_clear", type == (int)QuizBattleController.ResultType.Win ? 1 : 0);
			string resultData = json.GetJsonString();
			resultData = CustomString.EncryptString (resultData);
			gameApi.AddParam("r_data", resultData);
			//ゲームのプレイ履歴送信
			string answerData = GameBattle.AnswerManger.ToResultData ();
			gameApi.AddParam("a_data", answerData);
			yield return CommonController.ExecuteAndNowLoad(gameApi);

			//リトライ
			GameRetry.retryData = new GameRetry.TypeRetryData(type);

			var responseJson = this.CheckErrorForJson(gameApi, GameRetry.RetryStatus.BattleCoopResult); // データの取得
			//失敗
			if (responseJson == null) {
				yield break;
			}
			yield return null;

			// 戦闘の結果を解析。ここですべてのデータを・・・
			var enemyList = new List<GameBattleUnit>(BaseGameBattle.UnitManager.GetUnitByEnemies());
			var coop = UserModel.myUser.CoopUserAction.CoopMasterEvent;
			var battleUserNum = GameBattle.CoopManager.CoopGameBattle.GetBattleUserCount;
			GameDataModel.SetDataForUser(responseJson);
			yield return GameDataModel.JunctionForUser(responseJson);

			SoundManager.Instance.StopBGM ();
			// Here the live CoopUserAction is passed, which already reflects the applied response.
			var coopResult = new CoopResultModel(responseJson, coop, enemyList, UserModel.myUser.CoopUserAction, battleUserNum);
			GameCore.instance.StartCoroutine (ResultUI (type, coopResult));
		}

		public IEnumerator ResultUI(int type, CoopResultModel result) {
			GameCore.instance.ActiveClick(false);

			UICoopResultAction.CoopResultSceneDataPack dataPack = 
				new UICoopResultAction.CoopResultSceneDataPack(result, type);
			// Win loads the success scene and every other type loads the failure scene; both
			// receive the data pack and can be backed out of.
			if (type == (int)QuizBattleController.ResultType.Win) {
				Transition.SceneLoader.LoadScene ("CoopBattleResult", dataPack, null, true);
				yield return SceneLoader.OnTransitionFinished.ToYieldInstruction();

			} else {
				Transition.SceneLoader.LoadScene ("CoopBattleResultFailed", dataPack, null, true);
				yield return SceneLoader.OnTransitionFinished.ToYieldInstruction();
			}
			
			// 再生
			SoundManager.Instance.PlayBGM(GameSoundDefine.BGM_RESULT);
			GameCore.instance.ActiveClick(true);
		}

		
		/// <summary>
		/// プリロードを先にもってくる
		/// </summary>
		public IEnumerator AsyncLoadBattlePrefab() {
			//一度待つ
			yield return null;
			
			// Same preload list as the single-player controller, loaded one at a time.
			string[] loadResourceNames = new string []{
				"UI/Battle/BattleEnemyUnit",
				"UI/Menu/OptionSettingMenuBattle",
				"UI/Skill/SkillDetailNew",
				"UI/Battle/BattleSpecialSkill2",
				//フォモマ
				"UI/Battle/BattleSpecialSkill3",

				"UI/Battle/BattlePhasePanel",
				"UI/Battle/BattleWarningPanel"
			};
			
			foreach(var loadName in loadResourceNames) {
				ResourceRequest req = Resources.LoadAsync(loadName);
				while(!req.isDone) {
					yield return null;
				}
				Debug.Log(CustomString.Formats("{0}完了",req.asset.name));
			}
		}
		#endregion

		/// <summary>
		/// 【非同期データ】最新時間に行われたデータ取り、非同期でも行われる
		/// </summary>
		public IEnumerator SyncBattleData(int id, float time = 2f) {

			GameApi gameApi = new GameApi(false);
			gameApi.AddParam("scene", "battle_server/sync");
			gameApi.AddParam("game_key", GameValue.gameKey);
			gameApi.AddParam("user_token", UserModel.myUser.LoginToken);
			// The id tells the server which room actions are already known.
			gameApi.AddParam("coop_user_room_action_id", id);

			yield return gameApi.Execute(time);
			int ret = 1;
			try {
				var json = CheckOnlyForJson(gameApi, false);
				if (json == null) {
					// A null response is turned into an exception so that it takes the same -1
					// path as any other failure.
					throw new UnityException();
				}
				GameBattle.CoopManager.CoopGameBattle.SetJson(json);

				// An exception thrown by SetJson or by any listener also yields -1, even after the
				// data has been applied.
				OnAsyncBattleData.Invoke();
			} catch {
				// ネットエラーは完全攻撃
				ret = -1;
			}
			yield return ret;
		}
		
		/// <summary>
		/// バトルでのダメージを送信
		/// </summary>
		/// <returns>TRUE:送信OK, FALSE:ネットワークエラー</returns>
		public IEnumerator SendBattleDamage () {
			string data = GameBattle.CoopManager.CalcSendBattleDamageData();
			// The pending damage is serialised and cloned, then cleared before the send, so damage
			// recorded during the request accumulates separately.
			var dic = GameBattle.CoopManager.CloneBattleDamage();
			//一時ストックして、先に削除
			GameBattle.CoopManager.ClearBattleDamage();

			var coroutine = SendBattleDamage(data);
			yield return coroutine;
			int result = coroutine.CurrentCast<int>();
			if (result == -1) {
				// On failure the cloned entries are added back so the next send includes them; a
				// result of 0 means there was nothing to send, so nothing is restored.
				GameBattle.CoopManager.DicBattleDamage.AddRange(dic);
			}

			yield return result;
		}
		
		/// <summary>
		/// バトルでのダメージを送信、2度と呼ばれないこと
		/// </summary>
		/// <returns>TRUE:送信OK, FALSE:ネットワークエラー</returns>
		private IEnumerator SendBattleDamage (string data) {
			// Empty or null data yields 0 without making a request.
			if (CustomString.IsNullOrEmpty(data)) {
				yield return 0;
				yield break;
			}
			GameApi gameApi = new GameApi();
			gameApi.AddParam("scene", "battle_server/execute");
			gameApi.AddParam("game_key", GameValue.gameKey);
			gameApi.AddParam("user_token", UserModel.myUser.LoginToken);
			gameApi.AddParam("data", data);
			// Waits for the request with a value of 10 passed to Execute.
			yield return gameApi.Execute(10);
			
			JsonObject result = CheckErrorForJson(gameApi);
			if (result == null) {
				yield return -1;
				yield break;
			}
			yield return 1;
		}

		
		// //////////// クイズデータ系
		
		/// <summary>
		/// クイズデータ取得
		/// </summary>
		public IEnumerator GetQuizData() {
			GameCore.instance.ActiveClick(false);
			GameApi gameApi = new GameApi();
			gameApi.AddParam("scene", "battle_server/get_quiz_data");
			gameApi.AddParam("game_key", GameValue.gameKey);
			gameApi.AddParam("user_token", UserModel.myUser.LoginToken);
			
			yield return CommonController.ExecuteAndNowLoad(gameApi);
			JsonObject result = CheckErrorForJson(gameApi);
			if (result == null) {
				// On failure an analytics event is sent before -1 is yielded.
				AnalyticsManager.Instance.SendEvent("coop_get_quiz_data_error");
				GameCore.instance.ActiveClick(true);
				yield return -1;
				yield break;
			}
			List<QuestionDataModel> datas = new List<QuestionDataModel>(QuestionModel.Instance.List());
			
			//データの上書き
			QuestionModel.Instance.Set(result.GetObject("master_question"));
			
			//1度目の件数を先に取得する
			int count     = QuestionModel.Instance.List().Count;
			
			// Unlike the single-player version, the older questions are appended after the new
			// ones. For example, 10 old and 5 new give new questions at indices 0 to 4 and old
			// ones at 5 to 14.
			QuestionModel.Instance.List().AddRange(datas);
			GameCore.instance.ActiveClick(true);
			yield return count;
		}

		/// <summary>
		/// 戦闘を終了して良いか確認
		/// </summary>
		public IEnumerator EndConfirm () {
			GameCore.instance.ActiveClick(false);
			// The window handles the player's choice; this coroutine only locks clicks for one
			// frame.
			CoopEndWindow.Create(GameCore.instance.Main, 3500);
			yield return null;
			GameCore.instance.ActiveClick(true);
		}

		#region  通信系

		/// <summary>
		/// スタンプ送信
		/// </summary>
		/// <returns>TRUE:送信OK, FALSE:ネットワークエラー</returns>
		public IEnumerator SendStamp(int id) {
			// Builds a one-element action list that marks the entry as a stamp and carries its id.
			var data = new Dictionary<string, int>(){{"type", CoopUserRoomActionModel.TYPE_STAMP}, {"id", id}};
			List<Dictionary<string, int>> listDic = new List<Dictionary<string, int>>();
			listDic.Add(data);
			// The list is encoded through DicToJsonStr before being sent.
			string sendData = GameCore.instance.LoadC<QuizBattleCoopController>().DicToJsonStr(listDic);
			var cor = SendStamp(sendData);
			yield return cor;
			// Re-yields the int result of the string overload, so callers read it with
			// CurrentCast.
			yield return cor.CurrentCast<int>();
		}

		/// <summary>
		/// スタンプ送信
		/// </summary>
		/// <returns>TRUE:送信OK, FALSE:ネットワークエラー</returns>
		public IEnumerator SendStamp(string data) {
			// Empty or null data yields 0 without sending anything.
			if (CustomString.IsNullOrEmpty(data)) {
				yield return 0;
				yield break;
			}

			GameApi gameApi = new GameApi(false);
			gameApi.AddParam("scene", "battle_server/execute");
			gameApi.AddParam("game_key", GameValue.gameKey);
			gameApi.AddParam("user_token", UserModel.myUser.LoginToken);
			gameApi.AddParam("data", data);
			
			yield return CommonController.ExecuteAndNowLoad(gameApi, false);
			
			// A failed stamp yields -1; no local state is restored, unlike with damage.
			JsonObject result = CheckOnlyForJson(gameApi, false);
			if (result == null) {
				yield return -1;
				yield break;
			}
			// 成功した時は何もしない
			yield return 1;
		}
		#endregion

		#region jsonコンバート
		
		/// <summary>
		/// object型のモニュをjson形式のstringへ変換する
		/// </summary>
		public string DicToJsonStr (object dic) {
			// The object is JSON-encoded, then encrypted, and then URL-escaped last so the
			// encrypted text can travel as a form value; the receiver must undo these steps in
			// reverse order.
			string data = JsonObject.JsonEncode(dic);
			data = CustomString.EncryptString(data); //暗号化
			data = WWW.EscapeURL(data);
			return data;
		}
		
		#endregion
	}
}
