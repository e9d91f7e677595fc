/*
 * Starts a turn by letting the player choose a quiz genre. When QuestionManager asks for a reload,
 * the coroutine fetches questions from the arena controller, saves them, builds game questions for
 * the arena rank and shuffles them. It then resets the system, answer and arena managers and wires
 * the genre buttons. A button press moves to BattleStateArenaQuestionSelect, and a failed fetch
 * shows a retry-or-title dialog.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Battle
{
	public class BattleStateArenaGenreSelect : BaseBattleState
	{
		private bool start;
		private BattleUIAction ba;
		private Coroutine corUpdate;
		private bool isAnimation = true;

		public BattleStateArenaGenreSelect(BattleUIAction battleAction, bool start, bool anim)
		{
			this.ba = battleAction;
			this.start = start;
			isAnimation = anim;
		}
		public override void Begin()
		{
			Debug.Log("BattleStateArenaGenreSelect");
			base.Begin();
			ba.SetUnitButtons(true);
			corUpdate = ba.StartCoroutine(CorUpdate());
		}
		public override void Update()
		{
			base.Update();
		}
		public override void End()
		{
			ba.SetUnitButtons(false);
			base.End();
			if(corUpdate != null) ba.StopCoroutine(corUpdate);
		}

		/// <summary>
		/// コルーチン作成開始.
		/// </summary>
		/// <returns>The update.</returns>
		public IEnumerator CorUpdate()
		{
			GameCore.instance.ActiveClick(false);

			// API取得
			if(GameBattle.QuestionManager.IsReloadQuestion())
			{
				var cor = GameCore.instance.LoadC<ArenaBattleController>().GetQuizData();
				yield return cor;
				// max is the count the fetch coroutine yields last; zero or less is treated as a
				// network error.
				int max = CustomIEnumrator.CurrentCast<int>(cor);
				// エラー判定
				if(max <= 0)
				{
					corUpdate = ba.StartCoroutine(CorUpdateError());
					yield break;
				}
				SaveData2.SetList<QuestionDataModel>("questionDataModel", QuestionModel.Instance.List());

				var questionList = QuestionModel.Instance.List();
				MasterArenaRankModel masterArenaRank = UserModel.myUser.UserArenaStatus.nowMasterArenaRank;
				GameBattle.QuestionManager.QuizCreateInit(questionList.Count, masterArenaRank);
				// QuizCreateInit gets the full list count, but only the first max entries are made
				// into game questions.
				for(var i=0; i<max; i++)
				{
                    var qmd = questionList[i];
                    var gqm = GameBattle.QuestionManager.Create(qmd.id, (IQuizQuestionData)masterArenaRank);
                    GameBattle.QuestionManager.QuizCreateSub(gqm);
				}
				// シャッフル
                GameBattle.QuestionManager.Shuffle();
			}
			GameBattle.SystemManager.Init();
            GameBattle.AnswerManger.Init();
			GameBattle.ArenaManager.Init();

			ba.InitGenreButton((GameQuestionModel question, int index) => 
			{
				//ジャンルを選択したこと
				if(ba.NowBattleState != typeof(BattleStateArenaGenreSelect).Name)
					return;
				if(!BattleEventProcess.isEndAllProcess)
					return;

				question.IsUsed = true;
				//今回出題する問題として記録
				GameBattle.SystemManager.PushGenre(question);
				GameBattle.ArenaManager.PushGenre(question.Clone(), false);//使った問題リストには入れない

				//次の選択肢を表示
				ba.SetNextState(new BattleStateArenaQuestionSelect(ba, BattleUIAnimDefine.GenreSelect1 + index, question));
			});

			var enemyList = ba.GetEnemyUnitButtons();
			foreach(var unit in enemyList)
			{
				unit.SetNextAttackTurn();
			}

			if(isAnimation)
			{
				int animNum = 0;
				// The first turn plays animation 0, and later turns play 1.
				if(!start)
				{
					// 2回目以降アニメーション
					animNum = 1;
				}
				BattleUIAction.BattleAnimationData animData = ba.PlayStartAnim(animNum);

				if(BaseGameBattle.IsEnableTurnEnd() && BattleUIArenaAction.Instance != null)
				{
					// ターン終了アニメ
					BattleUIArenaAction.Instance.PlayStartAnim((int)BattleUIArenaAction.ArenaAnimType.A_ENABLE_TURN_END);
				}
				GameBattle.SaveTry();

				yield return new WaitForSecondsRealtime(animData.endTime);
			}
			// Clicks turned off at the start come back on only here, after the optional animation.
			GameCore.instance.ActiveClick(true);
            yield break;
		}

		/// <summary>
		/// エラー画面の場合の処理をする.
		/// </summary>
		/// <returns>The error.</returns>
		public IEnumerator CorUpdateError()
		{
			GameCore.instance.ActiveClick(true);
			yield return null;
			// Retry queues a fresh BattleStateArenaGenreSelect with the same flags, and the other
			// button starts the title coroutine; the loop waits until the dialog object is
			// destroyed.
			var warningObject = WarningAction.CreateOkAndNg(Localization.Get("NET_ERROR"), Localization.Get("Warning_NetErrorDetail_2"), ()=> {
				SetNextState(new BattleStateArenaGenreSelect(ba, start, isAnimation));
			}, () => {
				GameCore.instance.StartCoroutine(GameCore.instance.LoadC<MainController>().Title());
			}, 7000);
			warningObject.GetComponent<WarningAction>().UpdateLabelButtonNG(Localization.Get("GO_TITLE"));
			warningObject.GetComponent<WarningAction>().UpdateLabelButtonOK(Localization.Get("RETRY"));
			while(warningObject != null)
			{
				yield return null;
			}

			yield break;
		}
	}
}
