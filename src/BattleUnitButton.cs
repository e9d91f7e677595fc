/*
 * Drives one battle unit's on-screen button and ties it to a GameBattleUnit. Create or CreateCoop
 * instantiates a prefab and stores the unit, and Initilaze then sets the unit's back-reference,
 * element icons, HP bar, next-turn label and tap handling. Taps write the selected target into
 * BattleUIAction, which BattleUnitTarget reads. Each frame, the nested BattleUnitEffectStatusData
 * pages status-effect icons over the unit sprite. UpdateDeadUnit plays death or revival tweens and
 * starts item drops. SetPositionEnemy lays out enemy buttons, using a table or fixed offsets by
 * enemy count, or their widths.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using UniRx;
using Battle;

public class BattleUnitButton : BaseBattleUnitButton
{
    //--------------------------------------------------------------
    //戦闘データ
    //--------------------------------------------------------------
    [SerializeField]
    private BattleUnitEffectStatusData effectStatusData = new BattleUnitEffectStatusData();
    /// <summary>
    /// Tweens for the normal attack, chosen when the type argument is 0.
    /// </summary>
    public BaseBattleUnitButton.AttackData attackData = new BaseBattleUnitButton.AttackData();
    /// <summary>
    /// Tweens for every other type value, used by the answer-skill attack path.
    /// </summary>
    public BaseBattleUnitButton.AttackData attackAnserData = new BaseBattleUnitButton.AttackData();
    /// <summary>
    /// True while the death sequence has played and no revival has happened yet; it keeps the death
    /// tween, voice and drops from repeating.
    /// </summary>
    private bool isDeadAction;
    /// <summary>
    /// Holds the one-second HP refresh subscription started on death so it can be disposed on
    /// revival or before a new one starts.
    /// </summary>
    private IDisposable timerDisposable = null;

    /// <summary>
    /// 戦闘ユニットのバトンを作成する
    /// </summary>
    /// <param name="parent"></param>
    /// <returns></returns>
    public static new BattleUnitButton Create(GameObject parent, GameBattleUnit unit)
    {
        // This hides the base Create. It only stores the unit, so Initilaze must still run to set
        // unit.reference and fill the view.
        GameObject go = GameView.CreateObject("UI/Battle/BattleEnemyUnit", parent);

        var bub = go.AddComponentSafe<BattleUnitButton>();
        bub.battleUnit = unit;
        return bub;
    }

    public static BattleUnitButton CreateCoop(GameObject parent, GameBattleUnit unit)
    {
        // Same as Create, but uses the co-op enemy prefab.
        GameObject go = GameView.CreateObject("UI/Coop/CoopBattleEnemyUnit", parent);

        var bub = go.AddComponentSafe<BattleUnitButton>();
        bub.battleUnit = unit;
        return bub;
    }

    /// <summary>
    /// 攻撃のData情報と重なり処理・Tweenの事前処理を定義
    /// </summary>
    /// <param name="data"></param>
    /// <returns></returns>
    public IEnumerator CorPlayAttackStartTween(int type = 0)
    {
        // Returns the enumerator without running it; the caller decides when to start it.
        if (type == 0)
            return attackData.PlayAttackStartTween();
        else
            return attackAnserData.PlayAttackStartTween();
    }

    /// <summary>
    /// 攻撃のData情報と元の位置に強制戻し処理を定義
    /// </summary>
    /// <param name="data"></param>
    /// <returns></returns>
    public IEnumerator CorPlayAttackEndTween(int type = 0)
    {
        if (type == 0)
            return attackData.PlayAttackEndTween();
        else
            return attackAnserData.PlayAttackEndTween();
    }

    public void PlayStartAnserSkill()
    {
        if (view.startAnserSkillTween != null)
        {
            view.startAnserSkillTween.Play(true);
        }
    }

    /// <summary>
    /// Returns at once, before the tweens finish. The end tween is started only after the start
    /// tween coroutine completes.
    /// </summary>
    public float PlayAttackTween(int type)
    {
        Observable.FromCoroutine(() => CorPlayAttackStartTween(type), false)
        .Subscribe(_ => { }, () =>
        {
            // AddTo ties the subscription to this GameObject, so destroying the button stops it
            // before the end tween is launched.
            StartCoroutine(CorPlayAttackEndTween(type));
        }).AddTo(this.gameObject);
        // The returned delay is fixed per type (0.08 s for the normal attack, 0.5 s otherwise) and
        // does not depend on the tween lengths.
        if (type == 0)
            return 0.08f;
        return 0.5f;
    }


    /// <summary>
    /// ユニットにHPやテクスチャ等の情報を設定
    /// </summary>
    /// <param name="bu"></param>
    public void Initilaze(GameBattleUnit bu)
    {
        // Null input leaves the button unchanged.
        if (bu == null)
            return;

        battleUnit = bu;
        // The back-reference lets other code reach this button from the unit, for example the
        // width-based layout in SetPositionEnemy.
        battleUnit.reference = this;

        Initilaze(bu.element, bu.hp, bu.IsEnemy, 3);
        if (view.hpBarAmount != null)
            view.hpBarAmount.Init(bu.hp, bu.nowHp);

        if (view.spCount != null)
            view.spCount.Init(bu, bu.GetBattleSkill(1), 0);

        SetShowTurn(bu.IsShowTurn);

        //敵はどのターンで行動するかの表記を行う
        //敵の行動はダメージ量や状態異常などを踏まえて動的に変化するので、
        //敵のターンが進む前に行動を表示しておくようにする。
        SetNextAttackTurn();

        SetUnitSprite(bu);

        // Every call adds another subscription, each bound to this GameObject's lifetime.
        ButtonEvent.AsObservable()
            .Subscribe(x =>
            {
                // A tap selects this unit: players go into TargetPlayer and all other units into
                // selectTargetEnemy, both keyed by party slot.
                if (bu.IsPlayer)
                {
                    BattleUIAction.Instance.TargetPlayer = bu.partyMember;
                }
                else
                {
                    BattleUIAction.Instance.selectTargetEnemy = bu.partyMember;
                }
            }).AddTo(this.gameObject);

        // init = true suppresses the death voice, but the death tween and any pending drops still
        // run for a unit that is already dead.
        if (bu.IsDead)
        {
            UpdateDeadUnit(true, true);
        }
    }

    /// <summary>
    /// 初期化
    /// </summary>
    /// <param name="elementType"></param>
    public void Initilaze(int elementType, int hp = 1000, bool enemy = false, int turn = 3)
    {
        isEenmy = enemy;
        this.element = elementType;
        if (view.element != null)
        {
            // Both the element icon and the frame sprite names come from the element type, so the
            // button's look follows the unit's element.
            view.element.spriteName = GameUIDefine.IconElementSpriteKey(elementType);
        }

        if (view.frame != null)
        {
            view.frame.spriteName = GameUIDefine.UnitElementFrameSpriteKey(elementType);
        }

        if (view.button != null)
        {
            // Handlers read buttonEvent and buttonLongEvent when they fire, so listeners added
            // after this call are still invoked; a null event is skipped.
            GameView.UpdateButtonAction(view.button, () =>
            {
                if (buttonEvent != null)
                    buttonEvent.Invoke();
            }, 0);
            GameView.UpdateLongButtonAction(view.button, (object _) =>
            {
                if (buttonLongEvent != null)
                    buttonLongEvent.Invoke();
            }, 1, 1);
        }
    }

    /// <summary>
    /// ユニットの設定
    /// </summary>
    /// <param name="unit"></param>
    public void SettingUnit(GameBattleUnit unit)
    {
        // A null unit still clears battleUnit before the early return.
        battleUnit = unit;
        if (unit == null)
            return;
        // Sets the back-reference to the BattleUnitButton found on this GameObject.
        unit.reference = this.gameObject.GetComponent<BattleUnitButton>();
    }

    /// <summary>
    /// 現在のユニットの設定
    /// </summary>
    /// <param name="unit"></param>
    public void UpdateRightNowUnit(int hp, int mp)
    {
        SetHp(hp);
        SetSp(mp);
    }

    /// <summary>
    /// mpのみ
    /// </summary>
    /// <param name="mp"></param>
    public void UpdateRightNowUnitMp(int mp)
    {
        SetSp(mp);
    }

    public void InitHp(int maxHp , int nowHp)
    {
        if (view.hpBarAmount != null)
            view.hpBarAmount.Init(maxHp, nowHp);
    }

    /// <summary>
    /// ユニットのHPを設定
    /// </summary>
    /// <param name="hp"></param>
    public void SetHp(int hp)
    {
        // Sets the HP bar's target value rather than its current value; InitHp sets both maximum
        // and current directly.
        if (view.hpBarAmount != null)
            view.hpBarAmount.SetTargetCount(hp);
    }

    public void AddSetHp(int addHp)
    {
        if (this.view == null)
            return;

        // Adds a delta to the bar's target, so negative values lower it.
        if (view.hpBarAmount != null)
            view.hpBarAmount.AddTargetCount(addHp);
    }

    /// <summary>
    /// ユニットのSPを設定
    /// </summary>
    /// <param name="sp"></param>
    public void SetSp(int sp)
    {
    }

    /// <summary>
    /// ユニットの攻撃(背景?)
    /// </summary>
    /// <param name="element"></param>
    public void AttackUnit(int element)
    {
        if (view.questionEffect != null)
        {
            // The marker is shown or hidden on every call, following the check's result.
            view.questionEffect.SetActive(IsAttackUnit(element));
        }
    }

    public void AttackUnit(List<int> elements)
    {
        if (view.questionEffect != null)
        {
            view.questionEffect.SetActive(IsAttackUnit(elements));
        }
    }

    /// <summary>
    /// ユニットが攻撃を受けているかどうか
    /// </summary>
    /// <param name="element"></param>
    /// <returns></returns>
    public bool IsAttackUnit(int element)
    {
        bool isAttack = false;

        // True only for a living unit that can act and whose element equals the given one.
        // BattleUnit must be set here, because this overload has no null check.
        if (!BattleUnit.IsDead && BattleUnit.IsAction && element == this.element)
        {
            isAttack = true;
        }
        return isAttack;
    }

    public bool IsAttackUnit(List<int> elements)
    {
        bool isAttack = false;
        if (BattleUnit == null)
        {
            return isAttack;
        }
        // Unlike the single-element overload, this one returns false for a null unit and also
        // checks IsAlive, but does not check IsAction.
        if (BattleUnit.IsDead || !BattleUnit.IsAlive)
        {
            return isAttack;
        }
        // Stops at the first match; an empty list gives false.
        for (int i = 0, size = elements.Count; i < size; i++)
        {
            int e = elements[i];
            if (e == this.element)
            {
                isAttack = true;
                break;
            }
        }
        return isAttack;
    }

    /// <summary>
    /// 次にどのターンにユニットが行動するかの表示
    /// </summary>
    public void SetNextAttackTurn()
    {
        // Only enemies with a turn label are updated; otherwise the label keeps its text.
        if (battleUnit == null || view.turn == null || !battleUnit.IsEnemy)
            return;

        // The next line converts actTurn to a zero-based turn. An actTurn of 0 gives -1, which
        // returns early and leaves the label as it was.
        int turn = battleUnit.actTurn - 1;

        MasterEnemyRoutineModel model = MasterEnemyRoutineModels.Instance.GetExecuteRoutine(battleUnit);
        if (model == null || turn < 0)
            return;

        // Adds 1 back and then the unit's wait turns. For example, if the routine returns 0 and
        // waitTurn is 1, the label shows 2.
        turn = model.GetNextActionTurnNum(turn);
        turn += 1;
        turn += battleUnit.waitTurn;
        view.turn.text = turn.ToString();
        // The scale effect is enabled only when the unit acts on the very next turn (count 1).
        if (turn == 1)
        {
            view.turnScale.enabled = true;
        }
        else
        {
            view.turnScale.enabled = false;
        }
    }

    /// <summary>
    /// バトンの行動ターンを初期化
    /// </summary>
    public void AttackCommandStartProcess()
    {
        if (view.turn != null)
        {
            view.turn.text = "0";
        }
    }

    private void OnDisable()
    {
        if (battleUnit != null && BattleUIAction.Instance != null)
        {
            // A hidden or destroyed enemy that is still selected would leave a stale target, so
            // the selection is reset to -1.
            if (battleUnit.IsEnemy && battleUnit.partyMember == BattleUIAction.Instance.selectTargetEnemy)
            {
                BattleUIAction.Instance.selectTargetEnemy = -1;
            }
        }
    }

    /// <summary>
    /// ユニットのスキルを更新
    /// </summary>
    public void UpdateSkills()
    {
    }

    /// <summary>
    /// ユニット全体の幅の取得
    /// </summary>
    /// <returns></returns>
    public int GetUnitWidth()
    {
        // Needs view.unitIcon; this width feeds the layout used for five or more enemies in
        // SetPositionEnemy.
        return view.unitIcon.width;
    }

    //取り敢えずUpdateにて状態異常処理を行っています
    private void Update()
    {
        if (view != null)
        {
            // Status icons are placed against the icon sprite when present, otherwise against the
            // full-body sprite.
            var sprite = view.unitIcon;
            if (sprite == null)
            {
                sprite = view.unitFull;
            }

            effectStatusData.Update(battleUnit, sprite);
        }
    }

    [Serializable]
    public class BattleUnitEffectStatusData
    {
        private GameBattleUnit unit;
        [SerializeField]
        private UISprite unitSprite;
        [SerializeField]
        private BattleUnitEffectStatus _EffectStatus1;
        [SerializeField]
        private BattleUnitEffectStatus _EffectStatus2;
        [SerializeField]
        private BattleUnitEffectStatus _EffectStatus3;
        /// <summary>
        /// Start index of the next page to show.
        /// </summary>
        protected int effectIndex = 0;
        /// <summary>
        /// EffectList count seen at the last refresh, compared to detect added or removed effects.
        /// </summary>
        protected int effectIndexMax = 0;

        /// <summary>
        /// Page-advance period.
        /// </summary>
        private GameTimer effectStatusTimer = new GameTimer(true, 1.5f);
        /// <summary>
        /// How often the effect count is checked for changes.
        /// </summary>
        private GameTimer changeEffectStatusTimer = new GameTimer(true, 0.1f);

        public void Update(GameBattleUnit unit, UISprite sprite)
        {
            if (unit == null || sprite == null)
                return;

            // All three displays must be assigned, because each page switch toggles all of them.
            if (_EffectStatus1 == null || _EffectStatus2 == null || _EffectStatus3 == null)
                return;

            this.unit = unit;
            this.unitSprite = sprite;

            if (changeEffectStatusTimer.Update())
            {
                // On a change, the icons refresh at once and the page timer restarts, so the new
                // first page stays up for a full period.
                if (CheckChangeEffectStatus())
                {
                    UpdateEffectStatus();
                    effectStatusTimer.ResetTime();
                }
            }

            if (effectStatusTimer.Update())
            {
                UpdateEffectStatus();
            }
        }

        private void UpdateEffectStatus3(GameBattleUnit unit, UISprite unitSprite, GameBattleUnitEffect unitEffect, int index)
        {
            _EffectStatus1.gameObject.SetActive(false);
            _EffectStatus2.gameObject.SetActive(false);
            _EffectStatus3.gameObject.SetActive(true);

            var effect1 = CustomList.GetAt(unitEffect.EffectList, index);
            var effect2 = CustomList.GetAt(unitEffect.EffectList, index + 1);
            var effect3 = CustomList.GetAt(unitEffect.EffectList, index + 2);

            // Effects whose model is not an icon are passed on as a null model for their slot.
            var model1 = effect1.MasterEffectStatus;
            if (model1 != null && !model1.IsIcon)
                model1 = null;

            var model2 = effect2.MasterEffectStatus;
            if (model2 != null && !model2.IsIcon)
                model2 = null;

            var model3 = effect3.MasterEffectStatus;
            if (model3 != null && !model3.IsIcon)
                model3 = null;

            if (_EffectStatus3 != null)
            {
                // Only the third display is active here; it is placed against the unit sprite
                // before its three slots are filled.
                _EffectStatus3.InitPosition(unit, unitSprite);
                _EffectStatus3.SetIcon(model1, 0, effect1);
                _EffectStatus3.SetIcon(model2, 1, effect2);
                _EffectStatus3.SetIcon(model3, 2, effect3);
            }
        }

        private void UpdateEffectStatus2(GameBattleUnit unit, UISprite unitSprite, GameBattleUnitEffect unitEffect, int index)
        {
            _EffectStatus1.gameObject.SetActive(false);
            _EffectStatus2.gameObject.SetActive(true);
            _EffectStatus3.gameObject.SetActive(false);

            var effect1 = CustomList.GetAt(unitEffect.EffectList, index);
            var effect2 = CustomList.GetAt(unitEffect.EffectList, index + 1);

            var model1 = effect1.MasterEffectStatus;
            if (model1 != null && !model1.IsIcon)
                model1 = null;

            var model2 = effect2.MasterEffectStatus;
            if (model2 != null && !model2.IsIcon)
                model2 = null;

            if (_EffectStatus2 != null)
            {
                _EffectStatus2.InitPosition(unit, unitSprite);
                _EffectStatus2.SetIcon(model1, 0, effect1);
                _EffectStatus2.SetIcon(model2, 1, effect2);
            }
        }

        private void UpdateEffectStatus1(GameBattleUnit unit, UISprite unitSprite, GameBattleUnitEffect unitEffect, int index)
        {
            _EffectStatus1.gameObject.SetActive(true);
            _EffectStatus2.gameObject.SetActive(false);
            _EffectStatus3.gameObject.SetActive(false);

            var effect = CustomList.GetAt(unitEffect.EffectList, index);

            var model = effect.MasterEffectStatus;
            if (model != null && !model.IsIcon)
                model = null;

            if (_EffectStatus1 != null)
            {
                _EffectStatus1.InitPosition(unit, unitSprite);
                _EffectStatus1.SetIcon(model, 0, effect);
            }
        }

        private bool CheckChangeEffectStatus()
        {
            // Compares EffectList.Count, not the count of shown effects, so any change to the full
            // list counts as a change.
            if (effectIndexMax != unit.UnitEffect.EffectList.Count)
            {
                return true;
            }
            return false;
        }

        private void UpdateEffectStatus()
        {
            List<GameBattleEffectModel> effectModels = unit.UnitEffect.GetShowEffect();
            // A dead unit or a unit with no shown effects hides all three displays.
            if (CustomList.IsEmpty(effectModels) || unit.IsDead)
            {
                SetActiveEffectAll(false);
                return;
            }

            if (CheckChangeEffectStatus())
            {
                effectIndex = 0;
            }

            effectIndexMax = unit.UnitEffect.EffectList.Count;

            // The page size comes from GetShowEffect, while the icons are read from
            // UnitEffect.EffectList at the same indices.
            int size = effectModels.Count;

            if (size == 0)
            {
                SetActiveEffectAll(false);
                return;
            }

            int index = effectIndex;

            // Past the end, paging wraps back to the first effect.
            if (size <= index)
            {
                index = 0;
            }

            int plus = 0;
            // plus is the number of extra icons after the first: 2 when three remain, 1 when two
            // remain, otherwise 0. With 5 effects, pages run 0–2, then 3–4, then wrap to 0.
            if (index + 2 < size)
            {
                plus = 2;
            }
            else if (index + 1 < size)
            {
                plus = 1;
            }

            if (plus == 0)
            {
                UpdateEffectStatus1(unit, unitSprite, unit.UnitEffect, index);
            }
            else if (plus == 1)
            {
                UpdateEffectStatus2(unit, unitSprite, unit.UnitEffect, index);
            }
            else if (plus == 2)
            {
                UpdateEffectStatus3(unit, unitSprite, unit.UnitEffect, index);
            }
            index += plus;

            // The next page starts just after the last icon shown.
            index++;
            effectIndex = index;
        }

        public void SetActiveEffectAll(bool active)
        {
            // Touches all three displays unconditionally, so none of them may be null.
            _EffectStatus1.gameObject.SetActive(active);
            _EffectStatus2.gameObject.SetActive(active);
            _EffectStatus3.gameObject.SetActive(active);
        }
    }

    public bool IsPlayer()
    {
        // With no unit bound, the button does not count as a player.
        if (battleUnit != null)
            return battleUnit.IsPlayer;
        return false;
    }

    /// <summary>
    /// 死亡アクション
    /// </summary>
    /// <param name="isDead"></param>
    public void UpdateDeadUnit(bool isDead, bool init = false)
    {
        if (isDead)
        {
            // Players replay the die tween on every call with isDead true; the block below runs
            // only once per death.
            if (IsPlayer())
            {
                dieData.PlayTween();
            }

            if (!isDeadAction)
            {
                isDeadAction = true;
                dieData.PlayTween();

                if (timerDisposable != null)
                {
                    timerDisposable.Dispose();
                }

                // While dead, the HP bar is refreshed from nowHp every second until revival
                // disposes this subscription; it is also tied to the GameObject.
                timerDisposable = Observable.Interval(TimeSpan.FromSeconds(1))
                    .Subscribe(_ =>
                    {
                        SetHp(battleUnit.nowHp);
                    }).AddTo(this.gameObject);

                if (!init)
                {
                    // Plays voice 13 for this unit's master id, except during initialisation.
                    MasterUnitVoiceModels.Instance.PlayVoice(battleUnit.masterUnitId, 13);
                }

                // isGetDrop makes drops play once per unit. It is set even when no gets UI exists,
                // so they are not retried.
                if (battleUnit.IsEnemy && !battleUnit.isGetDrop)
                {
                    bool isItemDrop = (battleUnit.dropItem > 0);
                    bool isUinitDrop = (battleUnit.dropUnit > 0);
                    bool isGoldDrop = (battleUnit.dropGold > 0);

                    if (BattleUIAction.Instance != null)
                    {
                        BattleUIGetsAction getsAction = BattleUIAction.Instance.GetGetsAction();
                        if (getsAction != null)
                        {
                            // Only the first drop coroutine started (item, then gold, then unit)
                            // receives the UpdateGetUI callback; later ones get null.
                            Action<GameBattleUnit> action = getsAction.UpdateGetUI;
                            if (isItemDrop)
                            {
                                // The coroutines run on GameCore.instance, so they keep running
                                // after this button is disabled or destroyed.
                                GameCore.instance.StartCoroutine(BattleDropAction.DropForItem(this.gameObject, isUinitDrop, isGoldDrop, getsAction.ItemObj, action, getsAction.DropParent, battleUnit));
                                action = null;
                            }

                            if (isGoldDrop)
                            {
                                GameCore.instance.StartCoroutine(BattleDropAction.DropForGold(this.gameObject, isItemDrop, isUinitDrop, getsAction.GoldObj, action, getsAction.DropParent, battleUnit));
                                action = null;
                            }

                            if (isUinitDrop)
                            {
                                GameCore.instance.StartCoroutine(BattleDropAction.DropForUnit(this.gameObject, isItemDrop, isUinitDrop, getsAction.UnitObj, action, getsAction.DropParent, battleUnit));
                                action = null;
                            }
                        }
                    }
                    battleUnit.isGetDrop = true;
                }
            }
        }
        else
        {
            // On revival, the dead turn count is reset to 0 and the dead index to -1.
            battleUnit.deadTurn = 0;
            battleUnit.deadNum = -1;

            // The revival tween plays only when a death sequence had played.
            if (isDeadAction)
            {
                isDeadAction = false;
                revivalData.PlayTween();
            }

            if (timerDisposable != null)
            {
                timerDisposable.Dispose();
            }
        }
    }

    /// <summary>
    /// 被ダメージ時の点滅表示
    /// </summary>
    /// <param name="value"></param>
    public void UpdateDamageBlink(bool value)
    {
        if (view.unitFull != null)
        {
            // true hides both sprites and false shows them; alternating calls make the blink.
            view.unitFull.alpha = value ? 0f : 1f;
        }

        if (view.unitIcon != null)
        {
            view.unitIcon.alpha = value ? 0f : 1f;
        }
    }

    public void UpdatePosX(float position)
    {
        if (view.unitFull != null)
        {
            view.unitFull.gameObject.SetPositionX(position);
        }

        if (view.unitIcon != null)
        {
            view.unitIcon.gameObject.SetPositionX(position);
        }
    }

    public void UpdateScale(float scale)
    {
        if (view.unitFull != null)
        {
            view.unitFull.gameObject.SetScale(scale);
        }

        if (view.unitIcon != null)
        {
            view.unitIcon.gameObject.SetScale(scale);
        }
    }

    public void UpdateColor(Color color)
    {
        if (view.unitFull != null)
        {
            view.unitFull.color = color;
        }

        if (view.unitIcon != null)
        {
            view.unitIcon.color = color;
        }
    }

    /// <summary>
    /// ポジションの設定
    /// </summary>
    public void SetPositionEnemy(List<BattleUIAction.EnemySetDatas> enemySetDatas = null)
    {
        // party slot is used as a 1-based position: slot 1 reads layout entry 0 and the fixed
        // offsets.
        int position = battleUnit.partyMember;
        List<GameBattleUnit> enemys = BaseGameBattle.GetUnitByEnemies();

        BattleUIAction.EnemySetDatas setdata = null;
        try
        {
            // The layout is chosen by enemy count. A count with no entry throws, gets logged, and
            // falls through to the default layout.
            if (enemySetDatas != null)
                setdata = enemySetDatas[enemys.Count - 1];
        }
        catch
        {
            Debug.Log("配列外参照");
        }

        if (setdata != null)
        {
            // Position, scale, depth and status placement all come from the entry for this slot.
            gameObject.SetPosition(ref setdata.datas[position - 1].pos);
            if (view.unitFull != null)
            {
                view.unitFull.gameObject.SetScale(ref setdata.datas[position - 1].scale);
                view.unitFull.depth = setdata.datas[position - 1].depth;
            }

            var top = setdata.datas[position - 1].isStatusTop;
            SetStatusPos(top);
        }
        else
        {
            // Default layout with fixed X offsets for 1–4 enemies, for example -200, 0 and 200 for
            // three.
            if (enemys.Count == 1)
            {
                gameObject.SetPositionX(0);
            }
            else if (enemys.Count == 2)
            {
                if (position == 1)
                {
                    gameObject.SetPositionX(-120);
                }
                if (position == 2)
                {
                    gameObject.SetPositionX(120);
                }
            }
            else if (enemys.Count == 3)
            {
                if (position == 1)
                {
                    gameObject.SetPositionX(-200);
                }
                if (position == 2)
                {
                    gameObject.SetPositionX(0);
                }
                if (position == 3)
                {
                    gameObject.SetPositionX(200);
                }
            }
            else if (enemys.Count == 4)
            {
                if (position == 1)
                {
                    gameObject.SetPositionX(-240);
                }
                if (position == 2)
                {
                    gameObject.SetPositionX(-80);
                }
                if (position == 3)
                {
                    gameObject.SetPositionX(80);
                }
                if (position == 4)
                {
                    gameObject.SetPositionX(240);
                }
            }
            else
            {
                int sum = 0;
                int sum2 = 0;

                // For five or more enemies, each unit is centred in its slot of a row made of all
                // widths. With five 100-wide units, slot 3 gives -250 + 300 - 50 = 0. Each enemy
                // must have its reference set.
                for (int i = 0; i < position; i++)
                {
                    GameBattleUnit temp = enemys[i];
                    sum += temp.reference.GetUnitWidth();
                }

                foreach (GameBattleUnit temp in enemys)
                {
                    sum2 += temp.reference.GetUnitWidth();
                }

                gameObject.SetPositionX(-(sum2 / 2) + sum - battleUnit.reference.GetUnitWidth() / 2);
            }

            //場所によってユニット座標Y軸付近上下に調整
            float a = 10f;
            // With three or more enemies, even slots move up 10 and odd slots down 10. The shift
            // is relative to the current Y, so every call moves them again.
            if (enemys.Count >= 3)
            {
                if (position % 2 == 0)
                {
                    gameObject.SetPositionY(gameObject.LocalPosition().y + a);
                }
                else
                {
                    gameObject.SetPositionY(gameObject.LocalPosition().y - a);
                }
            }
        }
    }

    /// <summary>
    /// 味方ユニットの行動前MP回復処理
    /// </summary>
    public virtual void CommandAfterMpRecovery()
    {
        int mpRecoveryTrunNum = MasterDefineModel.GetMpRecoveryTrunNum();
        // The recovery amount from master data is passed negated to ExecuteDamageMp, i.e. as
        // negative damage; for 2 it calls ExecuteDamageMp(-2).
        battleUnit.ExecuteDamageMp(-mpRecoveryTrunNum);
    }

    /// <summary>
    /// 削除
    /// </summary>
    public void Delete()
    {
        // Destroying the GameObject also runs OnDisable, which clears the enemy selection if this
        // unit was selected.
        Destroy(this.gameObject);
    }

    /// <summary>
    /// 状態異常位置の制御
    /// </summary>
    public void SetStatusPos(bool top)
    {
        // Only true changes anything: it anchors the status widget's top and bottom to the top
        // edge of the full-body sprite. false keeps the current anchors.
        if (top && view.statusWidget != null)
        {
            view.statusWidget.bottomAnchor.target = view.unitFull.transform;
            view.statusWidget.bottomAnchor.relative = 1;
            view.statusWidget.topAnchor.target = view.unitFull.transform;
            view.statusWidget.topAnchor.relative = 1;
            view.statusWidget.UpdateAnchors();
        }
    }

    /// <summary>
    /// ターンの表示制御
    /// </summary>
    public void SetShowTurn(bool show)
    {
        if (view.turn != null)
        {
            view.turn.gameObject.SetActive(show);
        }

        if (view.turnExt != null)
        {
            view.turnExt.gameObject.SetActive(show);
        }
    }
}
