/*
 * Shows a skill cut-in overlay. A static factory instantiates one of several prefabs under a
 * parent, attaches this component, and fills in the unit's portrait, shadow and skill name. The
 * sequence itself starts in Start, so callers can add EndEvent listeners right after the factory
 * returns. CorStart plays the start tween, waits, plays the end tween, waits again, then fires
 * EndEvent and destroys the object. AnimEnd ends the sequence early along the same exit path.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

namespace Battle
{
    public class BattleSpecialSkillAction : MonoBehaviour
    {
        #region SERIALIZE FIELD

        [SerializeField]
        private UIPlayTween startTween;
        [SerializeField]
        private UIPlayTween endTween;
        [SerializeField]
        private UISprite unitFull;
        [SerializeField]
        private UISprite unitShadow;
        [SerializeField]
        private UILabel textLabel;

        /// <summary>
        /// Seconds between the start tween and the end tween, counted in real time so
        /// Time.timeScale does not stretch or pause it.
        /// </summary>
        [SerializeField]
        private float startTime = 1.7f;

        /// <summary>
        /// Seconds after the end tween before EndEvent fires; with the defaults the whole cut-in
        /// lasts 1.7 + 0.5 = 2.2 seconds.
        /// </summary>
        [SerializeField]
        private float endTime = 0.5f;
        #endregion

        #region MEMBER FIELD

        /// <summary>
        /// Invoked just before the object is destroyed, from either CorStart or AnimEnd.
        /// </summary>
        UnityEvent endEvent = new UnityEvent();

        /// <summary>
        /// Handle to the running sequence so AnimEnd can stop it; it stays null until PlayStart
        /// runs.
        /// </summary>
        Coroutine anim;
        #endregion

        #region STATIC

        /// <summary>
        /// The factories differ only in prefab path; each writes the label without checks, so the
        /// prefab must have textLabel assigned and skill.masterSkill must be non-null.
        /// </summary>
        public static BattleSpecialSkillAction Create(GameObject parent, GameSkillModel skill, GameBattleUnit unit)
        {
            GameObject obj = GameView.CreateObject("UI/Battle/BattleSpecialSkill1", parent);
            BattleSpecialSkillAction ins = CustomGameObject.AddComponentSafe<BattleSpecialSkillAction>(obj);
            ins.SetUnit(unit);
            ins.textLabel.text = skill.masterSkill.name;
            return ins;
        }
        public static BattleSpecialSkillAction Create2(GameObject parent, GameSkillModel skill, GameBattleUnit unit)
        {
            GameObject obj = GameView.CreateObject("UI/Battle/BattleSpecialSkill2", parent);
            BattleSpecialSkillAction ins = CustomGameObject.AddComponentSafe<BattleSpecialSkillAction>(obj);
            ins.SetUnit(unit);
            ins.textLabel.text = skill.masterSkill.name;
            return ins;
        }
        public static BattleSpecialSkillAction CreateQuizSkill(GameObject parent, GameSkillModel skill, GameBattleUnit unit)
        {
            GameObject obj = GameView.CreateObject("UI/Battle/BattleSpecialSkill3", parent);
            BattleSpecialSkillAction ins = CustomGameObject.AddComponentSafe<BattleSpecialSkillAction>(obj);
            ins.SetUnit(unit);
            ins.textLabel.text = skill.masterSkill.name;
            return ins;
        }

        public static BattleSpecialSkillAction CreateEnemy(GameObject parent, GameSkillModel skill, GameBattleUnit unit)
        {
            GameObject obj = GameView.CreateObject("UI/Battle/BattleEnemySpecialSkill1", parent);
            BattleSpecialSkillAction ins = CustomGameObject.AddComponentSafe<BattleSpecialSkillAction>(obj);
            ins.SetUnit(unit);
            ins.textLabel.text = skill.masterSkill.name;
            return ins;
        }
        public static BattleSpecialSkillAction CreateEnemy2(GameObject parent, GameSkillModel skill, GameBattleUnit unit)
        {
            GameObject obj = GameView.CreateObject("UI/Battle/BattleEnemySpecialSkill2", parent);
            BattleSpecialSkillAction ins = CustomGameObject.AddComponentSafe<BattleSpecialSkillAction>(obj);
            ins.SetUnit(unit);
            ins.textLabel.text = skill.masterSkill.name;
            return ins;
        }
        #endregion

        #region PROPERTY

        public UnityEvent EndEvent
        {
            get { return endEvent; }
        }
        #endregion

        #region UNITY CALLBACK

        private void Start()
        {
            PlayStart();
        }
        #endregion

        #region COROUTINE

        /// <summary>
        /// Each call starts a new sequence, and anim keeps only the latest handle.
        /// </summary>
        public void PlayStart()
        {
            anim = StartCoroutine(CorStart());
        }

        IEnumerator CorStart()
        {
            // A missing tween is skipped, but the following wait still runs, so the overall timing
            // is unchanged.
            if(startTween != null)
            {
                startTween.Play(true);

            }

            yield return new WaitForSecondsRealtime(startTime);

            if (endTween != null)
            {
                endTween.Play(true);
            }
            yield return new WaitForSecondsRealtime(endTime);

            // Listeners run before Destroy, and Destroy only takes effect at the end of the frame,
            // so the object is still intact inside them.
            endEvent.Invoke();

            Destroy(gameObject);
        }
        #endregion

        #region METHOD

        /// <summary>
        /// A null unit leaves the sprites as the prefab set them. Both sprites use the same atlas
        /// and sprite key, and MakePixelPerfect resizes each one to that sprite's native size.
        /// </summary>
        private void SetUnit(GameBattleUnit unit)
        {
            if (unit == null)
                return;

            if (unitFull != null)
            {
                unitFull.atlas = unit.uiAtlasFull;
                unitFull.spriteName = unit.uiUnitFullSpriteKey;
                unitFull.MakePixelPerfect();
            }

            if (unitShadow != null)
            {
                unitShadow.atlas = unit.uiAtlasFull;
                unitShadow.spriteName = unit.uiUnitFullSpriteKey;
                unitShadow.MakePixelPerfect();
            }
        }

        /// <summary>
        /// Stopping the coroutine first keeps it from later reaching its own Invoke and Destroy, so
        /// the remaining waits are skipped and the cut-in ends at once.
        /// </summary>
        public void AnimEnd()
        {
            if(anim != null)
            {
                StopCoroutine(anim);
                anim = null;
            }

            endEvent.Invoke();

            Destroy(gameObject);
        }

        #endregion

    }
}
