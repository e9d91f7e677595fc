/*
 * Builds a grid of score-change labels from a dictionary keyed by type. Each value holds a change
 * amount, a rate and a name format. CheckAndCreate returns null when there is nothing to show.
 * Otherwise it instantiates the panel, and SetScore adds one label per non-zero entry before
 * repositioning the grid.
 */
using UnityEngine;
using System.Collections.Generic;
using UniRx;

namespace Battle
{
	public class BattlePhaseScoreAction : MonoBehaviour 
	{
		[SerializeField]
		UIGrid grid;

		/// <summary>
		/// 生成
		/// </summary>
		public static BattlePhaseScoreAction Create(GameObject parent)
		{
			GameObject obj = GameView.CreateObject("UI/Battle/BattlePhaseScore", parent);
			BattlePhaseScoreAction node = obj.AddComponentSafe<BattlePhaseScoreAction>();
			return node;
		}

		/// <summary>
		/// チェックして生成
		/// </summary>
		public static BattlePhaseScoreAction CheckAndCreate(GameObject parent, Dictionary <int, Tuple<int, float, string>> dic)
		{
			// 増減の項目が無ければ生成しない
			if (dic.Count <= 0) {
				return null;
			}
			// Returns null for an empty dictionary or one whose changes are all zero, so callers
			// must handle a null result.
			bool isZero = true;
			foreach( var record in dic) {
				if (record.Value.Item1 != 0) {
					isZero = false;
					break;
				}
			}
			if (isZero == true) {
				return null;
			}

			BattlePhaseScoreAction node = Create(parent);
			node.SetScore(dic);
			return node;
		}

		/// <summary>
		/// 設定
		/// </summary>
		public void SetScore(Dictionary <int, Tuple<int, float, string>> dic)
		{
			if (grid == null) {
				return;
			}
			GameObject parent = grid.gameObject;

			foreach( var record in dic ) {
				CreateLabel (parent, record.Value.Item1, record.Value.Item2, record.Key, record.Value.Item3);
			}
			// Reposition lays out the labels once, after all of them have been added.
			grid.Reposition();
		}

		/// <summary>
		/// ラベル生成
		/// </summary>
		private void CreateLabel (GameObject parent, int num, float rate, int type, string valueName)
		{
			// 変化がなければ作らない
			if (num != 0) { 
				GameObject obj = GameView.CreateObject("UI/Battle/BattlePhaseScoreLabel", parent);
				var nameLabel = CustomGameObject.FindComponent<UILabel>(obj, "Name");
				var valueLabel = CustomGameObject.FindComponent<UILabel>(obj, "Value");

				if(nameLabel != null){
					// The name entry is a format string filled with the rate.
					nameLabel.text = CustomString.Formats(valueName, rate);
				}
				if(valueLabel != null){
					// The format gives "+5" for 5, "-3" for -3 and an empty string for 0.
					valueLabel.text = num.ToString("+#;-#;");
				}
			}
		}
	}
}
