using UnityEngine;

/// <summary>
/// The tutorial's "is this name right?" window: OK renames the player (TutorialController
/// .ExecuteRename), NG goes back to the name input.
/// </summary>
public class TutorialNameConfirmAction : CommonWindowAction
{
	private string userName;

	protected override string Title { get { return Localization.Get("CONFIRMATION"); } }

	protected override string Detail
	{
		get { return CustomString.Formats(Localization.Get("TutorialName_Window_Detail"), userName); }
	}

	public static GameObject Create(int depth, string name)
	{
		GameObject obj = GameView.CreateObject("UI/Window/WarningFit", GameCore.instance.Main, depth);
		var act = CustomGameObject.AddComponentSafe<TutorialNameConfirmAction>(obj);
		act.userName = name;
		act.OnStartAct.AddListener(() => {
			act.Init();
		});
		act.PlayWindow();
		return obj;
	}

	public override void ActionOK()
	{
		GameCore.instance.StartCoroutine(GameCore.instance.LoadC<TutorialController>().ExecuteRename(userName));
		ActionClose();
	}
}
