/*
 * Drives a masked cutout transition on an NGUI widget. Start hooks SetMaterialData into the
 * widget's onRender callback. Each render then pushes the mask texture, the color and the inverted
 * range into the material. Setting Range also turns the component off at 0 or below and on
 * otherwise.
 */
using UnityEngine;

namespace Transition{
    public class TransitionSprite : MonoBehaviour,ITransition
    {
        [SerializeField]private UIWidget widget;
        [SerializeField]private Texture maskTexture;
        [SerializeField][Range(0,1)]private float cutoutRange;
        /// <summary>
        /// A new color is only applied at the next render through SetMaterialData, because the
        /// Color setter itself does not trigger one.
        /// </summary>
        [SerializeField]private Color color = new Color();

        public Color Color
        {
            set
            {
                this.color = value;
            }
            get
            {
                return color;
            }
        }

        public float Range
        {
            set
            {
                cutoutRange = value;

                UpdateMaskCutout(this.cutoutRange);
            } 
            get
            {
                return cutoutRange;
            }
        }

        protected void Start() {

            // Until this runs, renders do not receive the mask, color or range values.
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
            mat.SetColor("_Color", this.color);
            // The shader receives 1 - Range. For example, Range 0.25 sends 0.75 and Range 1 sends
            // 0.
            mat.SetFloat("_Range", 1-Range);
        }
    }
}
