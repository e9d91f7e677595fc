/*
 * Makes a shadow sprite mirror another sprite every frame, copying its atlas, sprite name and
 * alpha so the shadow follows image and fade changes.
 */
using UnityEngine;

namespace Battle
{
    public class BattleUnitShadow : MonoBehaviour
    {
        [SerializeField]
        private UISprite shadowSprite;
        [SerializeField]
        private UISprite imageSprite;

        void Update()
        {
            if (imageSprite == null || shadowSprite == null)
                return;

            var atlas = imageSprite.atlas;
            var spriteName = imageSprite.spriteName;

            // Resizing runs only when the atlas or sprite changed, so the shadow's size is not
            // reset every frame.
            if (shadowSprite.atlas != atlas || shadowSprite.spriteName != spriteName)
            {
                shadowSprite.atlas = atlas;
                shadowSprite.spriteName = spriteName;
                shadowSprite.MakePixelPerfect();
            }

            shadowSprite.alpha = imageSprite.alpha;
        }
    }
}
