/*
 * Runs the same masked cutout transition as TransitionSprite, but without a color. Start hooks
 * SetMaterialData into the widget's render callback, which writes the mask texture and 1 - Range
 * to the material on every render.
 */
using UnityEngine;

namespace Transition{
    public class TransitionSpriteUI : MonoBehaviour,ITransition
    {
        [SerializeField]private UIWidget widget;
        [SerializeField]private Texture maskTexture;
        [SerializeField][Range(0,1)]private float cutoutRange;

        public float Range
        {
            set
            {
                cutoutRange = value;

                // Setting Range switches enabled: off when the value is 0 or below, and on for any
                // positive value.
                UpdateMaskCutout(this.cutoutRange);
            } 
            get
            {
                return cutoutRange;
            }
        }

        protected void Start() {

            widget.onRender = new UIDrawCall.OnRenderCallback(SetMaterialData);

        }

        void UpdateMaskCutout(float range)
        {
            this.enabled = true;
            if(range <= 0) this.enabled = false;
        }

        public void SetMaterialData(Material mat)
        {

            mat.SetTexture("_MaskTex", this.maskTexture);
            // Range 0.4 is sent as 0.6. _Color is never written here, so the material keeps its
            // own value.
            mat.SetFloat("_Range", 1-Range);
        }
    }
}
