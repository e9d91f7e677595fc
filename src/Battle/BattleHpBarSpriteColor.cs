using UnityEngine;
using System.Collections.Generic;

namespace Battle
{
	public class BattleHpBarSpriteColor : MonoBehaviour
	{
		// ウィジェット
		[SerializeField]
		private UISprite hpBarSprite;

		private float prevRate = 0f;
		private Color defaultColor = Color.white;

		[System.Serializable]
		public class Data {
			public float rate = 0.3f;
			public Color color = Color.red;
			public Data () {
			}
			public Data (float r, Color c) {
				rate = r;
				color = c;
			}
		}

		[SerializeField]
		List<Data> dataList = new List<Data>() {
			new Data(0.3f, Color.red),
			new Data(0.6f, Color.yellow),
		};

		private void Start()
		{
			if(hpBarSprite == null){
				hpBarSprite = GetComponent<UISprite>();
			}
			if(hpBarSprite == null){
				return;
			}

			// The sprite's starting colour becomes the colour above every threshold, with alpha
			// forced to 1.
			defaultColor = hpBarSprite.color;
			defaultColor.a = 1f;
		}

		/// <summary>
		/// Update
		/// </summary>
		private void Update()
		{
			if(hpBarSprite == null){
				return;
			}
			
			float rate = hpBarSprite.fillAmount;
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
			Color color = defaultColor;
			float bestRate = float.MaxValue;
			// The matching entry with the lowest threshold wins, whatever the list order.
			// With the defaults, 0.25 matches both and ends red.
			foreach(var d in dataList) {
				if (rate <= d.rate && d.rate <= bestRate) {
					bestRate = d.rate;
					color = d.color;
				}
			}
			return color;
		}
	}
}
