/*
 * Runs a single-player quiz battle through its server calls. Execute posts the quest start, stores
 * the returned user data and launches BattleStart. BattleStart checks the locally prepared battle
 * data, loads the "Battle" scene and builds the enemy UI through InitBattleUI. If a continue is
 * reserved, it runs RestartRevive before it opens the transition and starts the battle. Result
 * later sends the outcome and answer history, then routes a win to the result scene and anything
 * else to home. The revive coroutines restore dead player units locally and re-save the battle.
 * Several coroutines report back by yielding an int that callers read with CurrentCast.
 */
using Transition;
using UnityEngine;
using System;
using System.Collections; 
using System.Collections.Generic;

using UniRx;


namespace Battle
{
	public class QuizBattleController : CommonController {
		/// <summary>
		/// 戦闘結果タイプ
		/// </summary>
		public enum ResultType {
			/// <summary>
			/// None is -1 and is never sent by this controller; the coop controller treats None and
			/// TimeUp as "no result screen".
			/// </summary>
			None = -1,
			Win = 1,
			Lose = 2,
			TotalDestroyed = 3,
			DestroyedEnd = 4,
			TimeUp = 5,
		}
		
		/// <summary>
		/// 戦闘開始
		/// </summary>
		public IEnumerator Execute (MasterQuestModel masterQuest) {
			GameCore.instance.ActiveClick(false);
			
			GameApi gameApi = new GameApi();
			gameApi.AddParam("scene", "battle/execute");
			gameApi.AddParam("game_key", GameValue.gameKey);
			gameApi.AddParam("user_token", UserModel.myUser.LoginToken);
			gameApi.AddParam("master_quest_id", masterQuest.id);
			gameApi.AddParam("select_number", GameValue.selectParty);
			
			// Clicks stay disabled after a successful request because BattleStart takes over and
			// locks them again.
			yield return CommonController.ExecuteAndNowLoad(gameApi);

			//リトライ
			GameRetry.retryData = new GameRetry.QuizBattleExecuteRetryData(masterQuest);

			// A null response means the request failed, and the coroutine ends without starting
			// the battle.
			var responseJson = this.CheckErrorForJson(gameApi, GameRetry.RetryStatus.QuizBattleExecute);	// データの取得
			if (responseJson == null) {
				yield break;
			}

			//なぜか、取れないときがある。うまくいけば、真っ黒にならずにすむはず。
			yield return null ;
			AnalyticsManager.Instance.SendEvent("battle_start", new Dictionary<string, object>() {{"master_quest_id", masterQuest.id}}) ;

			// データを取る
			GameDataModel.SetDataForUser(responseJson);

			// BattleStart is started on GameCore's coroutine runner rather than yielded, so
			// Execute finishes at once; it receives the dungeon of the quest that was just
			// started.
			GameCore.instance.StartCoroutine (GameCore.instance.LoadC<QuizBattleController>().BattleStart (masterQuest.MasterDungeon));
		}

		/// <summary>
		/// 戦闘スタート
		/// </summary>
		public IEnumerator BattleStart() {
			// Uses the dungeon held by GameBattle.QuestManager instead of one passed in by the
			// caller.
			yield return BattleStart (GameBattle.QuestManager.MasterDungeon);
		}

