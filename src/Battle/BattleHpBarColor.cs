/*
 * Colours the foreground sprite of a UISlider on the same object by its value: green above 0.6,
 * yellow above 0.3 up to 0.6, and red at 0.3 or below. Start looks up the slider and sprite, and
 * Update recolours only when the value has moved since the last frame.
 */
using UnityEngine;

namespace Battle
{
	/// <summary>
	/// HPバーの色制御クラス
	/// </summary>
	public class BattleHpBarColor : MonoBehaviour
	{
		// ウィジェット
		private UISlider hpBarSlider;
		private UISprite hpBarSprite;
		
		/// <summary>
		/// Because this starts at 0, a slider that is already at 0 on its first Update keeps its
		/// current colour until the value changes.
		/// </summary>
		private float prevRate = 0f;
		
		private void Start()
		{
			hpBarSlider = this.gameObject.GetComponent<UISlider>();
			if(hpBarSlider != null){
				UIWidget widget = hpBarSlider.foregroundWidget;
				if(widget != null){
					hpBarSprite = widget.gameObject.GetComponent<UISprite>();
				}
			}
		}
		
		/// <summary>
		/// Update
		/// </summary>
		private void Update()
		{
			if(hpBarSprite == null || hpBarSlider == null){
				return;
			}
			
			float rate = hpBarSlider.value;
			if(!CustomFloat.SafeEquals(rate, prevRate)){
				Color color = HpGageBarColor(rate);
				hpBarSprite.color = color;
			}
			// ﾚｰﾄを保持
			prevRate = rate;
		}
		
		/// <summary>
		/// Hpゲージバーのカラー取得
		/// </summary>
		/// <returns>The gage bar color.</returns>
		/// <param name="rate">Rate.</param>
		private Color HpGageBarColor(float rate)
		{
			Color color = Color.green;
			// The bounds are inclusive: exactly 0.3 is red and exactly 0.6 is yellow.
			if(rate <= 0.3f){
				color = Color.red;
			}else if(rate <= 0.6f){
				color = Color.yellow;
			}
			return color;
		}
	}
}
