/*
 * Handles a defeat: after battle end processing it plays the defeat voice and sound, stops the
 * music and waits three seconds, then offers a revive when the quest allows continuing, or
 * otherwise ends the dungeon through DungeonController.End(4, -1).
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Battle
{
	public class BattleStateLose : BaseBattleState
	{
		public BattleStateLose(BattleUIAction battleAction)
		{
			this.ba = battleAction;
		}

		public override void Begin()
		{
			base.Begin();
			this.corUpdate = this.ba.StartCoroutine(this.CorUpdate());
		}

		public override void End()
		{
			base.End();
			this.ba.StopCoroutine(this.corUpdate);
		}

		public IEnumerator CorUpdate()
		{
			GameCore.instance.ActiveClick(false);
			yield return this.ba.BattleEndCorutine();
			MasterUnitVoiceModels.Instance.PlayVoice(UserPartyModels.Instance.GetNowSelect(), 16);
			SoundManager.Instance.PlaySE(101, false);
			SoundManager.Instance.StopBGM();
			// This wait is scaled by Time.timeScale, unlike the real-time waits used in the other
			// states.
			yield return new WaitForSeconds(3f);
			if (GameBattle.QuestManager.IsContinue)
			{
				yield return GameCore.instance.LoadC<QuizBattleController>().ConfirmRevive();
			}
			else
			{
				GameCore.instance.StartCoroutine(GameCore.instance.LoadC<DungeonController>().End(4, -1));
			}
			yield break;
		}

		private BattleUIAction ba;

		private Coroutine corUpdate;
	}
}