		/// <summary>
		/// 戦闘スタート
		/// </summary>
		public IEnumerator BattleStart(MasterDungeonModel masterDungeon) {
			GameCore.instance.ActiveClick(false);
			GameCore.instance.ActiveNowLoad(true, Localization.Get("NwetworkNowLoad_NwetworkNowLoad_Label_Load"));
			
			// 戦闘関連のデータを取得
			BaseGameBattle.InitDungeon (BaseGameBattle.InitType.Normal);
			// The battle is abandoned if there are no player or helper units, if the Normal data
			// check fails, or if the saved battle failed to load.
			if (CustomList.IsEmpty(BaseGameBattle.UnitManager.GetUnitByPlayersAndHelper ()) ||
				!BaseGameBattle.IsDataOk (BaseGameBattle.InitType.Normal) ||
				BaseGameBattle.IsErrorLoad ()) {
				// データが無いみたいです。
				WarningAction.CreateForTitleBackOnly(Localization.Get("Warning_ErrorBattleDetail"));
				GameCore.instance.ActiveClick(true);
				GameCore.instance.ActiveNowLoad(false, null);
				AnalyticsManager.Instance.SendEvent("battle_start_savedata_error", new Dictionary<string, object>() {
					{"mode", CustomString.Formats("mode:{0} plCount:{3} load:{1}/{2}",
							BaseGameBattle.battleMode, BaseGameBattle.IsDataOk (BaseGameBattle.InitType.Coop), BaseGameBattle.IsErrorLoad (), BaseGameBattle.UnitManager.GetUnitByPlayersAndHelper ().Count)}
				});

				//壊れた戦闘データが残っているので削除する
				if (BaseGameBattle.IsErrorLoad()) {
					// Stored battle data is deleted only when the load itself errored; the other
					// two failures leave it in place.
					GameBattle.BattleDataOnlyDelete ();
				}
				yield break;
			}
			
			Transition.SceneLoader.LoadScene ("Battle");
			var corSceneLoaded = SceneLoader.OnScenesLoaded.ToYieldInstruction();

			//ロードされるまで待つ
			yield return corSceneLoaded;

			// ここで安定させる・・・・
			SoundManager.Instance.StopBGM ();

			// 最初の準備
			yield return InitBattleUI(0);
			// Instance is non-null here because InitBattleUI waits for it before returning.
			BattleUIAction act = BattleUIAction.Instance;

			// 怒濤とローディングを閉じる
			GameCore.instance.ActiveNowLoad(false, null);

			//BGMもここから！
			if (BaseGameBattle.CheckAppearEnemy ()) {
				// The enemy panel is made fully opaque and the BGM started only when an enemy is
				// present at the start.
				act.UpdateAlphaByEnemyPanel (1.0f);
				BaseGameBattle.PlayBgm ();
			}

			//ゲーム情報の設定
			if (masterDungeon != null) {
				GameBattle.SetSystemData(masterDungeon);
			}
			// ここで戦場データのセット
			// 再開できるかどうか
			if (UserModel.myUser.UserDungeonAction.IsReserveContine ()) {
				//リセット
				var coroutine = RestartRevive();
				// RestartRevive yields 1 on success and -1 when its request fails.
				yield return coroutine;

				//データがおかしいので、ダメージ
				if (coroutine.CurrentCast<int>() <= -1) {
					// On -1 the start stops here, so the transition is never opened and the battle
					// never begins.
					yield break;
				}
			}
			//休憩・・・
			SceneLoader.Open ();
			// The prefab preload runs alongside the transition on GameCore and is not awaited.
			GameCore.instance.StartCoroutine (AsyncLoadBattlePrefab ());
			//戦闘開始
			yield return SceneLoader.OnTransitionFinished.ToYieldInstruction();
			// Mode 0 is the single-player start; the coop controller passes 3.
			act.BattleStart(0);
		}

		/// <summary>
		/// 戦闘画面の用意
		/// </summary>
		public IEnumerator InitBattleUI(int type = 0) {
			// Waits one frame at a time until the loaded scene has registered its BattleUIAction.
			while (BattleUIAction.Instance == null) {
				yield return null;
			}

			BattleUIAction act = BattleUIAction.Instance;
			act.Init ();
			act.UpdateBg(BaseGameBattle.BgAtlas);
			// type 0 is normal, 1 also hides turn markers, and 2 creates coop unit buttons.
			GenerateUnitsForEnemies(act.GetEnemySetPos(),act.GetEnemySetDatas, type);

			// Unit slots 1 through 5 inclusive are refreshed.
			for (int i = 1; i<=5; ++i) {
				// 向こうはすべて同じタイプかもしれない
				act.UpdateUnit (i);
			}
			
			yield return GameBattle.PreLoadEffectAtlas();
		}

