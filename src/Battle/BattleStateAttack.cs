/*
 * Resolves the player's answer in a normal battle: records the chosen answer, plays the right or
 * wrong effects, lets units act on a right answer, closes the turn and hands over to
 * BattleStateEnemyAttack. Stages chain CorUpdate1, CorUpdate2, then CorUpdate3 or CorUpdate4, then
 * CorUpdate5, each stored in corUpdate for End. On a right answer, CorUpdate1 sets the damage
 * rate, starts the panel-skill animation and applies heals, and CorUpdate3 raises the combo;
 * CorUpdate4 resets it. One constructor takes elements from a question; the other takes them
 * directly and may receive null.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UniRx;
using UnityEngine;
using Random = UnityEngine.Random;

namespace Battle
{
    /// <summary>
    /// 攻撃演出時
    /// </summary>
    public class BattleStateAttack : BaseBattleState
    {
        private Coroutine corUpdate;

        /// <summary>
        /// A negative value is replaced by the correct index in CorUpdate1.
        /// </summary>
        private int selIndex;
        /// <summary>
        /// Index of the correct answer returned by PushAnser; CorUpdate2 picks its reveal animation
        /// from it.
        /// </summary>
        private int rightIndex;
        private bool isRight;
        private List<int> elements;
        #region define instance value
        private BattleUIAction ba;
        #endregion

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public BattleStateAttack(BattleUIAction battleAction, GameQuestionModel question, bool right, int index)
        {
            ba = battleAction;
            isRight = right;
            selIndex = index;
            // question must not be null, since its elements are read here.
            elements = question.elements;
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public BattleStateAttack(BattleUIAction battleAction, bool right, int index,List<int> elements=null)
        {
            ba = battleAction;
            isRight = right;
            selIndex = index;
            this.elements = elements;
        }

        /// <summary>
        /// 攻撃中処理
        /// </summary>
        public override void Begin()
        {
            Time.timeScale = GameBattle.GetBattleSpeed();
            Debug.Log("BattleStateAttack");
            base.Begin();
            corUpdate = ba.StartCoroutine(CorUpdate1());
        }

        /// <summary>
        /// 毎フレーム更新処理
        /// </summary>
        public override void Update()
        {
            base.Update();
        }

        /// <summary>
        /// 攻撃中終了処理
        /// </summary>
        public override void End()
        {
            Time.timeScale = GameBattle.GetDefaultBattleSpeed();
            base.End();
            if (corUpdate != null)
            {
                ba.StopCoroutine(corUpdate);
            }
        }

        /// <summary>
        /// 攻撃ユニットのボタン表示
        /// </summary>
        public IEnumerator CorUpdate1()
        {
            GameCore.instance.ActiveClick(false);

            var anser = ba.PushAnser(selIndex);
            rightIndex = anser.Index;
            // A negative selIndex becomes the correct index; for example, -1 with correct index 2
            // becomes 2.
            if (selIndex < 0)
            {
                selIndex = anser.Index;
            }

            BattleUIAction.BattleAnimationData data = null;
            if (isRight)
            {
                // The rate from PushDamageRate(true) is applied to the UI before any effects play.
                var rate = GameBattle.PushDamageRate(true);
                this.ba.SetDamageRate(rate);

                MasterPanelSkillModel panelSkillAfterTurn = GameBattle.SystemManager.PlayerGameBattleData.GetSelectPanelSkill;
                ba.PlayPanelSkillAnim(panelSkillAfterTurn, false); // バフ・デバフ開始
                GameBattle.ResetBattleEvent();

                // パッシブ回復
                var unitList = BaseGameBattle.UnitManager.GetUnitByAlivePlayers();
                foreach (var unit in unitList)
                {
                    if (unit.IsDead)
                    {
                        continue;
                    }
                    var skill = unit.GameBattleData.GetSelectPanelSkill;
                    // effectType 3 heals HP as a fraction of unit.hp, CalcValue plus the passive
                    // bonus read as a percent. For example, 0.1 plus passive 10 gives 0.2, so hp
                    // 500 heals 100. Type 4 heals SP by a flat skill.value plus the passive bonus.
                    if (skill.effectType == 3)
                    {
                        float value = skill.CalcValue + unit.GetPassiveValue((int)BattleConst.Effect.PANEL_HP_ADD) * 0.01f;
                        int healHp = (int)(value * unit.hp);
                        unit.ExecuteDamageHp(-healHp);
                        GameBattle.ActionForHeal(unit, healHp);
                    }
                    else if (skill.effectType == 4)
                    {
                        int healMp = skill.value + unit.GetPassiveValue((int)BattleConst.Effect.PANEL_SP_ADD);
                        unit.ExecuteDamageMp(-healMp);
                    }


                }


                // Heal events play once and are cleared before the answer-skill animations.
                if (!CustomList.IsEmpty(GameBattle.battleEvents))
                {
                    BattleEventProcess processor = new BattleEventProcess();
                    processor.ExecuteBattleEventAction(GameBattle.battleEvents);
                    GameBattle.ResetBattleEvent();
                }



                // Units not flagged IsAction are skipped. Those meeting the answer-skill condition
                // only start its animation here; their actions run in CorUpdate3.
                var units = BaseGameBattle.UnitManager.GetUnitByActionPlayers();
                foreach (var unit in units)
                {
                    if (!unit.IsAction) continue;
                    if (GameBattle.IsEnableAnserSkill(unit, elements, unit.IsPlayer))
                    {
                        unit.reference.PlayStartAnserSkill();
                    }
                }

                // The right-answer voice plays only when TTS is muted or not speaking.
                if (SoundManager.Instance.isTtsMute() || !SoundManager.Instance.IsPlayingTTS())
                {
                    MasterUnitVoiceModels.Instance.PlayVoice(UserPartyModels.Instance.GetNowSelect(),
                        MasterUnitVoice.VoiceID.QuizRight);
                }

            }
            else
            {
                MasterUnitVoiceModels.Instance.PlayVoice(UserPartyModels.Instance.GetNowSelect(),
                    MasterUnitVoice.VoiceID.QuizWrong);
            }

            // The answer animation plays for both outcomes, and its endTime sets the wait.
            data = ba.PlayAnswerAnim(GameBattle.SystemManager.PlayerGameBattleData.AnswerType);

            yield return new WaitForSecondsRealtime(data.endTime);

            corUpdate = ba.StartCoroutine(CorUpdate2());
        }

        /// <summary>
        /// 正解・不正解演出
        /// </summary>
        public IEnumerator CorUpdate2()
        {
            // With OptionPushAnswerNext on, a tap-wait object is shown and the coroutine polls
            // each frame until ClickManager reports a release.
            if (UserModel.myUser.OptionPushAnswerNext)
            {
                ba.GetTapWait().SetActive(true);
                while (SingletonMonoBehaviour<ClickManager>.Instance.IsRelease == false)
                {
                    yield return null;
                }
                ba.GetTapWait().SetActive(false);
            }

            // The reveal animation is 12 plus the correct index, so a correct answer at index 1
            // plays 13.
            var data = ba.PlayStartAnim(12 + rightIndex);

            yield return new WaitForSecondsRealtime(data.endTime);

            if (isRight)
            {
                corUpdate = ba.StartCoroutine(CorUpdate3());
            }
            else
            {
                corUpdate = ba.StartCoroutine(CorUpdate4());
            }
        }

        /// <summary>
        /// 次へ処理
        /// </summary>
        public IEnumerator CorUpdate3()
        {
            // Combo rises by one per right answer; CorUpdate4 sets it back to 0.
            GameBattle.SystemManager.ComboNum++;
            var actList = BaseGameBattle.UnitManager.GetUnitByActionPlayers();
            foreach (var unit in actList)
            {
                var enableAnserSkill = false;
                if (GameBattle.IsEnableAnserSkill(unit, this.elements, unit.IsPlayer))
                {
                    enableAnserSkill = true;
                }
                unit.PlayerSkillAI(enableAnserSkill);
            }
            // Descending command priority: higher-priority units act first.
            actList.Sort((x, y) => y.GetCommandPriority() - x.GetCommandPriority());
            foreach (var unit in actList)
            {
                if (unit.IsSetCommand() == false)
                {
                    continue;
                }
                GameBattle.ResetBattleEvent();
                // Events are cleared before each unit so only its action is played; the
                // answer-skill check picks the judge type and voice.
                var mainJudgeType = GameBattle.IsEnableAnserSkill(unit, this.elements, unit.IsPlayer)
                        ? GameBattle.JUDGE_CORRECT
                        : GameBattle.JUDGE_NG;
                if (mainJudgeType == GameBattle.JUDGE_CORRECT)
                {
                    GameBattleEvent.AddPlayVoice(unit.masterUnitId,
                        MasterUnitVoice.VoiceID.AnswerSkill);
                }
                else
                {
                    GameBattleEvent.AddPlayVoice(unit.masterUnitId, MasterUnitVoice.VoiceID.BattleAttack);
                }
                GameBattle.ExecuteBattleUnitAction(unit, mainJudgeType);

                BattleEventProcess processor = new BattleEventProcess();
                processor.ExecuteBattleEventAction(GameBattle.battleEvents);

                // 攻撃待ち
                yield return new WaitForSecondsRealtime(ba.BattleParam.attackWaitTime);
            }

            yield return null;
            yield return ba.BattleEndCorutine();

            GameBattle.BattleProcessDeadUnit();

            // 攻撃終了待ち
            yield return new WaitForSecondsRealtime(ba.BattleParam.attackEndWaitTime);

            corUpdate = ba.StartCoroutine(CorUpdate5());
        }

        /// <summary>
        /// 敵に攻撃
        /// </summary>
        public IEnumerator CorUpdate4()
        {
            GameBattle.SystemManager.ComboNum = 0;
            yield return new WaitForSecondsRealtime(0.25f);

            corUpdate = ba.StartCoroutine(CorUpdate5());
        }

        /// <summary>
        /// 攻撃終了
        /// </summary>
        public IEnumerator CorUpdate5()
        {
            // Turn-end processing runs with true before the frame yield. Its effects are then
            // awaited, dead units are processed and clicks come back before the enemy attack
            // starts with false.
            GameBattle.BattleTurnEndProcess(true);
            yield return null;
            yield return ba.BattleEndCorutine();
            GameBattle.BattleProcessDeadUnit();
            GameCore.instance.ActiveClick(true);
            this.SetNextState(new BattleStateEnemyAttack(ba, false));
        }
    }
}
