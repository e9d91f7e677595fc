/*
 * Drives the arena battle's in-game UI. InitStart fills the player and enemy cut-in sprites and
 * their shadows from the first unit on each side, shows the turn base only when turn end is
 * enabled, and keeps the turn label refreshed every half second. The coroutine PlayStartAnim waits
 * for the start action to finish. Its int overload plays one entry of the inspector-filled
 * animation list by index, with AnimId and ArenaAnimType values serving as indices. PlayAnswerAnim
 * maps an answer rating to the matching enemy rating animation, and Awake keeps a single static
 * Instance.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UniRx;

namespace Battle
{
    /// <summary>
    /// アリーナのゲーム内のUI
    /// </summary>
    public class BattleUIArenaAction : MonoBehaviour
    {
        /// <summary>
        /// 外部射出クラス
        /// </summary>
        [System.Serializable]
        public class View
        {
            public ArenaBattleStartAction startAction;
            public UISprite playerCutinUnit;
            public UISprite playerCutinUnitShadow;
            public UISprite enemyCutinUnit;
            public UISprite enemyCutinUnitShadow;
            public UILabel turnNum;
            public UILabel turnNum2;
            public GameObject baseTurn;
        };

        [UnityEngine.SerializeField]
        View view;
        [UnityEngine.SerializeField]
        ViewAnimation viewAnim = new ViewAnimation();

        /// <summary>
        /// These values are indices into viewAnim.datas, so the list order set in the inspector
        /// must match them.
        /// </summary>
        public class AnimId
        {
            public const int ENEMY_CUTIN = 0;
            public const int ENEMY_WIN = 1;
            public const int PLAYER_CUTIN = 2;
            public const int PLAYER_WIN = 3;
            public const int CUTIN_MISS = 4;
            public const int ENEMY_RIGHT_END = 5;
            public const int ENEMY_ANSWER_MISS = 6;
            public const int ENEMY_ANSWER_EXCELLLENT = 7;
            public const int ENEMY_ANSWER_NICE = 8;
            public const int ENEMY_ANSWER_GOOD = 9;
            public const int ENEMY_ANSWER_OK = 10;
            public const int TURN_CUTIN = 11;
        };

        /// <summary>
        /// The arena's answer-check animations, numbered on from AnimId (indices into the same
        /// animation list).
        /// </summary>
        public enum ArenaAnimType
        {
            A_PLAYER_PLATE = 12,
            A_FRIEND_PLATE = 13,
            A_DRAW = 14,
            A_HP_UPDATE = 15,
            A_PRIORITY_PLAYER = 16,
            A_PRIORITY_ENEMY = 17,
            A_ENABLE_TURN_END = 18,
        }

        [System.Serializable]
        public class ViewAnimation
        {
            /// <summary>
            /// Filled in the inspector. PlayStartAnim(int) indexes it directly and relies on its
            /// catch block when an index is out of range.
            /// </summary>
            [SerializeField]
            public List<BattleUIAction.BattleAnimationData> datas = new List<BattleUIAction.BattleAnimationData>();
        };

        public static BattleUIArenaAction Instance = null;
        /// <summary>
        /// A newer instance wins: the old Instance's whole game object is destroyed immediately
        /// before this one takes its place.
        /// </summary>
        private void Awake()
        {
            if (Instance != null) GameObject.DestroyImmediate(Instance.gameObject);
            Instance = this;
        }


        /// <summary>
        /// バトル開始時のUI表示
        /// </summary>
        public void InitStart()
        {
            if (view.startAction != null)
            {
                view.startAction.UpdateUI();
            }
            // Both unit lists are read at index 0 with no length check. InitStart therefore needs
            // at least one player-side unit and one enemy loaded beforehand.
            var players = BaseGameBattle.UnitManager.GetUnitByPlayersAndHelper();
            var gameBattleUnit = players[0];
            if (view.playerCutinUnit != null)
            {
                view.playerCutinUnit.atlas = gameBattleUnit.uiAtlasFull;
                view.playerCutinUnit.spriteName = gameBattleUnit.uiUnitFullSpriteKey;
                view.playerCutinUnit.MakePixelPerfect();
            }
            if (view.playerCutinUnitShadow != null)
            {
                view.playerCutinUnitShadow.atlas = gameBattleUnit.uiAtlasFull;
                view.playerCutinUnitShadow.spriteName = gameBattleUnit.uiUnitFullSpriteKey;
                view.playerCutinUnitShadow.MakePixelPerfect();
            }
            var enemies = BaseGameBattle.UnitManager.GetUnitByEnemies();
            var enemyBattleUnit = enemies[0];
            if (view.enemyCutinUnit != null)
            {
                view.enemyCutinUnit.atlas = enemyBattleUnit.uiAtlasFull;
                view.enemyCutinUnit.spriteName = enemyBattleUnit.uiUnitFullSpriteKey;
                view.enemyCutinUnit.MakePixelPerfect();
            }
            if (view.enemyCutinUnitShadow != null)
            {
                view.enemyCutinUnitShadow.atlas = enemyBattleUnit.uiAtlasFull;
                view.enemyCutinUnitShadow.spriteName = enemyBattleUnit.uiUnitFullSpriteKey;
                view.enemyCutinUnitShadow.MakePixelPerfect();
            }
            // The turn base follows BaseGameBattle.IsEnableTurnEnd() as it stands when InitStart
            // runs and is not checked again later.
            if (view.baseTurn != null)
            {
                view.baseTurn.SetActive((BaseGameBattle.IsEnableTurnEnd()));
            }
            // Both labels must be assigned for this block to run, but only turnNum2 is written.
            if (view.turnNum != null && view.turnNum2 != null)
            {
                // The label is written once now so it is right before the first tick, then re-read
                // every 0.5 s. AddTo ends the subscription when this game object is destroyed.
                view.turnNum2.text = Localization.Get("Turn_Text") + " " + GameBattle.ArenaManager.DisplayTurn;
                //UIディレイ
                Observable.Interval(System.TimeSpan.FromSeconds(0.5f))
                    .Subscribe(_ =>
                    {
                        view.turnNum2.text = Localization.Get("Turn_Text") + " " + GameBattle.ArenaManager.DisplayTurn;
                    }).AddTo(gameObject);
            }
        }

        /// <summary>
        /// スタートアニメ
        /// </summary>
        /// <returns></returns>
        public IEnumerator PlayStartAnim()
        {
            // With no start action assigned the coroutine ends at once. Otherwise it plays the
            // action and yields one frame at a time until IsAnimEnd reports true.
            if (view.startAction != null)
            {
                view.startAction.Play();
                while (!view.startAction.IsAnimEnd())
                {
                    yield return null;
                }
            }
        }

        /// <summary>
        /// 特定のアニメ
        /// </summary>
        /// <returns></returns>
        public BattleUIAction.BattleAnimationData PlayStartAnim(int num)
        {
            // Plays every UIPlayTween on the entry's anim object forward, then starts the entry's
            // PlayTimer coroutine on this behaviour and stores its handle in corPlaying on the
            // returned entry. Any exception, such as an index outside the list, is swallowed, and
            // a fresh BattleAnimationData is returned instead. Callers therefore always get a
            // non-null object.
            try
            {
                var data = this.viewAnim.datas[num];
                var obj = data.anim;
                if (obj != null)
                {
                    UIPlayTween[] tw = obj.GetComponents<UIPlayTween>();
                    foreach (UIPlayTween twd in tw)
                    {
                        twd.Play(true);
                    }
                }
                // This runs even when anim is null, so the timer still starts for an entry that
                // has no object.
                data.corPlaying = StartCoroutine(data.PlayTimer());
                return data;
            }
            catch
            {
                return new BattleUIAction.BattleAnimationData();
            }
        }

        /// <summary>
        /// Ratings 1 to 4 pick Excellent, Nice, Good and OK. Every other value, including 0 or
        /// negative numbers, falls through to the miss animation. For example, ansType 3 plays list
        /// index 9, ENEMY_ANSWER_GOOD.
        /// </summary>
        public BattleUIAction.BattleAnimationData PlayAnswerAnim(int ansType)
        {
            BattleUIAction.BattleAnimationData data = null;
            switch (ansType)
            {
                case 1://Excellent
                    data = this.PlayStartAnim(AnimId.ENEMY_ANSWER_EXCELLLENT);
                    break;
                case 2://Nice
                    data = this.PlayStartAnim(AnimId.ENEMY_ANSWER_NICE);
                    break;
                case 3://Good
                    data = this.PlayStartAnim(AnimId.ENEMY_ANSWER_GOOD);
                    break;
                case 4://OK
                    data = this.PlayStartAnim(AnimId.ENEMY_ANSWER_OK);
                    break;
                default:
                    data = this.PlayStartAnim(AnimId.ENEMY_ANSWER_MISS);
                    break;
            }
            return data;
        }
    }
}
