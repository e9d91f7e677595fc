/*
 * Instantiates the score-plus prefab, adds this component and sets its label text.
 */
using UnityEngine;

namespace Battle
{
	public class BattleScorePlusAction : MonoBehaviour 
	{
		[SerializeField]
		UILabel label;

		public static BattleScorePlusAction Create(GameObject parent, string text)
		{
			GameObject obj = GameView.CreateObject("UI/Battle/ScorePlus", parent);
			BattleScorePlusAction node = obj.AddComponentSafe<BattleScorePlusAction>();
			node.Set(text);
			return node;
		}

		void Set (string text)
		{
			if (label != null) {
				label.text = text;
			}
		}

		/// <summary>
		/// Reset is an editor callback; at runtime the label must already be serialized, or Set
		/// changes nothing.
		/// </summary>
		void Reset ()
		{
			if (label == null) {
				label = this.gameObject.GetComponent<UILabel>();
			}
		}
	
	}
}
