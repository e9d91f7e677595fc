/*
 * Runs a player unit's special skill in the arena: sets it as the unit's command, plays a cut-in,
 * executes the action and returns to BattleStateArenaStandby without animation. Begin goes
 * straight to standby when no skill is given. Otherwise it disables clicks and starts CorUpdate2,
 * which waits on CorSkillCutin, acts, and chains to CorUpdate3. The static specialObj carries the
 * last cut-in object across instances, so each new cut-in destroys the previous one. corUpdate
 * tracks the current stage for End to stop.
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
    public class BattleStateArenaPlayerSpecialAttack : BaseBattleState
    {
        private Coroutine corUpdate;
        private GameBattleUnit gameBattleUnit;
        private GameSkillModel gameSkill;
        /// <summary>
        /// Set in CorSkillCutin and read in CorUpdate3; it stays false when no cut-in ran.
        /// </summary>
        private bool isQuizSkill;
        /// <summary>
        /// Static, so it is shared by all instances and keeps the latest cut-in object until the
        /// next cut-in destroys it.
        /// </summary>
        private static GameObject specialObj = null;//前の特殊スキルの名残を持ち越さないようにしないといけなので
        #region define instance value
        private BattleUIAction ba;
        #endregion

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public BattleStateArenaPlayerSpecialAttack(BattleUIAction battleAction,GameBattleUnit unit, GameSkillModel skill)
        {
            ba = battleAction;
            this.gameBattleUnit = unit;
            this.gameSkill = skill;
        }

        /// <summary>
        /// 更新処理
        /// </summary>
        public override void Begin()
        {
            Time.timeScale = GameBattle.GetBattleSpeed();
            Debug.Log("BattleStateArenaPlayerSpecialAttack");
            base.Begin();

            //次の状態への移動
            if(gameSkill==null)
            {
                // With no skill there is nothing to play, so the state returns to standby with its
                // animation off.
                this.SetNextState(new BattleStateArenaStandby(ba, false));
            }
            else
            {
                GameCore.instance.ActiveClick(false);
                corUpdate = ba.StartCoroutine(CorUpdate2());
            }
        }

        public override void End()
        {
            // Restores the default game speed when the state ends.
            Time.timeScale = GameBattle.GetDefaultGameSpeed();
            base.End();
            if (corUpdate != null)
            {
                ba.StopCoroutine(corUpdate);
            }
        }

        public IEnumerator CorSkillCutin()
        {
            //スキルのVoice再生
            if (gameSkill.IsSp1)
            {
                MasterUnitVoiceModels.Instance.PlayVoice(gameBattleUnit.masterUnitId,
                    MasterUnitVoice.VoiceID.Sp1Skill);
            }
            else
            {
                MasterUnitVoiceModels.Instance.PlayVoice(gameBattleUnit.masterUnitId,
                    MasterUnitVoice.VoiceID.Sp2Skill);
            }

            // isEnd gates the final wait. Quiz and normal cut-ins set it after a 0.15 s timer that
            // ignores time scale; the special cut-in sets it on its EndEvent.
            bool isEnd = false;
            BattleSpecialSkillAction act = null;
            var parent = ba.GetSpecialSkillPanel();
            this.isQuizSkill = this.gameSkill.IsQuizSkill();
            if (this.isQuizSkill)
            {
                act = BattleSpecialSkillAction.CreateQuizSkill(parent, gameSkill, gameBattleUnit);
                Observable.Timer(System.TimeSpan.FromSeconds(0.15f), Scheduler.MainThreadIgnoreTimeScale)
                    .Subscribe(_ => { isEnd = true; });
            }
            else if (this.gameSkill.masterSkill.cutInType == (int) MasterSkillModel.SkillCutinType.SPECIAL)
            {
                act = BattleSpecialSkillAction.Create(parent, gameSkill, gameBattleUnit);
                act.EndEvent.AsObservable().Subscribe(_ => { isEnd = true; });
            }
            else if (this.gameSkill.masterSkill.cutInType == (int) MasterSkillModel.SkillCutinType.NORMAL)
            {
                act = BattleSpecialSkillAction.Create2(parent, gameSkill, gameBattleUnit);
                Observable.Timer(System.TimeSpan.FromSeconds(0.15f), Scheduler.MainThreadIgnoreTimeScale)
                    .Subscribe(_ => { isEnd = true; });
            }

            // When the skill is not a quiz skill and cutInType matches neither listed type, act
            // stays null and the coroutine ends at once with no wait.
            if (act != null)
            {
                if (specialObj != null)
                {
                    // DestroyImmediate removes the previous cut-in within this frame, before the
                    // new one is recorded.
                    MonoBehaviour.DestroyImmediate(specialObj);
                }

                specialObj = act.gameObject;

                while (!isEnd)
                {
                    yield return null;
                }
            }
        }

        /// <summary>
        /// スキル発動処理
        /// </summary>
        public IEnumerator CorUpdate2()
        {
            //本当はパネル選択をして決定を押したらいいんだけど、今のBattleClickManagerがTapEventに対応してないから。。。
            gameBattleUnit.SetCommandSkill(this.gameSkill);
            yield return null;
            //これないと、パネル操作後のクリック可否判定になるから、パネル操作したら消えるスキル演出になってしまう
            if (gameBattleUnit.IsSetCommand())
            {
                yield return ba.StartCoroutine(CorSkillCutin());
                GameBattle.ResetBattleEvent();
                // The special skill always executes with JUDGE_NG, and its events are played right
                // away.
                GameBattle.ExecuteBattleUnitAction(gameBattleUnit, GameBattle.JUDGE_NG);
                var processor = new BattleEventProcess();
                processor.ExecuteBattleEventAction(GameBattle.battleEvents);
                Debug.Log($"exe{gameBattleUnit.DisplayName}");
            }

            // Reached whether or not the command was still set after the frame, so the return to
            // standby happens either way.
            corUpdate = ba.StartCoroutine(CorUpdate3());
        }

        /// <summary>
        /// 更新処理
        /// </summary>
        public IEnumerator CorUpdate3()
        {
            yield return null;
            // Unit buttons and clicks come back only for non-quiz skills, and only while living
            // enemies remain.
            if (this.isQuizSkill == false)
            {
                var enemies = BaseGameBattle.GetUnitByAliveEnemies();
                if (!CustomList.IsEmpty(enemies))
                {
                    GameCore.instance.ActiveClick(true);
                    ba.SetUnitButtons(true);
                }
            }

            yield return new WaitForSecondsRealtime(ba.BattleParam.attackWaitTime);
            yield return ba.BattleEndCorutine();
            GameBattle.BattleProcessDeadUnit();

            // The try is saved before the return to standby.
            GameBattle.SaveTry();
            this.SetNextState(new BattleStateArenaStandby(ba, false));
        }
    }
}
