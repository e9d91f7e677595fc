/*
 * Shows a yes/no warning that asks whether to leave the arena battle early, built from the generic
 * warning prefab with localized title, text and buttons. Create runs Init before PlayWindow.
 * Confirming stops GameCore's coroutines, restores the default game speed and starts the arena
 * controller's Result routine.
 */
using UnityEngine;

/// <summary>
/// 途中退場ウィンドウを出す。
/// </summary>
public class ArenaEndWindow : CommonWindowAction
{
	/// <summary>
	/// ウィンドウ作成
	/// </summary>
	public static GameObject Create(GameObject parent, int depth)
	{
		GameObject boxObject =
			GameView.CreateObject("UI/Window/Warning", parent, depth);
		var act =
			boxObject.AddComponentSafe<ArenaEndWindow>();

		act.MainPanel.GetComponent<UIPanel>().depth = depth + 1;
		act.Init();
		act.PlayWindow();

		return boxObject;
	}

    protected override string Title {
        get {
            return Localization.Get("CONFIRMATION");
        }
    }

	protected override string Detail {
		get {
            return Localization.Get("Warning_ArenaEndDetail");
        }
    }

	protected override string ButtonTextOK {
		get {
            return Localization.Get ("YES");
        }
	}

	protected override string ButtonTextNG {
		get {
            return Localization.Get ("NO");
        }
    }

	/// <summary>
	/// ウィンドウ決定ボタン
	/// </summary>
	public override void ActionOK()
	{
		// Every coroutine on GameCore is stopped first, so the Result coroutine is the only one
		// left running there.
		GameCore.instance.StopAllCoroutines ();
		// Resets Time.timeScale to the default battle speed so that the result routine does not
		// run at a changed speed.
		Time.timeScale = GameBattle.GetDefaultGameSpeed ();
		GameCore.instance.StartCoroutine (
			GameCore.instance.LoadC<ArenaBattleController> ().Result (2));
		Destroy (this.gameObject);
	}
}
