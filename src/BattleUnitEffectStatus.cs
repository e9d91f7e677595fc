/*
 * Shows status-effect icons for a battle unit. SetIcon fills the slot at index with the status's
 * icon and plays that slot's tween only when the effect has exactly one turn left. InitPosition
 * acts on the first call only.
 */
using UnityEngine;
using System.Linq.Expressions;

/// <summary>
/// バトル時の状態異常表示用
/// </summary>
public class BattleUnitEffectStatus : MonoBehaviour
{
	[SerializeField]
	private UISprite[] icons;			// アイコン

	// アニメーション
	[SerializeField]
	private UITweener[] anims;

	// 1度目の呼び出し？
	private bool isFirst = true;

	public void InitPosition (GameBattleUnit unit, UISprite unitSprite)
	{
		if (this.isFirst == false) {
			return;
		}

		// Later calls return at once, so the anchor change is made once.
		this.isFirst = false;

		UISprite spr = gameObject.GetComponent<UISprite> ();
		if (spr != null) {
			spr.updateAnchors = UIRect.AnchorUpdate.OnStart;
		}
	}

	public void SetIcon(MasterEffectStatusModel status, int index, GameBattleEffectModel effect)
	{
		if (status == null) {
			return;
		}

		// アイコン、アニメートを設定
		UISprite sprite = this.icons[index];
		UITweener tween = this.anims[index];

		if (sprite != null) {
			sprite.spriteName = status.IconName;
			sprite.alpha = 1.0f;
		}

		// 第1効果時間が1ターン未満
		if (tween != null) {
			bool b = false;
			// True only for turn == 1; turn 2 gives 1 < 1, which is false.
			if (effect.turn > 0 && effect.turn - 1 < 1) {
				b = true;
			}

			if (b) {
				tween.enabled = true;
				tween.Play (true);

				// Rewinding restarts a tween that is already running from its beginning.
				tween.ResetToBeginning ();
				tween.Play (true);
			} else {
				tween.enabled = false;
			}
		}
	}
}
