/*
 * Plays out the player's side of an arena turn, then passes the turn to the enemy or to the
 * next-round state. Begin chooses a coroutine by whether the answer was right. The right-answer
 * path applies panel-skill healing, runs each acting player unit's command in priority order with
 * a wait after each, and processes dead units. The wrong-answer path only pauses. Both paths chain
 * into CorUpdate5, which closes the turn and, when type is 0 and the enemy has answer data, starts
 * BattleStateArenaEnemyAttack with type 1. corUpdate always holds the live stage so End can stop
 * it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UniRx;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace Battle
{
    /// <summary>
    /// アリーナ攻撃演出処理
    /// </summary>
    public class BattleStateArenaPlayerAttack : BaseBattleState
    {
        /// <summary>
        /// Each stage overwrites this when it starts the next one, so End stops the stage that is
        /// running, not the first.
        /// </summary>
        private Coroutine corUpdate;
        private bool isRight;
        private List<int> elements;
        /// <summary>
        /// CorUpdate5 reads this: 0 may hand the turn to the enemy's attack, and any other value
        /// goes straight to BattleStateArenaNext.
        /// </summary>
        private int type;//攻撃タイプ0:playerAttack、1:enemyAttack
        #region define instance value
        private BattleUIAction ba;
        #endregion

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public BattleStateArenaPlayerAttack(BattleUIAction battleAction, GameQuestionModel question, bool right,int type=0)
        {
            ba = battleAction;
            this.type = type;
            isRight = right;

            // Without a question, elements stays null and is passed as it is to
            // IsEnableAnserSkill.
            if (question != null)
            {
                elements = question.elements;
            }
        }

        /// <summary>
        /// 更新処理
        /// </summary>
        public override void Begin()
        {
            // Battle speed drives Time.timeScale while this state runs, and End puts back the
            // default battle speed.
            Time.timeScale = GameBattle.GetBattleSpeed();
            Debug.Log("BattleStateArenaPlayerAttack");
            base.Begin();

            // A right answer runs the full attack sequence in CorUpdate3; a wrong one only gets
            // the short pause of CorUpdate4.
            if (isRight)
            {
                corUpdate = ba.StartCoroutine(CorUpdate3());
            }
            else
            {
                corUpdate = ba.StartCoroutine(CorUpdate4());
            }
        }

        public override void Update()
        {
            base.Update();
        }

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
        /// 更新処理
        /// </summary>
        public IEnumerator CorUpdate3()
        {
            // 行動未選択部分の処理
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
                if (skill.effectType == MasterPanelSkillModel.EffectType.Hp)
                {
                    // HP heal is a fraction of unit.hp: CalcValue plus the passive bonus read as a
                    // percent. For example, CalcValue 0.1 and passive 5 give 0.15, so hp 2000
                    // heals 300; the int cast truncates. Healing is applied as negative damage.
                    float value = skill.CalcValue + unit.GetPassiveValue((int)BattleConst.Effect.PANEL_HP_ADD) * 0.01f;
                    int healHp = (int)(value * unit.hp);
                    unit.ExecuteDamageHp(-healHp);
                    GameBattle.ActionForHeal(unit, healHp);
                }
                else if (skill.effectType == MasterPanelSkillModel.EffectType.Sp)
                {
                    // SP heal is a flat amount, skill.value plus the passive bonus, applied as
                    // negative MP damage.
                    int healMp = skill.value + unit.GetPassiveValue((int)BattleConst.Effect.PANEL_SP_ADD);
                    unit.ExecuteDamageMp(-healMp);
                }
            }

            // Heal events from the loop are played once and then cleared, so they are not replayed
            // with the first attack.
            if (!CustomList.IsEmpty(GameBattle.battleEvents))
            {
                BattleEventProcess processor = new BattleEventProcess();
                processor.ExecuteBattleEventAction(GameBattle.battleEvents);
                GameBattle.ResetBattleEvent();
            }

            // 攻撃側処理
            {
                var actList = BaseGameBattle.UnitManager.GetUnitByActionPlayers();

                foreach (var unit in actList)
                {
                    bool enableAnserSkill = false;
                    if (GameBattle.IsEnableAnserSkill(unit, this.elements, unit.IsPlayer))
                    {
                        enableAnserSkill = true;
                    }
                    // Each unit first picks its command, told whether the answer-skill condition
                    // holds for this question's elements.
                    unit.PlayerSkillAI(enableAnserSkill);
                }

                // Sorts in descending command priority, so priorities 1, 5, 3 act in the order 5,
                // 3, 1.
                actList.Sort((x, y) => y.GetCommandPriority() - x.GetCommandPriority());
                foreach (var unit in actList)
                {
                    // Units that set no command are skipped and cause no wait.
                    if (unit.IsSetCommand() == false)
                    {
                        continue;
                    }

                    // Events are cleared before each unit so the processor plays only this unit's
                    // action. The answer-skill check is repeated here to pick the judge type and
                    // voice.
                    GameBattle.ResetBattleEvent();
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
            }

            yield return null;
            // Pending battle effects are awaited before dead units are processed.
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
            // A wrong answer only pauses a quarter second of real time before the turn is closed.
            yield return new WaitForSecondsRealtime(0.25f);

            corUpdate = ba.StartCoroutine(CorUpdate5());
        }

        /// <summary>
        /// ターン完了処理
        /// </summary>
        public IEnumerator CorUpdate5()
        {
            yield return null;

            // The turn end runs with true, its effects are awaited and dead units are processed
            // before clicks are enabled again.
            GameBattle.BattleTurnEndProcess(true);
            yield return ba.BattleEndCorutine();
            GameBattle.BattleProcessDeadUnit();
            GameCore.instance.ActiveClick(true);

            if (type == 0)
            {
                var data = GameBattle.SystemManager.EnemyGameBattleData.answerData;
                if (data != null)
                {
                    var question = data.question;
                    // This local holds the enemy's result from its answer data; it is not this
                    // state's field.
                    var isRight = data.isRight;
                    SetNextState(new BattleStateArenaEnemyAttack(ba, question, isRight, 1));
                }
                else
                {
                    SetNextState(new BattleStateArenaNext(ba));
                }
            }
            else
            {
                SetNextState(new BattleStateArenaNext(ba));
            }
            
        }
    }
}