		/// <summary>
		/// Creates one button per enemy unit under enemyPosObj, initialises it and places it from
		/// the enemy set data.
		/// </summary>
		public void GenerateUnitsForEnemies(GameObject enemyPosObj, List<BattleUIAction.EnemySetDatas> enSetDataList, int type = 0) {

			foreach (GameBattleUnit v in BaseGameBattle.GetUnitByEnemies ()) {
				BattleUnitButton ui = null;
				if (type == 2) {
					ui = BattleUnitButton.CreateCoop(enemyPosObj, v);
				} else {
					ui = BattleUnitButton.Create(enemyPosObj, v);
				}
				
				ui.Initilaze(v);
				//敵討伐戦のデータ
				ui.SetPositionEnemy(enSetDataList);

				if(type == 1){
					//検索ではマーカーをキャンセル
					ui.SetShowTurn(false);
				}
			}
		}


		
		// //////////// 戦闘結果系 ページ遷移

		/// <summary>
		/// 結果送信
		/// </summary>
		public IEnumerator Result (int type) {

			//なぜか、取れないときがある。うまくいけば、真っ黒にならずにすむはず。
			GameCore.instance.ActiveClick(false);
			yield return null ;

			//生存しているのが？
			BaseGameBattle.playerDeadCount = BaseGameBattle.GetUnitByDeadPlayers().Count;
			//終了なのでフェイズをMaxを限界とする
			if (type == (int)ResultType.Win && BaseGameBattle.phase <= BaseGameBattle.phaseMax) {
				// A win pushes the phase one past phaseMax before saving; for example, with
				// phaseMax 3 and phase 2, phase becomes 4.
				BaseGameBattle.phase = BaseGameBattle.phaseMax + 1;
			}
			// The battle is saved before the result request, so the saved state already carries
			// the adjusted phase and dead count.
			GameBattle.SaveTry ();

			// Restores the default game speed in case the battle ran faster.
			Time.timeScale = GameBattle.GetDefaultGameSpeed();

			GameApi gameApi = new GameApi();
			gameApi.AddParam("scene", "battle/result");
			gameApi.AddParam("game_key", GameValue.gameKey);
			gameApi.AddParam("user_token", UserModel.myUser.LoginToken);
			gameApi.AddParam("dummy3", GameBattle.CreateResult());
			gameApi.AddParam("quest_skip", 0);
			JsonObject json = new JsonObject();
			// is_clear is 1 only for Win; Lose, TimeUp and every other value send 0.
			json.SetInt("is_clear", type == (int)ResultType.Win ? 1 : 0);
			string resultData = json.GetJsonString();
			// The JSON is encrypted before it is added as a parameter.
			resultData = CustomString.EncryptString (resultData);
			gameApi.AddParam("r_data", resultData);
			string answerData = GameBattle.AnswerManger.ToResultData ();
			gameApi.AddParam("a_data", answerData);
			
			yield return CommonController.ExecuteAndNowLoad(gameApi, true, false);
			
			//リトライ
			GameRetry.retryData = new GameRetry.QuizBattleResultRetryData (type);
				
			var responseJson = this.CheckErrorForJson(gameApi, GameRetry.RetryStatus.QuizBattleResult); // データの取得
			//失敗
			if (responseJson == null) {
				// On failure only the click lock is released, and the game stays on the battle
				// screen.
				GameCore.instance.ActiveClick(true);
				yield break;
			}
			// 入る前にDungeonId
			int dungeonId = -1;
			if (UserModel.myUser.UserDungeonAction != null) {
				dungeonId = UserModel.myUser.UserDungeonAction.dungeonNowId;
			}
			
			// 戦闘の結果をも解析します
			QuestResultModel questResult = new QuestResultModel();
			// The response is parsed into the result model before the same JSON is applied to user
			// data.
			questResult.SetJson(responseJson);
			questResult.ResultType = type;
			
			yield return null;
			
			// 取ったデータを優先的にセット
			GameDataModel.SetDataForUser(responseJson);
			yield return GameDataModel.JunctionForUser(responseJson);

			var userDungeon = UserDungeonModels.Instance.FindDungeonId(dungeonId);
			if (userDungeon != null) {
				StoreReviewModel.CheckStoreReview(userDungeon, type);
			}
			//ディリー除く打っち切りは、ここから
			if (type == (int)ResultType.Win) {
				// Only a win goes to the result scene; every other type returns to the home
				// screen.
				yield return ResultNormalWin(questResult);
			} else {
				//なぜかリザルトでの負けのため
				yield return GameCore.instance.LoadC<HomeController>().MainFromNonTitle();
			}
		}
		
