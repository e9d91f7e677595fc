/*
 * Single-button warning window for maintenance. Its button starts the return to the title screen.
 * An empty title or text passed to Create is replaced by localized default maintenance strings.
 */
using UnityEngine;
using UniRx;
using UnityEngine.UI;

public class MaintenanceWindowAction : CommonWindowAction
{
	public static GameObject Create(GameObject parent, int depth = 0, string title = "", string text = "")
	{
		var window = GameView.CreateObject ("UI/Window/Warning", parent, depth);
		var act = window.AddComponentSafe <MaintenanceWindowAction>();
		act.mainTitle = title;
		act.mainText = text;
		act.MainPanel.GetComponent<UIPanel>().depth = depth + 1;
		act.Init();
		act.PlayWindow();

		return window;
	}
	string mainTitle = string.Empty;
	string mainText = string.Empty;

	protected override string Title { get { 
			if (CustomString.IsNullOrEmpty (mainTitle)) {
				return Localization.Get ("Warning_MaintenanceTitle");
			} else {
				return mainTitle;
			}
		} }
	protected override string Detail { get { 
			if (CustomString.IsNullOrEmpty (mainText)) {
				return Localization.Get ("Warning_MaintenanceDetail");
			} else {
				return mainText;
			}
		} }
	protected override string ButtonTextNG { get { return Localization.Get ("GO_TITLE"); } }

	public override void Init ()
	{
		base.Init ();
		SingleMode ();
	}

	public override void ActionNG ()
	{
		// The title coroutine runs on GameCore.instance, so it continues after base.ActionNG
		// handles this window.
		GameCore.instance.StartCoroutine (GameCore.instance.LoadC <MainController>().Title ());
		base.ActionNG ();
	}
}
