/*
 * Each frame, makes refSprite follow baseSizeSprite's size. The size is optionally multiplied by
 * the base object's scale, then by per-axis rates, and written to refSprite's width and/or height.
 * Start turns the component off if either sprite is unassigned.
 */
using UnityEngine;

namespace Battle
{
    public class BattleSpriteSize : MonoBehaviour
    {
        #region SERIALIZE FIELD

        [SerializeField]
        private UISprite baseSizeSprite;

        [SerializeField]
        private UISprite refSprite;

        [SerializeField]
        private bool isWidth;

        [SerializeField]
        private bool isHeight;

        [SerializeField]
        private float rateWidth = 1f;

        [SerializeField]
        private float rateHeight = 1f;

        [SerializeField]
        private bool isBaseScale = true;

        /// <summary>
        /// Set only once, in Start, so sprites assigned later are never picked up.
        /// </summary>
        bool isSetOk;

        #endregion


        #region UNITY CALLBACK

        private void Start()
        {
            isSetOk = true;

            if(baseSizeSprite == null || refSprite == null)
            {
                isSetOk = false;
            }
        }

        private void Update()
        {
            if (!isSetOk)
                return;

            int baseSizeX = baseSizeSprite.width;
            int baseSizeY = baseSizeSprite.height;

            if (isBaseScale)
            {
                baseSizeX = (int)(baseSizeX * CustomGameObject.GetScale(baseSizeSprite.gameObject).x);
                baseSizeY = (int)(baseSizeY * CustomGameObject.GetScale(baseSizeSprite.gameObject).y);
            }

            // The int casts truncate at each step, for example width 200 at scale 0.5 gives 100,
            // and rateWidth 1.2 then gives 120.
            baseSizeX = (int)(baseSizeX * rateWidth);
            baseSizeY = (int)(baseSizeY * rateHeight);

            // With both flags false, Update still computes the sizes but leaves refSprite
            // unchanged.
            if(isHeight)
                refSprite.height = baseSizeY;
            if(isWidth)
                refSprite.width = baseSizeX;
        }

        #endregion
    }
}
