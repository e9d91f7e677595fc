/*
 * Debug screen for previewing battle animations: it builds three enemy units and one player unit,
 * lets the user step or search through the animation master list by a 1-based index, and plays the
 * chosen effect with a fixed damage event on the selected enemy, all three enemies or the player.
 * StartInit switches the battle into debug-effect mode and Close switches it back, so the two
 * bracket each use of the screen. Button handlers change now or bgId and then call UpdateUI, and
 * the play coroutines read now to pick the animation.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// エフェクト表示
/// </summary>
public class DebugEffectEditAction : CommonUIAction
{
    /// <summary>
    /// 敵1
    /// </summary>
    private GameBattleUnit unit1 = null;

    /// <summary>
    /// 敵2
    /// </summary>
    private GameBattleUnit unit2 = null;

    /// <summary>
    /// 敵3
    /// </summary>
    private GameBattleUnit unit3 = null;

    /// <summary>
    /// プレイヤー
    /// </summary>
    private GameBattleUnit plUnit = null;

    /// <summary>
    /// View
    /// </summary>
    [SerializeField]
    private View view;

    [System.Serializable]
    private class View
    {
        public Battle.BattleUIAction battleUI = null;
        public GameObject enemyPanel = null;
        public GameObject animBtn = null;
    }

    /// <summary>
    /// View1
    /// </summary>
    [SerializeField]
    private View1 view1;

    [System.Serializable]
    private class View1
    {
        public GameObject[] btns;
        public UILabel labelAnimCount;
        public UIInput inputAnimId;
        public UIInput inputSkillId;
        public UIInput inputBgId;
    }

    /// <summary>
    /// 今表示しているID
    /// </summary>
    private int now = 1;


    /// <summary>
    /// ダメージの数
    /// </summary>
    public int damageNum = 999;

    /// <summary>
    /// 背景ID
    /// </summary>
    private int bgId = 1;

    /// <summary>
    /// 画面の初期化
    /// </summary>
    protected override void StartInit()
    {
        base.StartInit();

        // タイムスケールをもとに戻す
        Time.timeScale = GameBattle.GetBattleSpeed();

        // The debug flag stays on until Close clears it.
        GameBattle.isDebugEffect = true;

        // The unit manager is cleared before the units below are constructed, and Close clears it
        // again on exit.
        BaseGameBattle.UnitManager.Reset();

        MasterEnemyModel m1 = MasterEnemyModels.Instance.FindId(100000101);
        // The three enemies come from fixed master IDs; the second constructor argument is 1 for
        // unit2, 2 for unit1 and 3 for unit3, and Play matches the selected enemy against each
        // unit's partyMember.
        unit2 = new GameBattleUnit(m1, 1, 1, true);
        MasterEnemyModel m2 = MasterEnemyModels.Instance.FindId(500000229);
        unit1 = new GameBattleUnit(m2, 2, 1, true);
        MasterEnemyModel m3 = MasterEnemyModels.Instance.FindId(500000230);
        unit3 = new GameBattleUnit(m3, 3, 1, true);

        // The player unit comes from the first entry of the user's unit list, so at least one
        // owned unit is needed.
        var plModel = UserUnitModels.Instance.List().GetAt(0);
        plUnit = new GameBattleUnit(plModel, 1, 1);

        if (view.battleUI != null)
        {
            view.battleUI.GenerateUnitsForEnemies(0);
            view.battleUI.UpdateUnit((int)BattleConst.TargetType.ENEMY);
        }

        UpdateUI();
    }

    /// <summary>
    /// フェードイン終了時イベント
    /// </summary>
    protected override void StartTrasitionEnd()
    {
        base.StartTrasitionEnd();
    }

    public override void Close()
    {
        base.Close();

        if (GameCore.instance != null)
        {
            Time.timeScale = GameBattle.GetDefaultGameSpeed();
        }

        GameBattle.isDebugEffect = false;

        BaseGameBattle.UnitManager.Reset();
    }

    /// <summary>
    /// 最大数を取得
    /// </summary>
    private int maxCount
    {
        // The animation list is counted on each read, so after a reload the range for now follows
        // the new list.
        get { return anims.Count; }
    }

    /// <summary>
    /// アニメーションマスターを取得
    /// </summary>
    private List<MasterAnimationModel> anims
    {
        get { return MasterAnimationModels.Instance.List(); }
    }

    /// <summary>
    /// UIを初期化する
    /// </summary>
    public void UpdateUI()
    {
        UpdateCount();

        UpdateButtons();

        UpdateBG();

    }

    /// <summary>
    /// 背景を更新
    /// </summary>
    private void UpdateBG()
    {
        if (BgSprite != null)
        {
            BgSprite.spriteName = GameUIDefine.BgSpriteKey();
            // The atlas is rebuilt from bgId on each call; bgId starts at 1 and changes only
            // through the background button.
            BgSprite.atlas = GameCore.instance.CreateUIAtlas(GameUIDefine.BgAtlasKey(bgId));
        }
    }

    /// <summary>
    /// カウントを更新
    /// </summary>
    public void UpdateCount()
    {
        if (view1.labelAnimCount != null)
        {
            // Shows the 1-based position and the list size, e.g. 3/120.
            view1.labelAnimCount.text = now + "/" + maxCount;
        }
    }

    /// <summary>
    /// ボタンを更新
    /// </summary>
    public void UpdateButtons()
    {
        // Only buttons 0, 9 and 10 are null-checked; entries 1 to 3 and 5 to 8 must be set, and
        // index 4 is not bound here.
        if (view1.btns[0] != null)
        {
            GameView.UpdateButtonAction(view1.btns[0], () =>
            {
                // Button 0 starts the home controller's main flow as a coroutine on GameCore
                // rather than on this object.
                GameCore.instance.StartCoroutine(GameCore.instance.LoadC<HomeController>().MainFromNonTitle());
            });
        }

        GameView.UpdateButtonAction(view1.btns[1], ActionPrev);

        GameView.UpdateButtonAction(view1.btns[3], ActionNext);

        // 再生ボタン
        GameView.UpdateButtonAction(view1.btns[2], ActionPlay);

        GameView.UpdateButtonAction(view1.btns[5], ActionSearchForId);

        GameView.UpdateButtonAction(view1.btns[6], ActionSearchForSkillId);

        GameView.UpdateButtonAction(view1.btns[7], ActionLoad);

        GameView.UpdateButtonAction(view1.btns[8], () =>
        {
            if (view1.inputBgId == null)
            {
                return;
            }

            // チェック.
            int val = 0;
            // A failed parse leaves val at 0, which is then tried as a background ID like any
            // other value.
            int.TryParse(view1.inputBgId.value, out val);

            var BG = GameUIDefine.BgAtlasKey(val);
            // bgId changes only when an atlas can be created for the new key, so an unknown ID
            // keeps the current background.
            if (GameCore.instance.CreateUIAtlas(BG) == null)
            {
                return;
            }

            bgId = val;

            UpdateBG();        
        });

        if (view1.btns[9] != null)
        {
            GameView.UpdateButtonAction(view1.btns[9], () =>
            {
                if (view.animBtn != null)
                {
                    view.animBtn.SetActive(!view.animBtn.activeSelf);
                }
            });
        }

        if (view1.btns[10] != null)
        {
            GameView.UpdateButtonAction(view1.btns[10], () =>
            {
                // Button 10 plays the current animation on the player unit instead of the enemies.
                StartCoroutine(PlayerPlay());
                return;
            });
        }
    }

    /// <summary>
    /// エフェクトIDで検索
    /// </summary>
    public void ActionSearchForId()
    {
        if (view1.inputAnimId == null)
        {
            return;
        }

        var id = view1.inputAnimId.value;

        // Matching is by the ID's text form, so the input must equal the ID exactly; e.g. a match
        // on the fifth entry gives index 4 and now 5.
        var index = anims.FindIndex(x => x.id.ToString() == id);

        // When nothing matches, now and the display stay as they were.
        if (index >= 0)
        {
            now = index + 1;
            UpdateUI();
        }


    }

    /// <summary>
    /// スキルIDからエフェクトIDを検索
    /// </summary>
    public void ActionSearchForSkillId()
    {
        if (view1.inputSkillId == null)
        {
            return;
        }

        var id = view1.inputSkillId.value;

        // The skill is looked up by text ID in the same way, and the search stops without change
        // when no skill matches or the skill is not a battle skill.
        var m_skill = MasterSkillModels.Instance.Find(x => x.id.ToString() == id);

        if (m_skill == null)
        {
            return;
        }

        if (!m_skill.IsBattle)
        {
            return;
        }

        // The skill's battle effect animation ID is then located in the animation list and, if
        // found, becomes the 1-based now.
        var index = anims.FindIndex(x => x.id == m_skill.BattleEffect.animationId);

        if (index >= 0)
        {
            now = index + 1;
            UpdateUI();
        }
    }

    /// <summary>
    /// 再生するコルーチン
    /// </summary>
    public void ActionPlay()
    {
        StartCoroutine(Play());
    }

    /// <summary>
    /// 再生するコルーチン
    /// </summary>
    private IEnumerator Play()
    {
        // アクティブをオフに
        GameCore.instance.ActiveClick(false);

        // 演出を生成
        GameObject effect = EffectAction.Create(anims[now - 1].id);

        // now is 1-based, so anims[now - 1] is the animation shown in the counter.
        var effectAction = effect.GetComponent<EffectAction>();

        GameBattleUnit target = null;
        // A selected enemy above 0 is compared with each enemy's partyMember; if more than one
        // matches, the last check wins, and no match leaves target null so all three enemies are
        // used.
        if (Battle.BattleUIAction.Instance.selectTargetEnemy > 0)
        {
            if (unit1.partyMember == Battle.BattleUIAction.Instance.selectTargetEnemy) { target = unit1; }
            if (unit2.partyMember == Battle.BattleUIAction.Instance.selectTargetEnemy) { target = unit2; }
            if (unit3.partyMember == Battle.BattleUIAction.Instance.selectTargetEnemy) { target = unit3; }
        }

        if (target == null)
        {
            // 対象になるユニットを追加
            effectAction.AddUnit(unit1);
            effectAction.AddUnit(unit2);
            effectAction.AddUnit(unit3);
        }
        else
        {
            // 対象になるユニットを追加
            effectAction.AddUnit(target);
        }

        yield return null;

        //戦闘イベントを受け取る為にリセットします
        GameBattle.ResetBattleEvent();

        // Each target gets the same damageNum (999 unless set in the Inspector); null enemies are
        // skipped.
        if (target == null)
        {
            // ダメージイベントを発行
            if (unit1 != null)
            {
                GameBattle.ActionForDamage(unit1, null, this.damageNum, false, false, false, false, 1, false);
            }
            if (unit2 != null)
            {
                GameBattle.ActionForDamage(unit2, null, this.damageNum, false, false, false, false, 1, false);
            }
            if (unit3 != null)
            {
                GameBattle.ActionForDamage(unit3, null, this.damageNum, false, false, false, false, 1, false);
            }
        }
        else
        {
            // ダメージイベントを発行
            GameBattle.ActionForDamage(target, null, this.damageNum, false, false, false, false, 1, false);
        }

        // イベント実行
        BattleEventProcess process = new BattleEventProcess();
        // The collected events go through a debug run first, and the same process is then handed
        // to the effect by reference before playback.
        process.DebugExecuteBattleEventAction(GameBattle.battleEvents);
        effectAction.AddEventProcess(ref process);

        yield return null;

        // 再生開始
        yield return effectAction.Execute();

        // The effect has played to its end here, before the events are executed through
        // ExecuteBattleEventAction.
        yield return null;

        // イベント開始
        process.ExecuteBattleEventAction(GameBattle.battleEvents, null);
        // Polls once per frame until the event process reports it is done, then waits one more
        // frame before clicks are enabled again.
        while (!process.IsEnd)
        {
            yield return null;
        }

        yield return null;

        // アクティブをオンに
        GameCore.instance.ActiveClick(true);
    }

    /// <summary>
    /// プレイヤーユニットに対して
    /// </summary>
    private IEnumerator PlayerPlay()
    {
        // アクティブをオフに
        GameCore.instance.ActiveClick(false);

        // 演出を生成
        GameObject effect = EffectAction.Create(anims[now - 1].id);

        // Same sequence as Play, with the player unit as the only effect and damage target.
        var effectAction = effect.GetComponent<EffectAction>();

        // 対象になるユニットを追加
        effectAction.AddUnit(plUnit);

        yield return null;

        //戦闘イベントを受け取る為にリセットします
        GameBattle.ResetBattleEvent();

        GameBattle.ActionForDamage(plUnit, null, this.damageNum, false, false, false, false, 1, false);

        // イベント実行
        BattleEventProcess process = new BattleEventProcess();
        process.DebugExecuteBattleEventAction(GameBattle.battleEvents);
        effectAction.AddEventProcess(ref process);

        yield return null;

        // 再生開始
        yield return effectAction.Execute();

        yield return null;

        // イベント開始
        process.ExecuteBattleEventAction(GameBattle.battleEvents, null);
        while (!process.IsEnd)
        {
            yield return null;
        }

        yield return null;

        // アクティブをオンに
        GameCore.instance.ActiveClick(true);
    }

    /// <summary>
    /// 前へボタンが押されたときのアクションかな
    /// </summary>
    public void ActionPrev()
    {
        // Steps back and wraps from 1 to the last entry; with 120 animations, now 1 becomes 0 and
        // then 120.
        now--;

        if (now < 1)
        {
            now = maxCount;
        }

        UpdateUI();
    }

    /// <summary>
    /// 次へボタンが押されたときのアクションかな
    /// </summary>
    public void ActionNext()
    {
        // Steps forward and wraps from the last entry to 1; with 120 animations, now 120 becomes
        // 121 and then 1.
        now++;

        if (now > maxCount)
        {
            now = 1;
        }

        UpdateUI();
    }

    /// <summary>
    /// アニメーションの再読み込み
    /// </summary>
    public void ActionLoad()
    {
        GameCore.instance.StartCoroutine(GameCore.instance.LoadC<DebugController>().LoadMasterAnimation());

        UpdateUI();
    }

    /// <summary>
    /// エフェクトのタイムスケール
    /// 再生時には戦闘画面に戻るため、戦闘時は入っているかも
    /// </summary>
    public void ActionTimeScale()
    {
        // Flips the real-time flag for effect actions in the shared battle data; Close does not
        // reset it.
        SingletonMonoBehaviour<GameManager>.Instance.BattleData.isEffectActionRealTime =
            !SingletonMonoBehaviour<GameManager>.Instance.BattleData.isEffectActionRealTime;

        UpdateUI();
    }

    /// <summary>
    /// 演出全体のタイムスケール
    /// タイムスケール戻りの確認かな
    /// </summary>
    public void ActionEffectAnimationTimeScale()
    {
        // Flips the effect time-scale flag in the same shared battle data, which Close also leaves
        // as set.
        SingletonMonoBehaviour<GameManager>.Instance.BattleData.isEffectTimeScale =
            !SingletonMonoBehaviour<GameManager>.Instance.BattleData.isEffectTimeScale;

        UpdateUI();
    }
}