		// 勝利
		public IEnumerator ResultNormalWin(QuestResultModel questResult) {
			GameCore.instance.ActiveClick(false);
			
			// 戻るで戻って良い
			Transition.SceneLoader.LoadScene ("QuestResult", null, null, true);

			yield return SceneLoader.OnScenesLoaded.ToYieldInstruction();
			
			QuestResultAction questAct = SceneLoader.GetRootUIComponent<QuestResultAction>();
			// Initialisation runs as soon as the scene is loaded, while Play waits for the
			// transition to finish.
			questAct.Initilize (questResult);

			// 再生
			yield return SceneLoader.OnTransitionFinished.ToYieldInstruction();
			questAct.Play ();
			SoundManager.Instance.PlayBGM(GameSoundDefine.BGM_RESULT);
			GameCore.instance.ActiveClick(true);
		}

		/// <summary>
		/// 再挑戦の前に復活できる可能性の警告を出す
		/// </summary>
		public IEnumerator ConfirmRevive () {
			GameCore.instance.ActiveClick(false);
			// The dialog handles the player's choice; this coroutine only locks clicks for one
			// frame around its creation.
			ReviveCheckConfirmAction.Create(350);
			yield return null;
			GameCore.instance.ActiveClick(true);
		}
		
		/// <summary>
		/// 再挑戦で動かさずに例挑戦するけど復活しますかってワンクッション置く
		/// </summary>
		public IEnumerator ConfirmReserveRevive () {
			GameCore.instance.ActiveClick(false);
			// Same pattern as ConfirmRevive, but with the reserved-revive dialog.
			ReviveConfirmAction.Create(350);
			yield return null;
			GameCore.instance.ActiveClick(true);
		}

		// //////////// クイズデータ系
		
		/// <summary>
		/// クイズデータ取得
		/// </summary>
		public IEnumerator GetQuizData(bool isReview = false) {
			GameCore.instance.ActiveClick(false);
			GameApi gameApi = new GameApi();
			gameApi.AddParam("scene", "battle/get_quiz_data");
			gameApi.AddParam("is_review", isReview ? 1 : 0);
			gameApi.AddParam("game_key", GameValue.gameKey);
			gameApi.AddParam("user_token", UserModel.myUser.LoginToken);
			
			yield return CommonController.ExecuteAndNowLoad(gameApi);
			
			JsonObject result = CheckErrorForJson(gameApi);
			if (result == null) {
				GameCore.instance.ActiveClick(true);
				// -1 signals failure to the caller.
				yield return -1;
				yield break;
			}
			
			// The current questions are copied before Set replaces the list with the newly fetched
			// set.
			List<QuestionDataModel> datas = new List<QuestionDataModel>(QuestionModel.Instance.List());
			
			//データの上書き
			QuestionModel.Instance.Set(result.GetObject("master_question"));

			//1度目の件数を先に取得する
			int count     = QuestionModel.Instance.List().Count;
			
			// Older questions are put back in front of the new ones. For example, 10 old and 5 new
			// give a count of 5 and a list of 15, with the new questions at indices 10 to 14.
			QuestionModel.Instance.List().InsertRange(0, datas);
			GameCore.instance.ActiveClick(true);
			//成功
			yield return count;
		}
		
