/*
 * Lets the player pick a question genre. CorUpdate runs the tutorial if needed, fetches and builds
 * a fresh question set when the question manager asks for a reload, initialises the system and
 * answer managers, wires the genre buttons to move on to BattleStateQuestionSelect, and may play
 * the turn start animation before enabling clicks. A failed fetch switches to CorUpdateError,
 * whose retry starts a new BattleStateGenreSelect with the same flags. Unit buttons are enabled in
 * Begin and disabled again in End.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Battle
{
	public class BattleStateGenreSelect : BaseBattleState
	{
		public BattleStateGenreSelect(BattleUIAction battleAction, bool start, bool anim)
		{
			this.ba = battleAction;
			this.isStart = start;
			this.isAnimation = anim;
		}

		public override void Begin()
		{
			Debug.Log("BattleStateGenreSelect");
			base.Begin();
			this.ba.SetUnitButtons(true);
			this.corUpdate = this.ba.StartCoroutine(this.CorUpdate());
		}

		public override void Update()
		{
			base.Update();
		}

		public override void End()
		{
			this.ba.SetUnitButtons(false);
			base.End();
			if (this.corUpdate != null)
			{
				this.ba.StopCoroutine(this.corUpdate);
			}
		}

		public IEnumerator CorUpdate()
		{
			GameCore.instance.ActiveClick(false);
			if (UserModel.myUser.IsTutorial)
			{
				yield return GameCore.instance.LoadC<TutorialController>().ExecuteBattleTutorial();
			}
			if (GameBattle.QuestionManager.IsReloadQuestion())
			{
				bool isReview = false;
				bool isReviewWorld = false;
				MasterDungeonModel dungeon = GameBattle.QuestManager.MasterDungeon;
				if (dungeon.MasterWorld != null)
				{
					isReviewWorld = dungeon.MasterWorld.IsType(7);
				}
				// Review questions are requested only in a type 7 world and only until one fetch
				// succeeds, because isGetReviewQuestion is set after the first success.
				if (!BaseGameBattle.isGetReviewQuestion && isReviewWorld)
				{
					isReview = true;
				}
				IEnumerator cor = GameCore.instance.LoadC<QuizBattleController>().GetQuizData(isReview);
				yield return cor;
				// GetQuizData gives the count of questions to build as the last value it yields; a
				// negative value means the fetch failed.
				int max = CustomIEnumrator.CurrentCast<int>(cor);
				if (max < 0)
				{
					this.corUpdate = this.ba.StartCoroutine(this.CorUpdateError());
					yield break;
				}
				BaseGameBattle.isGetReviewQuestion = true;
				SaveData2.SetList<QuestionDataModel>("questionDataModel", QuestionModel.Instance.List());
				List<QuestionDataModel> questionList = QuestionModel.Instance.List();
				GameBattle.QuestionManager.QuizCreateInit(questionList.Count, dungeon);
				// Only the first max entries become game questions, so max must not exceed the
				// list's Count.
				for (int num = 0; num < max; num++)
				{
					QuestionDataModel question = questionList[num];
					GameQuestionModel gameQuestionModel = GameBattle.QuestionManager.Create(question.id, dungeon);
					GameBattle.QuestionManager.QuizCreateSub(gameQuestionModel);
				}
				if (isReviewWorld)
				{
					GameBattle.QuestionManager.ReviewShuffle(max);
				}
				else
				{
					GameBattle.QuestionManager.Shuffle();
				}
			}
			// If a reload is still wanted after the fetch, the state restarts itself with the same
			// flags.
			if (GameBattle.QuestionManager.IsReloadQuestion())
			{
				base.SetNextState(new BattleStateGenreSelect(this.ba, this.isStart, this.isAnimation));
				yield break;
			}
			GameBattle.SystemManager.Init();
			GameBattle.AnswerManger.Init();
			this.ba.InitGenreButton(delegate(GameQuestionModel question, int index)
			{
				// Taps are ignored unless this state is still current and all battle events have
				// finished.
				if (this.ba.NowBattleState != typeof(BattleStateGenreSelect).Name)
				{
					return;
				}
				if (!BattleEventProcess.isEndAllProcess)
				{
					return;
				}
				question.IsUsed = true;
				GameBattle.SystemManager.PushGenre(question);
				// The button index offsets the start animation: index 0 gives animation 24, index
				// 2 gives 26.
				this.ba.SetNextState(new BattleStateQuestionSelect(this.ba, 24 + index, question));
			});
			List<BattleUnitButton> enemyList = this.ba.GetEnemyUnitButtons();
			foreach (BattleUnitButton battleUnitButton in enemyList)
			{
				battleUnitButton.SetNextAttackTurn();
			}
			if (this.isAnimation)
			{
				// Animation 0 plays at a battle start and 1 otherwise; the real-time wait is not
				// stretched by Time.timeScale.
				int animNum = 0;
				if (!this.isStart)
				{
					animNum = 1;
				}
				BattleUIAction.BattleAnimationData param = this.ba.PlayStartAnim(animNum);
				GameBattle.SaveTry();
				yield return new WaitForSecondsRealtime(param.endTime);
			}
			Debug.Log(CustomString.Formats("問題数{0}", new object[]
			{
				GameBattle.QuestionManager.QuestionList.Count
			}));
			GameCore.instance.ActiveClick(true);
			yield return null;
			yield break;
		}

		public IEnumerator CorUpdateError()
		{
			GameCore.instance.ActiveClick(true);
			yield return null;
			GameObject dialogObj = WarningAction.CreateOkAndNg(Localization.Get("NET_ERROR", true), Localization.Get("Warning_NetErrorDetail_2", true), delegate()
			{
				base.SetNextState(new BattleStateGenreSelect(this.ba, this.isStart, this.isAnimation));
			}, delegate()
			{
				GameCore.instance.StartCoroutine(GameCore.instance.LoadC<MainController>().Title());
			}, 7000);
			WarningAction dialog = dialogObj.GetComponent<WarningAction>();
			dialog.UpdateLabelButtonNG(Localization.Get("GO_TITLE", true));
			dialog.UpdateLabelButtonOK(Localization.Get("RETRY", true));
			// The coroutine lives until the dialog GameObject is destroyed, which Unity's
			// comparison reports as null.
			while (dialogObj != null)
			{
				yield return null;
			}
			yield break;
		}

		private bool isStart;

		private BattleUIAction ba;

		private Coroutine corUpdate;

		private bool isAnimation = true;
	}
}
