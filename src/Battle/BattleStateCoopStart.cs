/*
 * Opens a co-op battle: a coroutine started on the BattleUIAction waits for the scene transition
 * to finish, may send a help window request and then hands over to BattleStateCoopStandby; End
 * stops it if it is still running.
 */
using System.Collections;
using System.Collections.Generic;
using UniRx;
using UnityEngine;

namespace Battle
{
	public class BattleStateCoopStart : BaseBattleState
	{
		public BattleStateCoopStart(BattleUIAction battleAction)
		{
			this.ba = battleAction;
		}

		public override void Begin()
		{
			Debug.Log("BattleStateCoopStart");
			base.Begin();
			GameCore.instance.ActiveClick(false);
			this.corUpdate = this.ba.StartCoroutine(this.CorUpdate2());
		}

		public override void End()
		{
			base.End();
			if (this.corUpdate != null)
			{
				this.ba.StopCoroutine(this.corUpdate);
			}
		}

		public IEnumerator CorUpdate2()
		{
			yield return Transition.SceneLoader.OnTransitionFinished.ToYieldInstruction<UniRx.Unit>();
			yield return null;
			// The request runs only when help is open and bit 3 of helpMode is off; it is started
			// on GameCore, so stopping this state does not stop it.
			if (UserModel.myUser.CoopUserAction.IsOpenHelp && !CustomInt.IsOnBit(UserModel.myUser.CoopUserAction.helpMode, 3))
			{
				GameCore.instance.StartCoroutine(GameCore.instance.LoadC<CoopController>().SendHelpWindow(UserModel.myUser.CoopUserAction.helpMode, UserModel.myUser.CoopUserAction.roomKey, UserModel.myUser.CoopUserAction.roomId));
			}
			base.SetNextState(new BattleStateCoopStandby(this.ba, true));
			yield break;
		}

		private BattleUIAction ba;

		private Coroutine corUpdate;
	}
}
