/*
 * Plays the start-of-phase presentation. Execute starts either the boss warning or the normal
 * phase panel on GameCore's coroutine runner, together with a fade of the enemy panel. isFirstEnd
 * is set when the panel animation finishes; EnemyFade waits for it, then fades the panel and sets
 * isEnd. Warning also sets isEnd itself. Callers poll IsEnd to learn when the phase start is done.
 */
using System.Collections;
using UnityEngine;
using Battle;

namespace Battle
{
  public class BattleStartPhaseProcess
  {

    protected bool isEnd;
    protected bool isFirstEnd;
    protected bool isFirstFlg;

    public BattleStartPhaseProcess()
    {
    }

    public bool IsEnd
    {
      get
      {
        return this.isEnd;
      }
    }

    /// <summary>
    /// first only affects the normal panel, where true skips the score display; the boss warning
    /// always shows it.
    /// </summary>
    public void Execute(GameObject enemyPanel, bool first)
    {
      this.isFirstFlg = first;
      if (!this.isEnd)
      {
        if (BaseGameBattle.isBossPhase)
        {
          GameCore.instance.StartCoroutine(Warning());
        }
        else
        {
          GameCore.instance.StartCoroutine(Normal());
        }
        GameCore.instance.StartCoroutine(EnemyFade(enemyPanel));
      }
      else
      {
        this.isEnd = true;
      }
    }

    IEnumerator Warning()
    {
      // Battle speed applies during the pre-wait and the animation, and game speed is restored
      // once the animation ends.
      Time.timeScale = GameBattle.GetDefaultBattleSpeed();

      yield return new WaitForSeconds(SingletonMonoBehaviour<GameManager>.Instance.BattleData.battleStartPhasePrevWait);

      SoundManager.Instance.StopBGM();
      var act = BattleWarningAction.CreateAndPlay(GameCore.instance.Main);
      this.SetChallenge(act.ScorePos());

      while (!act.IsAnimEnd)
      {
        yield return null;
      }

      // The boss warning stops the BGM before its animation, and PlayBgm resumes music afterwards.
      BaseGameBattle.PlayBgm();

      Time.timeScale = GameBattle.GetDefaultGameSpeed();
      this.isFirstEnd = true;
      this.isEnd = true;
    }

    IEnumerator Normal()
    {
      Time.timeScale = GameBattle.GetDefaultBattleSpeed();

      yield return new WaitForSeconds(SingletonMonoBehaviour<GameManager>.Instance.BattleData.battleStartPhasePrevWait);

      var act = BattlePhasePanelAction.CreateAndPlay(GameCore.instance.Main);
      if (!this.isFirstFlg)
      {
        this.SetChallenge(act.ScorePos());
      }

      while (!act.IsAnimEnd)
      {
        yield return null;
      }

      BaseGameBattle.PlayBgm();

      Time.timeScale = GameBattle.GetDefaultGameSpeed();
      this.isFirstEnd = true;
    }

    protected IEnumerator EnemyFade(GameObject enemyPanel)
    {

      while (!this.isFirstEnd)
      {
        yield return null;
      }

      // A missing panel ends the process as soon as the intro animation finishes.
      if (enemyPanel == null)
      {
        this.isEnd = true;
        yield break;
      }

      TweenAlpha twAlpha = null;
      if (enemyPanel != null) {
        // Fades alpha from 1 to 0 over 0.16 seconds. One frame is yielded first, then the wait
        // lasts until the tween component is no longer active and enabled.
        twAlpha = TweenAlpha.Begin(enemyPanel, 0.16f, 1f, 0f);
        twAlpha.from = 0f;
      }

      yield return null;

      while (twAlpha.isActiveAndEnabled)
      {
        yield return null;
      }

      this.isEnd = true;
    }

    /// <summary>
    /// Creates the phase score display under the given parent from the challenge results. Those
    /// results are then cleared, so the next phase starts with none, and the current score is
    /// updated.
    /// </summary>
    private void SetChallenge(GameObject parent)
    {
      BattlePhaseScoreAction.CheckAndCreate(parent, GameBattle.ChallengeManager.CreateScoreResultDic);
      GameBattle.ChallengeManager.ScoreResultDic.Clear();

      GameBattle.SetNowScore();
    }
  }
}
