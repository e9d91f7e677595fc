/// <summary>
/// Battle state arena lose.
/// アリーナ敗北処理
/// </summary>
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Battle
{
	/// <summary>
	/// Ends an arena match as a loss. After the battle-end coroutine it plays the lose sound, stops
	/// the music and waits for the lose panel to play.
	/// </summary>
	public class BattleStateArenaLose : BaseBattleState
	{
		private BattleUIAction ba;
		private Coroutine corUpdate;

		public BattleStateArenaLose(BattleUIAction battleAction)
		{
			this.ba = battleAction;
		}

		public override void Begin()
		{
			Debug.Log("BattleStateArenaLose");
			base.Begin();
			corUpdate = ba.StartCoroutine(CorUpdate1());
		}
		public override void End()
		{
			base.End();
			if(corUpdate != null) ba.StopCoroutine(corUpdate);
		}

		public IEnumerator CorUpdate1()
		{
			GameCore.instance.ActiveClick(false);

			yield return ba.BattleEndCorutine();


			// 敗北アニメーション
            SoundManager.Instance.PlaySE(101, false);
            SoundManager.Instance.StopBGM();
            var act = BattleFinishPanel.CreateLose (GameCore.instance.Main);
            yield return act.Play ();
			// The result coroutine runs on GameCore instead of ba, so it keeps running when End
			// stops this state's coroutine.
			GameCore.instance.StartCoroutine(GameCore.instance.LoadC<ArenaBattleController>().Result(2));
		}
	}
}
