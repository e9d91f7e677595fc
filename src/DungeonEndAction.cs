/*
 * Warning window asking whether to end the current dungeon, with localized title, detail and
 * yes/no text. Choosing yes stops every coroutine on GameCore, restores the default game speed and
 * starts DungeonController.End, then destroys the window.
 */
using UnityEngine;

public class DungeonEndAction : CommonWindowAction
{
	public static GameObject Create(GameObject parent, int depth)
	{
		var obj = GameView.CreateObject("UI/Window/Warning", parent, depth);
		var act = obj.AddComponent<DungeonEndAction>();
		act.MainPanel.GetComponent<UIPanel>().depth = depth+1;
		act.Init();
		act.PlayWindow();
		return obj;
	}

	protected override string Title { get { return Localization.Get("CONFIRMATION", true);} }
	protected override string Detail { get { return Localization.Get("Warning_DungeonEndDetail", true);} }
	protected override string ButtonTextOK { get { return Localization.Get("YES", true);} }
	protected override string ButtonTextNG { get { return Localization.Get("NO", true);} }

	public override void ActionOK()
	{
		// End is started after the stop, so StopAllCoroutines doesn't cancel it; the time scale is
		// reset before End begins.
		GameCore.instance.StopAllCoroutines();
		Time.timeScale = GameBattle.GetDefaultGameSpeed();
		GameCore.instance.StartCoroutine(GameCore.instance.LoadC<DungeonController>().End(2, -1));
		Destroy(gameObject);
	}
}
