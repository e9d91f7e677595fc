/*
 * Draws an element band from stacked sprites whose fill amounts grow step by step, so each element
 * shows as an equal slice. A five-element list shows a single full sprite instead, and unused
 * sprite slots are hidden.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Battle
{
	public class BattleGenreElementButton : MonoBehaviour
	{
		[SerializeField]
		private View view;
		
		// 属性情報を帯でセットする
		public void SetElement(List<int> elements){
			int length = elements.Count;
			// An empty list returns early and leaves the current sprites as they are.
			if(length <= 0){
				return;
			}
			
			// 全属性だったら、全属性のみ表示する
			if(length == 5){
				// With exactly five elements, every slot is hidden and slot 0 alone is shown full
				// with icon key 7.
				foreach (var item in view.elements) {
					if(item == null){
						continue;
					}
					item.gameObject.SetActive(false);
				}
				view.elements[0].spriteName = GameUIDefine.IconElementSpriteKey(7);
				view.elements[0].fillAmount = 1;
				view.elements[0].gameObject.SetActive(true);
			}else{
				// ジャンル属性の種類分だけ、spriteNameとfillAmountをセットする
				float divedAmount = 1f / length;
				// Fills accumulate: for three elements the slots get 1/3, 2/3 and then 1. The last
				// value is snapped to exactly 1 when it is approximately 1. A null slot is skipped
				// before its share is added.
				float termTotal = 0;
				int num = 0;
				for ( ; num < length; num++) {
					int elementID = elements[num];
					var element = view.elements[num];
					if(element == null){
						continue;
					}
					element.spriteName = GameUIDefine.IconElementSpriteKey(elementID);
					termTotal += divedAmount;
					// 強制的に1にしておく
					if(Mathf.Approximately(termTotal, 1)){
					   termTotal = 1;
					}
					element.fillAmount = termTotal;
					element.gameObject.SetActive(true);
				}
				// 余分な要素は非表示にしておく
				length = view.elements.Length;
				// num continues from the first loop, so only the slots after the last element are
				// hidden.
				for ( ; num < length; num++) {
					var element = view.elements[num];
					if(element == null){
						continue;
					}
					element.gameObject.SetActive(false);
				}
			}
		}
		
		#region UI_View
		// Viewクラス
		[System.Serializable]
		public class View
		{
			public UISprite[] elements;
		}
		#endregion
	}
}