		/// <summary>
		/// プリロードを先にもってくる
		/// </summary>
		public IEnumerator AsyncLoadBattlePrefab() {
			//一度待つ
			yield return null;
			
			string[] loadResourceNames = new string []{
				////ユニット
				"UI/Battle/BattleEnemyUnit",
				"UI/Menu/OptionSettingMenuBattle",
				"UI/Skill/SkillDetailNew",
				//スキルポップアップ
				"UI/Battle/BattleSpecialSkill2",
				//フォモマ
				"UI/Battle/BattleSpecialSkill3",
				"UI/Battle/BattlePhasePanel",
				"UI/Battle/BattleWarningPanel"
			};
			
			foreach(var loadName in loadResourceNames) {
				// Each resource is loaded one after another, polling every frame until it is done;
				// the loaded assets are not kept here.
				ResourceRequest req = Resources.LoadAsync(loadName);

				while(!req.isDone) {
					yield return null;
				}
				Debug.Log(CustomString.Formats("{0}完了",req.asset.name));
			}
		}

		/// <summary>
		/// 予約復活
		/// </summary>
		public IEnumerator ReserveRevive () {
			GameCore.instance.ActiveClick(false);
			yield return null;

			GameApi gameApi = new GameApi();
			gameApi.AddParam("scene", "battle/reserve_revive");
			gameApi.AddParam("game_key", GameValue.gameKey);
			gameApi.AddParam("user_token", UserModel.myUser.LoginToken);
			
			yield return CommonController.ExecuteAndNowLoad(gameApi, true, false);
			
			// A failure ends the coroutine with clicks still locked.
			var responseJson = this.CheckErrorForJson(gameApi, GameRetry.RetryStatus.QuizBattleReserveRevive, 0, false, false); // データの取得
			//失敗
			if (responseJson == null) {
				yield break;
			}

			//成功したとして
			GameDataModel.SetDataForUser(responseJson);
			
			// ここで復活させます。壊れていたデータも修正
			foreach (var v in BaseGameBattle.GetUnitByDeadPlayers()) {
				//ほしんぐＨＰのみ使用
				v.nowHp = v.hp;
				// Each dead player is restored to full HP and MP, and preTurnHp is set to match so
				// the turn starts from full.
				v.nowMp = v.mp;
				v.preTurnHp = v.nowHp;
				//MPのみ増加
				v.ExecuteDamageMp(-10000);

				//存在するターゲットをあっぷでーと
				v.reference.UpdateRightNowUnit(v.nowHp, v.nowMp);
				// The unit's on-screen button gets the new values and leaves its dead state.
				v.reference.UpdateDeadUnit(false, false);
			}
			
			GameBattle.SaveTry();
			yield return null;
			// After the reserve request and local restore, Revive is started to send the actual
			// revive request.
			GameCore.instance.StartCoroutine(Revive());
		}

