/*
 * Animates a gauge sprite toward a target count and shows a max effect while the shown count is at
 * or above the maximum. The first Init overload sets fixed values. The second follows a unit's
 * skill points: the target is read from the unit every frame and the maximum is the skill's cost.
 * Update eases the shown count toward the target with SmoothDamp, clamps it to zero to max, and
 * snaps it to the target once it is close.
 */
using UnityEngine;

namespace Battle
{
    public class BattleBarSpriteAmount : MonoBehaviour
    {

        #region var

        [SerializeField]
        protected UISprite hpBarSprite = null;

        [SerializeField]
        protected GameObject maxEffect = null;

        /// <summary>
        /// Velocity state that SmoothDamp carries between frames.
        /// </summary>
        protected float yVelocity;
        protected GameBattleUnit battleUnit = null;
        protected GameSkillModel gameSkill = null;

        protected int tarCount = 1000;
        protected int showCount = 1000;
        protected int maxCount = 1000;

        protected float speed = 0.2f;
        /// <summary>
        /// Snap distance: once the shown count is this close to the target it jumps straight there,
        /// which ends the easing.
        /// </summary>
        protected int diffCount = 10;
        #endregion

        #region Function
        protected void Start()
        {
            if(hpBarSprite == null)
            {
                hpBarSprite = GetComponent<UISprite>();
            }

            if(maxEffect != null)
            {
                maxEffect.SetActive(false);
            }
        }

        protected void Update()
        {
            // While tracking a unit, the target is refreshed every frame, so calls to
            // SetTargetCount are replaced by the unit's current value.
            if(battleUnit != null && gameSkill != null)
            {
                int count = battleUnit.SkillNowMp(gameSkill.MasterSkillId);
                SetTargetCount(count);
            }


            if (showCount != tarCount)
            {
                // The last argument is SmoothDamp's delta time: unscaled time times 1.5, so the
                // bar ignores Time.timeScale and eases faster than real time. CeilToInt rounds up,
                // so a falling bar never quite reaches its target and relies on the snap below.
                int setValue = Mathf.CeilToInt(Mathf.SmoothDamp((float)showCount, (float)tarCount, ref yVelocity, speed, float.PositiveInfinity, Time.unscaledDeltaTime * 1.5f));
                if (setValue < 0)
                {
                    setValue = 0;
                }
                if (setValue > maxCount)
                {
                    setValue = maxCount;
                }
                showCount = setValue;
                // For example, with target 1000 and diffCount 10, a shown value of 991 snaps to
                // 1000.
                if (Mathf.Abs(showCount - tarCount) <= diffCount)
                {
                    showCount = tarCount;
                }

                if (hpBarSprite != null)
                {

                    GameView.UpdateSpriteSlider(hpBarSprite, showCount, maxCount);
                }
            }

            if(maxEffect != null)
            {
                if(showCount >= maxCount)
                {
                    if(!maxEffect.activeSelf)
                    {
                        maxEffect.SetActive(true);
                    }
                }
                else if(maxEffect.activeSelf)
                {
                    maxEffect.SetActive(false);
                }
            }
        }

        /// <summary>
        /// Plain setup that stops no unit tracking already set; both counts start equal, so no
        /// easing runs until the target changes.
        /// </summary>
        public void Init(int max, int count)
        {
            diffCount = 10;
            tarCount = count;
            showCount = count;
            maxCount = max;
            if (hpBarSprite != null)
            {

                GameView.UpdateSpriteSlider(hpBarSprite, tarCount, maxCount);
            }
        }

        /// <summary>
        /// The count argument is always overwritten by the unit's current skill points. The bar is
        /// hidden when unit or skill is missing, or when the unit does not show skill points.
        /// </summary>
        public void Init(GameBattleUnit unit, GameSkillModel skill, int count = 0)
        {
            if (unit == null || skill == null)
            {
                SetShow(false);
                return;
            }

            if (unit.IsShowSp == false)
            {
                SetShow(false);
                return;
            }

            SetShow(true);
            // A smaller snap distance than the plain Init, since the maximum is a skill cost
            // rather than the default 1000.
            diffCount = 3;
            battleUnit = unit;
            gameSkill = skill;
            count = unit.SkillNowMp(skill.MasterSkillId);
            tarCount = count;
            showCount = count;
            maxCount = skill.consume;
            if(hpBarSprite != null)
            {

                GameView.UpdateSpriteSlider(hpBarSprite, tarCount, maxCount);
            }
        }

        public void SetTargetCount(int count)
        {
            tarCount = count;
        }

        public void SetMaxCount(int max)
        {
            maxCount = max;
        }

        public void AddTargetCount(int count)
        {
            tarCount += count;
        }

        public void SetShow(bool show)
        {
            this.gameObject.SetActive(show);
        }
        #endregion
    }
}
