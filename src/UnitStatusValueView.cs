/*
 * Shows a stat before and after a change, with an arrow object between the two labels, and colours
 * or prefixes the new value.
 */
using UnityEngine;

// ステータス変化の表示
[System.Serializable]
public class UnitStatusValueView {
	/// 更新前の表示
	public UILabel beforeLabel = null;

	/// 更新後の表示(差分が表示)
	public UILabel afterLabel = null;

	// →
	public GameObject st1 = null;
	
	// 表示時の更新
	public void SetInfo(int before, int after) {
		if (beforeLabel != null) {
			// 更新前の数値セット
			beforeLabel.text = before.ToString();
		}

		// Equal values hide the arrow and blank the after label. For example, 10 to 12 shows 12 in
		// yellow NGUI colour markup, and 12 to 10 shows it in red.
		bool isNoPlus = before == after;

		// 矢印の表示
		if (st1 != null) {
			st1.SetActive(!isNoPlus);
		}

		// 更新後数値+差分の計算
		string value = string.Empty;

		if (!isNoPlus) {
			if (before < after) {
				value = CustomString.Formats("[FFFF00]{0}[-]", after);
			} else {
				value = CustomString.Formats("[FF0000]{0}[-]", after);
			}
		}

		if (afterLabel != null) {
			// 更新後数値なので、before + plusの数値を表示
			afterLabel.text = value;
		}
	}

	// 表示時の更新
	public void SetInfoPlus(int before, int after) {
		if (beforeLabel != null) {
			// 更新前の数値セット
			beforeLabel.text = CustomString.Formats("+{0}", before);
		}

		// Here the arrow and the after value appear only on an increase. For example, 3 to 5 shows
		// +3 and +5, while 5 to 3 leaves the after label empty.
		bool isNoPlus = before < after;

		// 矢印の表示
		if (st1 != null) {
			st1.SetActive(isNoPlus);
		}

		// 更新後数値+差分の計算
		string value = string.Empty;

		if (isNoPlus) {
			value = CustomString.Formats("+{0}", after);
		}

		if (afterLabel != null) {
			// 更新後数値なので、before + plusの数値を表示
			afterLabel.text = value;
		}
	}

}
