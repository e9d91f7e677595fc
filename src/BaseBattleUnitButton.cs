/*
 * Base MonoBehaviour for one battle unit's on-screen button. It holds serialized references to the
 * widgets, events and tweens a unit slot uses, switches whether the button can be tapped, and
 * fills the icon and full-body sprites from a GameBattleUnit. The nested AttackData and DamageData
 * classes wrap optional UIPlayTween effects. Attack tweens run as coroutines that play and then
 * wait a set real-time delay, while damage tweens play at once and report whether anything played.
 * Subclasses reach the widgets and the stored unit through protected fields.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.Events;

public class BaseBattleUnitButton : MonoBehaviour
{
    /// <summary>
    /// 射出データ
    /// </summary>
    [System.Serializable]
    public class View
    {
        public UISprite element;
        public GameObject button;
        public UISprite unitIcon;
        public UISprite unitFull;
        public UISprite frame;
        public Battle.BattleBarSpriteAmount hpBarAmount;
        public Battle.BattleSpCount spCount;
        public UIWidget statusWidget;
        public GameObject questionEffect;
        public UIPlayTween startAnserSkillTween;
        public UILabel turn;
        public TweenScale turnScale;
        public UILabel turnExt;
    };

    /// <summary>
    /// 射出データ
    /// </summary>
    [SerializeField]
    protected View view;

    /// <summary>
    /// ボタン　下部分
    /// </summary>
    [SerializeField]
    protected UnityEvent buttonEvent;

    /// <summary>
    /// ボタン　長押し部分
    /// </summary>
    [SerializeField]
    protected UnityEvent buttonLongEvent;

    /// <summary>
    /// 登録属性
    /// </summary>
    protected int element = 0;
    /// <summary>
    /// 登録先
    /// </summary>
    protected bool isEenmy = false;

    /// <summary>
    /// Exposed read-only through BattleUnit, so only this class and its subclasses can assign it.
    /// </summary>
    protected GameBattleUnit battleUnit;
    public GameBattleUnit BattleUnit { get { return battleUnit; } }

    /// <summary>
    /// アタック開始演出
    /// </summary>
    [System.Serializable]
    public class AttackData
    {
        public UIPlayTween attackStartTween;
        public float startTime;
        public UIPlayTween attackEndTween;
        public float endTime;

        /// <summary>
        /// Plays the start tween forward, then waits startTime seconds of real time, so the wait
        /// ignores Time.timeScale. With no tween it only yields one frame and startTime is not
        /// used.
        /// </summary>
        public IEnumerator PlayAttackStartTween()
        {
            if (attackStartTween != null)
            {
                attackStartTween.Play(true);
                yield return new WaitForSecondsRealtime(startTime);
            }
            else
            {
                yield return null;
            }
        }

        /// <summary>
        /// Works like PlayAttackStartTween, but uses the end tween and endTime.
        /// </summary>
        public IEnumerator PlayAttackEndTween()
        {
            if (attackEndTween != null)
            {
                attackEndTween.Play(true);
                yield return new WaitForSecondsRealtime(endTime);
            }
            else
            {
                yield return null;
            }
        }
    };

    /// <summary>
    /// ダメージ開始演出
    /// </summary>
    [System.Serializable]
    public class DamageData
    {
        public UIPlayTween damageStartTween;

        /// <summary>
        /// Returns false and does nothing when no tween is assigned, so the caller knows no effect
        /// was shown.
        /// </summary>
        public bool PlayTween()
        {
            if (damageStartTween == null) return false;

            damageStartTween.Play(true);
            return true;
        }
    };

    /// <summary>
    /// These three instances share the DamageData shape for the damage, die and revival effects.
    /// Each is created here, so the holder exists even when the inspector leaves its tween empty.
    /// </summary>
    public DamageData damageData = new DamageData();
    public DamageData dieData = new DamageData();
    public DamageData revivalData = new DamageData();

    /// <summary>
    /// The setters replace the whole UnityEvent object, so listeners wired to the old object are no
    /// longer reached through this property.
    /// </summary>
    public UnityEvent ButtonEvent { get { return buttonEvent; } set { buttonEvent = value; } }
    public UnityEvent ButtonLongEvent { get { return buttonLongEvent; } set { buttonLongEvent = value; } }

    /// <summary>
    /// タップのON/OFF
    /// </summary>
    /// <param name="btn"></param>
    public void SetButton(bool btn)
    {
        // Tapping is switched through the BoxCollider on the button object, since NGUI only sends
        // touches to objects with an enabled collider. A missing button or collider leaves the
        // state unchanged.
        if (view.button != null)
        {
            var col = view.button.GetComponent<BoxCollider>();
            if (col != null)
            {
                col.enabled = btn;
            }
        }
    }

    /// <summary>
    /// ユニットのスプライト
    /// </summary>
    /// <param name="bu"></param>
    public void SetUnitSprite(GameBattleUnit bu)
    {
        // Each sprite is optional. When present it takes its atlas and sprite key from the unit,
        // and MakePixelPerfect resizes it to the sprite's native size. The icon uses uiAtlas and
        // the full image uses uiAtlasFull.
        if (view.unitIcon != null)
        {
            view.unitIcon.atlas = bu.uiAtlas;
            view.unitIcon.spriteName = bu.uiUnitSpriteKey;
            view.unitIcon.MakePixelPerfect();
        }

        if (view.unitFull != null)
        {
            view.unitFull.atlas = bu.uiAtlasFull;
            view.unitFull.spriteName = bu.uiUnitFullSpriteKey;
            view.unitFull.MakePixelPerfect();
        }
    }
}
