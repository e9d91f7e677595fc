/*
 * Drives the quiz-dungeon flow around a battle: starting it from the lobby, showing info windows,
 * reporting the result and choosing the next screen. End combines the battle and challenge scores,
 * sends them to the dungeon/end API and merges the reply into user data. It then hands a data pack
 * to ResultUI, which loads the clear or failed result scene. Route picks the next screen from the
 * dungeon's world, saved first-clear data and user limits. SetAnswerList and SetRetry wire the
 * result-screen buttons, and IsEnableRetryDeungeon decides retry from AP and AP stones.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using UniRx;

public class DungeonController : CommonController
{
	/// <summary>
	/// Resumes the open quest whose section matches the current one. With no match, it returns to
	/// the title.
	/// </summary>
	public IEnumerator Lobby()
	{
		var list = GameBattle.QuestManager.Opens;
		var qm = list.Find(x => x.section == GameBattle.QuestManager.NowSection);
		if (qm != null)
		{
			GameCore.instance.ActiveClick(false);
			GameBattle.BattleDataRefresh();
			GameCore.instance.StartCoroutine(GameCore.instance.LoadC<Battle.QuizBattleController>().Execute(qm));
		}
		else {
			GameCore.instance.StartCoroutine(GameCore.instance.LoadC<MainController>().Title());
		}
		yield return null;
	}

	//ダンジョン情報
	public IEnumerator Info(int masterDungeonId)
	{
		// Info, both ScoreRewardList overloads and EndConfirm share one pattern: block input,
		// create the window, wait one frame, then unblock.
		GameCore.instance.ActiveClick(false);
		{
			DungeonInfoWindowAction.Create(1000, masterDungeonId);
		}
		yield return null;
		GameCore.instance.ActiveClick(true);
	}

	//スコアリスト
	public IEnumerator ScoreRewardList(int masterDungeonId)
	{
		GameCore.instance.ActiveClick(false);
		{
			DungeonInfoScoreWindowAction.Create(2000, masterDungeonId);
		}
		yield return null;
		GameCore.instance.ActiveClick(true);
	}
	public IEnumerator ScoreRewardList(int masterDungeonId, List<MasterChallengeDungeonRewardModel> rewardList)
	{
		GameCore.instance.ActiveClick(false);
		{
			DungeonInfoScoreWindowAction.Create(2000, masterDungeonId, rewardList);
		}
		yield return null;
		GameCore.instance.ActiveClick(true);
	}

	//バトル終了確認
	public IEnumerator EndConfirm()
	{
		GameCore.instance.ActiveClick(false);
		{
			DungeonEndAction.Create(GameCore.instance.Main, 3500);
		}
		yield return null;
		GameCore.instance.ActiveClick(true);
	}

	//バトル結果
	public IEnumerator End(int type = 0, int preUserLv = -1)
	{
		//クリア退避をし、削除
		if (type <= -1)
		{
			// A type at or below -1 restores the saved battle first. If loading throws, the saved
			// battle data is deleted and End carries on.
			try
			{
				GameBattle.Load2();
			}
			catch (System.Exception e)
			{
				Debug.Log(e);
				//死ぬ場合は削除する
				GameBattle.BattleDataOnlyDelete();
			}
		}
		//フェイズを本来のフェイズに戻す
		if(type == 4 || type == 2)
		{
			// Types 4 and 2 step the phase back by one, clamped at zero: phase 3 sends clear_phase
			// 2, and phase 0 stays 0.
			BaseGameBattle.phase--;
			if(BaseGameBattle.phase < 0)
			{
				BaseGameBattle.phase = 0;
			}
		}
		//通信準備
		var dungeon = GameBattle.QuestManager.MasterDungeon;
		bool isMultiBattle = false;
		if (dungeon != null && dungeon.MasterWorld != null)
		{
			isMultiBattle = dungeon.MasterWorld.IsType(MasterWorldModel.DefineType.MULTI);
		}

		// The bonus score and the result dictionary are taken before AllClear resets the challenge
		// manager. The sent score is the sum, so a battle score of 1200 plus a bonus of 300 sends
		// 1500.
		GameBattle.ChallengeManager.Init();
		//スコアの取得
		int battleScore = BaseGameBattle.score;
		//加算スコアの取得
		int addScore = GameBattle.ChallengeManager.CalcSetScoreResult();
		//スコア結果ディックの取得
		var scoreResultDic = GameBattle.ChallengeManager.CreateScoreResultDic;
		GameBattle.ChallengeManager.AllClear();
		//合算
		int nowScore = battleScore + addScore;


		GameCore.instance.ActiveClick(false);
		GameApi api = new GameApi();
		api.AddParam("scene", "dungeon/end");
		api.AddParam("game_key", GameValue.gameKey);
		api.AddParam("user_token", UserModel.myUser.LoginToken);
		//合算スコアに変更
		api.AddParam("score", nowScore);
		api.AddParam("clear_phase", BaseGameBattle.phase);
		//失敗も成功と同じでデータを送る
		if(type != 1)
		{
			// Answer data goes with every result type except 1.
			string adataStr = GameBattle.AnswerManger.ToResultData();
			api.AddParam("a_data", adataStr);
		}
		yield return CommonController.ExecuteAndNowLoad(api);
		//リトライデータの保管
		GameRetry.retryData = new GameRetry.TypeRetryData(type);
		// Retry data is stored before the error check. When CheckErrorForJson returns null, End
		// stops without showing any result.
		JsonObject result = CheckErrorForJson(api, GameRetry.RetryStatus.DungeonEnd);
		if (result == null) {
			yield break;
		}
		//そのままだと重いので１フレーム挟む
		yield return null;
		//結果ユーザー情報の取得  
		int stoneRate = UserModel.myUser.UserDungeonAction.stoneRate;
		// These values and prevScore are read before the reply is merged into user data, so
		// prevScore is the stored score from before this run.
		int coutinueCount = GameBattle.QuestManager.ContinueCount;
		bool isAllRight = UserModel.myUser.UserDungeonAction.isAllRight;
		//クリア前のスコアを覚えておく
		int prevScore = UserDungeonModels.Instance.FindDungeonIdForScore(dungeon.id);
		//合流
		yield return GameDataModel.JunctionForUser(result);
		GameDataModel.SetDataForUser(result);
		//チュートリアル時の処理
		if(UserModel.myUser.IsTutorial)
		{
			//敗北時と、特定条件で抜ける
			if(type == 2 || type == -1)
			{
				// In the tutorial, types 2 and -1 end here with no result screen; other types
				// continue.
				yield break;//成功時の場合は続ける
			}
		}
		//クリア時の類推
		if (result.GetBool("clear_flag"))
		{
			// A server clear_flag overrides the passed type, so a type-2 call can still reach the
			// clear result scene.
			type = 1;//通常クリア状態ね
		}
		//結果データ
		{
			var dataPack = new DungeonResultAction.DungeonResultSceneDataPack(api.result, isMultiBattle, coutinueCount, isAllRight, stoneRate,
				result.GetObject("info_tips"), type, prevScore, nowScore, scoreResultDic, battleScore, preUserLv);
			//どのUIか
			yield return ResultUI(type, dataPack);
		}
	}

	//どのUIで再生するか
	public IEnumerator ResultUI(int resultType, DungeonResultAction.DungeonResultSceneDataPack dataPack)
	{
		GameCore.instance.ActiveClick(false);
		yield return null;
		//結果ユーザー情報アクションの追加
		//クリア系の結果
		if(resultType == 1)
		{
			// The clear scene waits for both the scene load and the transition end, while the
			// failed scene waits only for the transition.
			Transition.SceneLoader.LoadScene("DungeonResult", dataPack);
			yield return Transition.SceneLoader.OnScenesLoaded.ToYieldInstruction();
			yield return Transition.SceneLoader.OnTransitionFinished.ToYieldInstruction();
			SoundManager.Instance.PlayBGM(GameSoundDefine.BGM_RESULT);
		}
		else
		{
			Transition.SceneLoader.LoadScene("DungeonResultFailed", dataPack);
			yield return Transition.SceneLoader.OnTransitionFinished.ToYieldInstruction();
			SoundManager.Instance.PlayBGM(GameSoundDefine.BGM_RESULT);
		}
		GameCore.instance.ActiveClick(true);
	}

	//戦闘終了後の移動
	public IEnumerator Route(MasterDungeonModel masterDungeon = null)
	{
		//戦闘前の状態をリフレッシュ
		GameBattle.BattleDataRefresh();
		// A tutorial user with a pending battle point continues the tutorial instead of being
		// routed.
		if (UserModel.myUser.IsTutorial && GameCore.instance.LoadC<TutorialController>().BattleTutorialPoint > 0)
		{
			GameCore.instance.StartCoroutine(GameCore.instance.LoadC<TutorialController>().Next(true));
		}
		else
		{//迷路
			if (masterDungeon != null)
			{
				//助っ人情報のリセット
				HelperUnitModels.Instance.ResetHelper();

				//前に選択してたワールドを記憶メモ
				MasterWorldModel prevSelectWorld = null;
				// Saved first-clear data leads to the dungeon whose condition is the cleared
				// dungeon. That dungeon's world is remembered as a return target.
				FirstClearData firstData = UserModel.myUser.GetSaveDataTable<FirstClearData>("FIRST_CLEAR_DATA");
				if (firstData != null)
				{
					MasterDungeonModel condFirstClearData = MasterDungeonModels.Instance.Find(x => x.conditionId == firstData.clearDungeonId);
					if(condFirstClearData != null)
					{
						prevSelectWorld = condFirstClearData.MasterWorld;
					}
				}

				//戦闘終了時の画面に戻る
				var world = MasterWorldModels.Instance.FindId(masterDungeon.masterWorldId);
				// Checks run in priority order: day change, item overflow, unit overflow, tower,
				// review, a remembered different world, the dungeon's own world, then home. Only
				// the day-change branch exits early; the others reach the final one-frame yield.
				if (GameLogin.IsNextDay)
				{
					//クエスト消化前に日付を跨いでいる場合はタイトルへ
					GameCore.instance.StartCoroutine(GameCore.instance.LoadC<HomeController>().MainFromNonTitle());
					yield break;
				}
				if (UserModel.myUser.IsOverItem)
				{
					//アイテム超過の場合はタイトルへ
					GameCore.instance.StartCoroutine(GameCore.instance.LoadC<HomeController>().MainFromNonTitle());
				}
				else if (UserModel.myUser.IsOverUnit)
				{
					//キャラクター超過の場合はタイトルへ
					GameCore.instance.StartCoroutine(GameCore.instance.LoadC<HomeController>().MainFromNonTitle());
				}
				else if (world != null && world.IsType(MasterWorldModel.DefineType.TOWER))
				{
					//チャレンジ系からきた場合はチャレンジ系へ戻る
					GameCore.instance.StartCoroutine(GameCore.instance.LoadC<WorldController>().DungeonTower());
				}
				else if (world != null && world.IsType(MasterWorldModel.DefineType.REVIEW))
				{
					//復習系
					GameCore.instance.StartCoroutine(GameCore.instance.LoadC<WorldController>().ReviewWorld());
				}
				else if (prevSelectWorld != null && prevSelectWorld.id != world.id)
				{
					//選択を忘れる場合がある
					if(prevSelectWorld.type == MasterWorldModel.DefineType.NORMAL)
					{
						// The remembered world's type picks the list screen: normal, normal EX, or
						// the event list for any other type.
						GameCore.instance.StartCoroutine(GameCore.instance.LoadC<WorldController>().NormalWorld());
					}
					else if(prevSelectWorld.type == MasterWorldModel.DefineType.NORMAL_EX)
					{
						GameCore.instance.StartCoroutine(GameCore.instance.LoadC<WorldController>().NormalExWorld());
					}
					else
					{
						GameCore.instance.StartCoroutine(GameCore.instance.LoadC<WorldController>().EventWorld());
					}
				}
				else if (world != null)
				{
					//ワールドの画面になる
					GameCore.instance.StartCoroutine(GameCore.instance.LoadC<WorldController>().Dungeon(world));
				}
				else {
					//該当なしの場合はToTopを読む
					GameCore.instance.StartCoroutine(GameCore.instance.LoadC<HomeController>().MainFromNonTitle());
				}
			}
			else
			{
				//該当なしの場合はToTopを読む
				GameCore.instance.StartCoroutine(GameCore.instance.LoadC<HomeController>().MainFromNonTitle());
			}
		}//迷路
		yield return null;
	}

	//回答確認を有効化する
	public void SetAnswerList(UIButton btn, bool show)
	{
		if (btn != null)
		{
			// The click handler captures the answer list as it is now. The button is disabled when
			// that list is empty.
			btn.gameObject.SetActive(show);
			List<GameBattleAnswerManager.GameBattleAnswerData> answerList = GameBattle.AnswerManger.PlayerAnswerDataList;
			btn.isEnabled = !CustomList.IsEmpty(answerList);
			GameView.UpdateButtonAction(btn.gameObject, (_) => {
				UIDungeonResultAnswerWindow.Create(GameCore.instance.Main, answerList);
			}, 1, 1);
		}
	}

	//リトライの有効化(ポイントがある場合、クエストが逃げる可能性がある場合はだめ)
	public void SetRetry(UIButton btn, bool show, MasterDungeonModel masterDungeon)
	{
		if (btn != null)
		{
			//リトライ有効化を検査
			var isEnable = IsEnableRetryDeungeon(masterDungeon) && IsShowRetry();
			// Retry requires both a retryable dungeon and a user who is not in the tutorial. The
			// handler restores the helper used in battle as selection 0 and drops it when the
			// dungeon disallows helpers. It then asks WorldController to check AP and confirm.
			btn.isEnabled = isEnable;
			if (isEnable)
			{
				var dungeon = masterDungeon;
				GameView.UpdateButtonAction(btn.gameObject, () => {
					//リトライの場合は安全に助っ人を取得
					var hp = BaseGameBattle.UnitManager.LoadHelperGameUnitModel();
					if (hp != null)
					{
						HelperUnitModels.Instance.SetHelper(hp);
						HelperUnitModels.Instance.SelectHelper = 0;
					}
					if(dungeon != null)
					{
						if (!dungeon.IsEnableHelper)
						{
							hp = null;
							HelperUnitModels.Instance.ResetHelper();
						}
					}
					GameCore.instance.StartCoroutine(GameCore.instance.LoadC<WorldController>().CheckApAndDungeonConfirm(dungeon, 1));
				}, 1);
			}
			btn.gameObject.SetActive(false);
		}
	}

	//リトライ系のボタンを消す場合のデータ
	private bool IsShowRetry()
	{
		if(UserModel.myUser.IsTutorial)
		{
			return false;
		}
		return true;
	}

	//ダンジョンリトライできるかどうか
	private bool IsEnableRetryDeungeon(MasterDungeonModel dungeon)
	{
		bool retryFlag = true;
		// A null dungeon is rejected outright. A locked dungeon or a review-world dungeon is
		// rejected before the AP checks run.
		if (dungeon == null) return false;
		//ダンジョンが解放されてない場合はだめ
		if (!dungeon.IsOpen) retryFlag = false;
		//レビューダンジョンの場合はだめ
		if (dungeon.MasterWorld != null && dungeon.MasterWorld.IsType(MasterWorldModel.DefineType.REVIEW)) retryFlag = false;
		//助っ人が消える可能性ある場合はだめ
		if (retryFlag)
		{
			// A max AP or current AP below the cost marks failure, but any such failure is then
			// re-decided by AP stones. With current AP 5 and cost 12 the shortfall is 7, so 7 or
			// more stones allow retry and 6 do not.
			int apMax = UserModel.myUser.maxAp;
			//クエストの消耗APキャンペーンも今は使える
			int apCampaignCalc = InfoCampaignMultiModels.Instance.GetOpenCampaignValue(InfoCampaignMultiType.ApRate, dungeon.MasterWorld);
			int dungeonApNeeds = dungeon.ApNumCalc(apCampaignCalc);
			//全体APの確認
			if (apMax < dungeonApNeeds) retryFlag = false;

			//もちAPの確認
			int hapNow = UserModel.myUser.nowAp;
			//APが足りない場合は消す
			if (hapNow < dungeonApNeeds) retryFlag = false;
			//Apが足りないが、APストーンで処理できる場合(マルチ)
			if (!retryFlag)
			{
				//足りない分のAPを確認
				int apLacked = Mathf.Abs(UserModel.myUser.nowAp - dungeonApNeeds);
				//消費APストーンの検査
				int apStoneNeeds = UserItemModels.Instance.GetApStoneCount();
				//消費数を解消できるかどうか
				if (apStoneNeeds < apLacked)
				{
					retryFlag = false;
				}
				else {
					retryFlag = true;
				}
			}
		}
		return retryFlag;
	}

	//復習問題一覧
	public IEnumerator ReviewQuestionList()
	{
		GameCore.instance.ActiveClick(false);
		// The question list is cleared before fetching. A negative final int from GetQuizData
		// means a network failure.
		QuestionModel.Instance.List().Clear();
		var cor = GameCore.instance.LoadC<Battle.QuizBattleController>().GetQuizData(true);
		yield return cor;
		int max = CustomIEnumrator.CurrentCast<int>(cor);
		//通信エラー
		if (max < 0)
		{
			WarningAction.CreateSingle(Localization.Get("NET_ERROR"), Localization.Get("Warning_NetErrorDetail_Update"), Localization.Get("CLOSE"), 1000);
			GameCore.instance.ActiveClick(true);
			yield break;
		}
		UIDungeonQuestionWindowAction.Create(QuestionModel.Instance.List());
		yield return null;
		GameCore.instance.ActiveClick(true);
	}
}
