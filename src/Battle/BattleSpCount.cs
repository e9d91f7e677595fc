/*
 * Shows a skill's count as (consume minus current MP) / 100 and plays a count animation whenever
 * the value changes. It plays a max animation once each time the value reaches consume. Init binds
 * the unit and skill, or hides the object when either is missing or the unit does not show SP, and
 * Update polls the unit every frame.
 */
using UnityEngine;

namespace Battle
{
	public class BattleSpCount : MonoBehaviour
	{
		[SerializeField]
		GameObject maxAnim;
		[SerializeField]
		GameObject countAnim;
		[SerializeField]
		UILabel countBefore;
		[SerializeField]
		UILabel countAfter;

		protected GameBattleUnit battleUnit;
		protected GameSkillModel gameSkill;
		private int maxCount;
		private bool isMax = false;

		private int targetCount = -1;	// 目標とする残りMP
		private int showCount = -1;	// 表示中のMP

		private void PlayTweenAnim(GameObject obj)
		{
			if(obj != null){
				UIPlayTween[] components = obj.GetComponents<UIPlayTween>();
				foreach (var component in components) {
					component.Play(true);
				}
			}
		}

		void Update ()
		{
			if (battleUnit != null && gameSkill != null) {
				targetCount = battleUnit.SkillNowMp (gameSkill.MasterSkillId);
			}
			if (showCount != targetCount) {
				if (countBefore != null) {
					// Integer division truncates: maxCount 300 and MP 150 show 1.
					countBefore.text = ((maxCount - showCount) / 100).ToString ();
				}
				if (countAfter != null) {
					countAfter.text = ((maxCount - targetCount) / 100).ToString ();
				}
				showCount = targetCount;

				if (countAnim != null) {
					PlayTweenAnim(countAnim);
				}
			}
			if (maxAnim != null) {
				// The isMax latch plays the max animation once per crossing and re-arms when the
				// value drops below the maximum.
				if (showCount >= maxCount) {
					if(!isMax) {
						PlayTweenAnim(maxAnim);
						// カッコイイアニメーションを表示後にUnitの表示を更新
						if (battleUnit.IsDead) {
							battleUnit.reference.UpdateDeadUnit(true, false);
						}
					}
					isMax = true;
				} else {
					isMax = false;
				}
			}
		}

		public void Init(GameBattleUnit unit, GameSkillModel skill, int count = 0)
		{
			if (unit == null || skill == null || !unit.IsShowSp) {
				SetShow (false);
				return;
			}
			SetShow (true);
			this.battleUnit = unit;
			this.gameSkill = skill;
			// Both counts start at -1, so the first Update that reads a real MP value sees a
			// difference and refreshes the labels.
			count = -1;
			this.targetCount = count;
			this.showCount = count;
			maxCount = skill.consume;
		}

		public void SetShow (bool show) 
		{
			this.gameObject.SetActive (show);
		}

	}
}
