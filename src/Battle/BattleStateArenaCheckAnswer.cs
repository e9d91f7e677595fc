/// <summary>
/// Battle state arena check answer.
/// アリーナ回答チェック
/// </summary>
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Battle
{
    /// <summary>
    /// Shows the result of an arena answer in three chained coroutines. CorUpdate1 reacts to the
    /// pick and plays the answer animations. CorUpdate2 can wait for a tap and then reveals the
    /// right choice. CorUpdate3 decides which side acts first and queues the matching attack state.
    /// </summary>
    public class BattleStateArenaCheckAnswer : BaseBattleState
    {
        private BattleUIAction ba;
        private Coroutine corUpdate;
        private int selIndex;
        /// <summary>
        /// Index of the button that PushAnser returns; CorUpdate2 uses it as an offset from
        /// AnswerSelectRight1.
        /// </summary>
        private int rightIndex;
        private bool isRight;

        /// <summary>
        /// Element ids passed to IsEnableAnserSkill; null when the first constructor gets a null
        /// question or the second gets no list.
        /// </summary>
        List<int> elements;

        public BattleStateArenaCheckAnswer(BattleUIAction battleAction, GameQuestionModel question, bool right, int index)
        {
            this.ba = battleAction;
            this.isRight = right;
            this.selIndex = index;
            if(question != null){
                this.elements = question.elements;
            }
        }
        public BattleStateArenaCheckAnswer(BattleUIAction battleAction, bool right, int index, List<int> elements=null)
        {
            this.ba = battleAction;
            this.isRight = right;
            this.selIndex = index;
            this.elements = elements;
        }

        public override void Begin()
        {
            Debug.Log("BattleStateArenaCheckAnswer");
            base.Begin();
            // The coroutine runs on the UI behaviour, so End has to stop it; each stage stores the
            // next stage in corUpdate, so End stops whichever stage is running.
            corUpdate = ba.StartCoroutine(CorUpdate1());
        }
        public override void Update()
        {
            base.Update();
        }
		public override void End()
		{
			base.End();
			// The answer timer is stopped whenever this state ends, at any stage.
			ba.StopAnserTimer();
			if(corUpdate != null) ba.StopCoroutine(corUpdate);
		}
        public IEnumerator CorUpdate1()
        {
            GameCore.instance.ActiveClick(false);
            // 選択した回答ボタン
            BattleAnserButton anser = ba.PushAnser(selIndex);
            // rightIndex is taken from the button that PushAnser returns.
            rightIndex = anser.Index;
            // A negative selIndex is replaced with that button's index.
            if(selIndex < 0)
            {
                selIndex = anser.Index;
            }

            BattleUIAction.BattleAnimationData data = null;

            if (isRight)
            {
                // Only a right answer sets a damage rate and lets acting units whose answer skill
                // is enabled for these elements play their start effect.
                float rate = GameBattle.PushDamageRate(true);
                ba.SetDamageRate(rate);

                //発動可能な武器のボイスを再生
                var units = BaseGameBattle.UnitManager.GetUnitByActionPlayers();
                foreach (var unit in units)
                {
                    //アリーナの場合、アタッカーの正解属性と武器属性の判定を行う
                    if (GameBattle.IsEnableAnserSkill(unit, elements, unit.IsPlayer))
                    {
                        unit.reference.PlayStartAnserSkill();
                    }
                }

                MasterUnitVoiceModels.Instance.PlayVoice(UserPartyModels.Instance.GetNowSelect(), 7);
            }
            else
            {
                MasterUnitVoiceModels.Instance.PlayVoice(UserPartyModels.Instance.GetNowSelect(), 8);
            }

            data = ba.PlayAnswerAnim(GameBattle.SystemManager.PlayerGameBattleData.AnswerType);

			// The player plate animation starts together with the answer animation; the code first
			// waits for the answer animation's endTime and then for the plate's coroutine.
			BattleUIAction.BattleAnimationData animData = BattleUIArenaAction.Instance.PlayStartAnim((int)BattleUIArenaAction.ArenaAnimType.A_PLAYER_PLATE);

			yield return new WaitForSecondsRealtime(data.endTime);
			yield return animData.corPlaying;

			// IsEnemyAnswer is set here, so the enemy answer and its plate are shown only once,
			// however many times this runs.
			if (!GameBattle.ArenaManager.IsEnemyAnswer)
			{			
				GameBattleSystemManager.GameBattleData enData = GameBattle.SystemManager.EnemyGameBattleData;
				data = BattleUIArenaAction.Instance.PlayAnswerAnim(enData.AnswerType);
				animData = BattleUIArenaAction.Instance.PlayStartAnim((int)BattleUIArenaAction.ArenaAnimType.A_FRIEND_PLATE);
				GameBattle.ArenaManager.IsEnemyAnswer = true;
				yield return new WaitForSecondsRealtime(data.endTime);
				yield return animData.corPlaying;
			}

			corUpdate = ba.StartCoroutine(CorUpdate2());
            yield break;
        }

        public IEnumerator CorUpdate2()
        {
            // When the option is on, the tap-wait indicator stays up until ClickManager reports a
            // release, checked once per frame.
            if(UserModel.myUser.OptionPushAnswerNext)
            {
			    // 入力がされるまで待つ
			    ba.GetTapWait().SetActive(true);
			    while(!SingletonMonoBehaviour<ClickManager>.Instance.IsRelease)
			    {
				    yield return null;
				}
			    ba.GetTapWait().SetActive(false);
            }

            // For example, rightIndex 2 plays AnswerSelectRight1 + 2.
            BattleUIAction.BattleAnimationData data = ba.PlayStartAnim(BattleUIAnimDefine.AnswerSelectRight1 + rightIndex);

            yield return new WaitForSecondsRealtime(data.endTime);

            corUpdate = ba.StartCoroutine(CorUpdate3());
            yield break;
        }

        public IEnumerator CorUpdate3()
        {
            // Defaults for a side with no data: push number 99, answer time 100 seconds, and
            // counted as right.
            var isAttackPlayer = true;
            var plPushNum = 99; // 回答優先度
            var plAnswerTime = 100.0f; // 回答速度
            var plIsRight = true; // 正解不正解
            var enPushNum = 99; // 回答優先度
            var enAnswerTime = 100.0f; // 回答速度
            var enIsRight = true; // 正解不正解

            var plData = GameBattle.SystemManager.PlayerGameBattleData;
            var enData = GameBattle.SystemManager.EnemyGameBattleData;

            if(plData != null)
            {
                plPushNum = plData.PushNum;
                plAnswerTime = plData.answerTime;
                plIsRight = plData.answerData.isRight;
            }
            if(enData != null)
            {
                enPushNum = enData.PushNum;
                enAnswerTime = enData.answerTime;
                enIsRight = enData.answerData.isRight;
            }

            // まず正解チェック
            if (enIsRight && !plIsRight)
            {
                // 敵の正解
                isAttackPlayer = false;
            }
            // When both are right or both are wrong, the lower PushNum acts first, and an equal
            // PushNum goes to the shorter answer time. An exact tie goes to the player. For
            // example, 2 and 3.5 s against 2 and 4.0 s gives the player; 3 against 2 gives the
            // enemy.
            if (isAttackPlayer && plIsRight == enIsRight)
            {
                // 優先度チェック
                if (plPushNum > enPushNum)
                {
                    // 敵の優先度上
                    isAttackPlayer = false;
                }
                else if (plPushNum == enPushNum)
                {
                    // 最終判定は回答秒数
                    if (plAnswerTime > enAnswerTime)
                    {
                        // 敵の方が回答速度が速い
                        isAttackPlayer = false;
                    }
                }
            }
            // 先制スキルをフラグリセットする
            if(isAttackPlayer)
            {
                // The side that does not act first loses its panel-skill flag for this turn.
                enData.isEnablePanelSkill = false;
            }
            else
            {
                plData.isEnablePanelSkill = false;
            }
            // When both are wrong, nobody attacks: the draw and HP update animations play, and the
            // turn goes straight to BattleStateArenaNext.
            if (!plData.answerData.isRight && !enData.answerData.isRight)
            {
                // 両方不正解の場合はターン終了
                BattleUIAction.BattleAnimationData animData = BattleUIArenaAction.Instance.PlayStartAnim((int)BattleUIArenaAction.ArenaAnimType.A_DRAW);
                BattleUIArenaAction.Instance.PlayStartAnim((int)BattleUIArenaAction.ArenaAnimType.A_HP_UPDATE);
                yield return new WaitForSecondsRealtime(animData.endTime);

                SetNextState(new BattleStateArenaNext(ba));
                yield break;
            }
            // The first actor's priority animation plays with its panel-skill animation; the
            // second argument to PlayPanelSkillAnim is true only for the enemy.
            if (isAttackPlayer)
            {
                // プレイヤー攻撃
                Debug.Log ("！！先制PLAYER");
                BattleUIAction.BattleAnimationData animData = BattleUIArenaAction.Instance.PlayStartAnim((int)BattleUIArenaAction.ArenaAnimType.A_PRIORITY_PLAYER);
                
                var plPanelSkill = plData.GetSelectPanelSkill;
                ba.PlayPanelSkillAnim(plPanelSkill, false);
                BattleUIArenaAction.Instance.PlayStartAnim((int)BattleUIArenaAction.ArenaAnimType.A_HP_UPDATE);
                yield return new WaitForSecondsRealtime(animData.endTime);
            }
            else
            {
                // エネミー攻撃
                Debug.Log ("！！先制ENEMY");
                BattleUIAction.BattleAnimationData animData = BattleUIArenaAction.Instance.PlayStartAnim((int)BattleUIArenaAction.ArenaAnimType.A_PRIORITY_ENEMY);
                
                var enPanelSkill = enData.GetSelectPanelSkill;
                ba.PlayPanelSkillAnim(enPanelSkill, true);
                BattleUIArenaAction.Instance.PlayStartAnim((int)BattleUIArenaAction.ArenaAnimType.A_HP_UPDATE);
                yield return new WaitForSecondsRealtime(animData.endTime);
            }

            // The attack state gets that side's question and its right flag; if that side's
            // answerData is null, no next state is queued here.
            if (isAttackPlayer)
            {
                // プレイヤー攻撃
                if (GameBattle.SystemManager.PlayerGameBattleData.answerData != null)
                {
					var question = GameBattle.SystemManager.PlayerGameBattleData.answerData.question;
					bool flag = GameBattle.SystemManager.PlayerGameBattleData.answerData.isRight;
                    SetNextState(new BattleStateArenaPlayerAttack(ba, question, flag));
                }
            }
            else
            {
                // エネミー攻撃
                if (GameBattle.SystemManager.EnemyGameBattleData.answerData != null)
                {
					var question = GameBattle.SystemManager.EnemyGameBattleData.answerData.question;
					bool flag = GameBattle.SystemManager.EnemyGameBattleData.answerData.isRight;
                    SetNextState(new BattleStateArenaEnemyAttack(ba, question, flag));
                }
            }
            yield break;
        }
    }
}