		/// <summary>
		///管理者からの予約復活
		/// </summary>
		public IEnumerator RestartRevive () {
			GameCore.instance.ActiveClick(false);
			GameApi gameApi = new GameApi();
			gameApi.AddParam("scene", "battle/revive");
			gameApi.AddParam("game_key", GameValue.gameKey);
			gameApi.AddParam("user_token", UserModel.myUser.LoginToken);
			
			yield return CommonController.ExecuteAndNowLoad(gameApi, true, false);
			
			// Unlike the other revive paths, this check uses RetryStatus.None.
			JsonObject result = this.CheckErrorForJson(gameApi, GameRetry.RetryStatus.None, 0, false, false);
			if (result == null) {
				yield return -1;
				yield break;
			}

			// ここで復活させます。壊れていたデータも修正
			foreach (var v in BaseGameBattle.GetUnitByDeadPlayers()) {
				//ほしんぐＨＰのみ使用
				v.nowHp = v.hp;
				v.nowMp = v.mp;
				v.preTurnHp = v.nowHp;
				//MPのみ増加
				v.ExecuteDamageMp(-10000);

				//存在するターゲットをあっぷでーと
				v.reference.UpdateRightNowUnit(v.nowHp, v.nowMp);
				// Here dead units are restored before the server data is applied, which is the
				// reverse of ReserveRevive.
				v.reference.UpdateDeadUnit(false, false);
			}
			
			// 壊れていたデータを復活させる
			GameDataModel.SetDataForUser(result);
			GameBattle.SaveTry();
			//成功
			yield return 1;
		}

		/// <summary>
		/// リバイブ
		/// </summary>
		public IEnumerator Revive () {
			GameCore.instance.ActiveClick(false);
			GameApi gameApi = new GameApi();
			gameApi.AddParam("scene", "battle/revive");
			gameApi.AddParam("game_key", GameValue.gameKey);
			gameApi.AddParam("user_token", UserModel.myUser.LoginToken);

			yield return CommonController.ExecuteAndNowLoad(gameApi, true, false);
			
			var responseJson = this.CheckErrorForJson(gameApi, GameRetry.RetryStatus.QuizBattleRevive, 0, false, false); // データの取得
			//失敗
			if (responseJson == null) {
				yield break;
			}

			yield return null;

			// 壊れていたデータを復活させる
			GameDataModel.SetDataForUser(responseJson);
			GameBattle.SaveTry();

			yield return null;

			GameCore.instance.ActiveClick(false);

			//まちがえたときだけをおかえし
			if(BattleUIAction.Instance != null)BattleUIAction.Instance.SetNextState(new BattleStateStandby(BattleUIAction.Instance, true, true));
		}
		
		/// <summary>
		/// クイズの問題を詳細を報告
		/// </summary>
		public IEnumerator QuestionReport (QuestionDataModel data) {
			GameCore.instance.ActiveClick(false) ;

			GameApi gameApi = new GameApi();
			gameApi.AddParam("scene", "game/add_question_report");
			gameApi.AddParam("game_key", GameValue.gameKey);
			gameApi.AddParam("user_token", UserModel.myUser.LoginToken);
			gameApi.AddParam("master_question_id", data.id);
			
			yield return CommonController.ExecuteAndNowLoad(gameApi);
			
			JsonObject result = CheckErrorForJson(gameApi);
			if (result == null) {
				// A warning is shown only when the API call did not already display its own
				// window.
				if (gameApi.IsShowWindow == false)
					WarningAction.CreateSingle(Localization.Get("NET_ERROR"), Localization.Get("Warning_NetErrorDetail_2"), Localization.Get("CLOSE"), 10000) ;
				GameCore.instance.ActiveClick(true) ;
				yield break;
			}

			yield return null ;

			if (OnReportEnd != null) {
				// Listeners are told which question was reported before the confirmation dialog
				// appears.
				OnReportEnd.Invoke (data) ;
			}
			
			WarningAction.CreateSingle(Localization.Get("CONFIRMATION"), Localization.Get("Warning_QuizReportDetail_End"), Localization.Get("CLOSE"), 3000);
			GameCore.instance.ActiveClick(true);
		}
		
		/// <summary>
		/// A concrete subclass of the generic UnityEvent is needed for Unity to serialise the
		/// event.
		/// </summary>
		public class EventReportEnd : UnityEngine.Events.UnityEvent<QuestionDataModel>
		{
			public EventReportEnd() {
			}
		}

		public EventReportEnd OnReportEnd = new EventReportEnd() ;
	}
}
