/*
 * Yes/No confirmation, built on the shared Warning prefab, for ending the current coop battle.
 * Choosing Yes stops GameCore's coroutines, restores the default game speed, resets the battle UI
 * state, and then starts the controller's BattleEnd coroutine.
 */
using Battle;
using UnityEngine;

public class CoopEndWindow : CommonWindowAction
	{
		protected override string Title
		{
			get
			{
				return Localization.Get("CONFIRMATION", true);
			}
		}

		protected override string Detail
		{
			get
			{
				return Localization.Get("Warning_CoopEndDetail", true);
			}
		}

		protected override string ButtonTextOK
		{
			get
			{
				return Localization.Get("YES", true);
			}
		}

		protected override string ButtonTextNG
		{
			get
			{
				return Localization.Get("NO", true);
			}
		}

		public static GameObject Create(GameObject parent, int depth)
		{
			GameObject gameObject = GameView.CreateObject("UI/Window/Warning", parent, depth);
			CoopEndWindow coopEndWindow = CustomGameObject.AddComponentSafe<CoopEndWindow>(gameObject);
			coopEndWindow.MainPanel.GetComponent<UIPanel>().depth = depth + 1;
			coopEndWindow.Init();
			coopEndWindow.PlayWindow();
			return gameObject;
		}

		public override void ActionOK()
		{
			// This must come before StartCoroutine below, or the new end coroutine would be
			// stopped too.
			GameCore.instance.StopAllCoroutines();
			Time.timeScale = GameBattle.GetDefaultGameSpeed();
			BattleUIAction instance = BattleUIAction.Instance;
			// BattleUIAction may not exist, so the state reset is skipped when it is null.
			if (instance != null)
			{
				instance.SetNextState(new BaseBattleState());
			}
			GameCore.instance.StartCoroutine(GameCore.instance.LoadC<QuizBattleCoopController>().BattleEnd(2));
			UnityEngine.Object.Destroy(base.gameObject);
		}
	}
