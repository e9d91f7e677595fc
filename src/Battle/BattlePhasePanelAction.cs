/*
 * Shows the current phase as "n / max" on a panel, fades it in over startFadeTime, holds it for
 * FadeWaitTime, and fades it out over endFadeTime. It then sets IsAnimEnd and destroys itself two
 * frames later. Create only instantiates the prefab, while CreateAndPlay also starts the sequence.
 * Callers can poll IsAnimEnd, and ScorePos gives an anchor object from the view.
 */
using UnityEngine;
using System.Collections;

namespace Battle
{
	/// <summary>
	/// フェイズ表示
	/// </summary>
	public class BattlePhasePanelAction : MonoBehaviour
	{
		/// <summary>
		/// アニメーションの終了
		/// </summary>
		bool isAnimEnd = false;

		[SerializeField]
		private BattlePhasePanelView view;
		
		[SerializeField]
		private float startFadeTime = 1f;
		[SerializeField]
		private float endFadeTime = 0.4f;
		[SerializeField]
		private float FadeWaitTime = 2f;

		/// <summary>
		/// 生成
		/// </summary>
		public static BattlePhasePanelAction Create(GameObject parent)
		{
			GameObject obj = GameView.CreateObject("UI/Battle/BattlePhasePanel", parent);
			BattlePhasePanelAction node = obj.AddComponentSafe<BattlePhasePanelAction>();
			return node;
		}

		/// <summary>
		/// 生成とアニメーション開始
		/// </summary>
		public static BattlePhasePanelAction CreateAndPlay(GameObject parent)
		{
			BattlePhasePanelAction phase = Create(parent);			
			phase.StartCoroutine(phase.Animation());
			return phase;
		}
		
		/// <summary>
		/// フェイズ表示 イン・アウトアニメーション
		/// </summary>
		IEnumerator Animation()
		{
			UpdatePhase();
			ActivePhase(true);
			// Panel alpha is zeroed before the fade-in starts.
			UpdateAlphaByPhasePanel(0f);
			
			// フェードイン
			var du = startFadeTime;
			TweenAlpha twAplah = TweenAlpha.Begin(view.tweenAlpha.gameObject, du, 1, 0);
			twAplah.PlayForward();
			// With ignoreTimeScale false, both fades follow Time.timeScale, as does the
			// WaitForSeconds hold.
			twAplah.ignoreTimeScale = false;
			// The loop ends when the tweener stops being active and enabled, which happens when it
			// finishes.
			while(twAplah.isActiveAndEnabled){
				yield return null;
			}
			
			// 待機
			yield return new WaitForSeconds(FadeWaitTime);

			// フェードアウト
			du = endFadeTime;
			twAplah = TweenAlpha.Begin(view.tweenAlpha.gameObject, du, 0, 0);
			twAplah.PlayForward();
			twAplah.ignoreTimeScale = false;
			while(twAplah.isActiveAndEnabled){
				yield return null;
			}
			
			// アニメーション終了
			isAnimEnd = true;
			// Two frames pass between setting the flag and destruction, so a caller polling
			// IsAnimEnd can see it while the object still exists.
			yield return null;
			yield return null;
			
			// 完了後破棄予約
			Destroy(gameObject);
		}
		
		/// <summary>
		/// フェイズ更新
		/// </summary>
		private void UpdatePhase()
		{
			// The phase is clamped for display: phase 0 with max 5 shows "1 / 5", and phase 7
			// shows "5 / 5".
			if(BaseGameBattle.phase < 1){
				view.phaseValueLabel.text = string.Format("1 / {0}", BaseGameBattle.phaseMax);
			}else if(BaseGameBattle.phase > BaseGameBattle.phaseMax){
				view.phaseValueLabel.text = string.Format("{0} / {1}", BaseGameBattle.phaseMax, BaseGameBattle.phaseMax);
			}else{
				view.phaseValueLabel.text = string.Format("{0} / {1}", BaseGameBattle.phase, BaseGameBattle.phaseMax);
			}
			
			if(view.scoreValueLabel != null) {
				// The score label, when present, is cleared so each phase shows it empty.
				view.scoreValueLabel.text = string.Empty;
			}
		}
		
		/// <summary>
		/// 全体Panelのアルファを変更する
		/// </summary>
		/// <param name="alpha">Alpha.</param>
		private void UpdateAlphaByPhasePanel(float alpha){
			if(view.panel != null){
				view.panel.alpha = alpha;
			}
		}
		
		/// <summary>
		/// Phaseの表示/非表示
		/// </summary>
		/// <param name="active">If set to <c>true</c> active.</param>
		private void ActivePhase(bool active){
			gameObject.SetActive(active);
		}

		public bool IsAnimEnd {
			get { return isAnimEnd; }
		}
		
		/// <summary>
		/// スコア表示位置を返す
		/// </summary>
		public GameObject ScorePos() {
			return view.scorePos;
		}

		[System.Serializable]
		public class BattlePhasePanelView
		{
			public UILabel phaseValueLabel;
			public UILabel scoreValueLabel;
			public TweenAlpha tweenAlpha;
			public UIPanel panel;
			public GameObject scorePos;
		}
	}
}
