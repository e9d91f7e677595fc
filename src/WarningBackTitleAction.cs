/*
 * Builds the error window from a prefab, keeps an extra detail line, and on its one button starts
 * the title flow before closing.
 */
using UnityEngine;

/// <summary>
/// 続けられないエラーの窓: ボタンは「タイトルへ」の1つだけで, 押すとタイトルに戻る.
/// detail が空でなければ説明の後に1行空けて足す.
/// </summary>
public class WarningBackTitleAction : CommonWindowAction
{
	/// <summary>
	/// 窓の深さ.
	/// </summary>
	public static class PrefabDepth
	{
		/// <summary>通信中表示やリトライの窓 (7000) より上.</summary>
		public const int Indicator = 7100;
	}

	string tailDetail = string.Empty;

	public static GameObject Create(int depth, string detail)
	{
		GameObject window = GameView.CreateObject("UI/Window/Warning", GameCore.instance.Main, depth);
		var act = window.AddComponentSafe<WarningBackTitleAction>();
		act.tailDetail = detail ?? string.Empty;
		// The main panel draws one step above the requested depth, so 7100 gives 7101.
		act.MainPanel.GetComponent<UIPanel>().depth = depth + 1;
		act.Init();
		act.PlayWindow();
		return window;
	}

	protected override string Title { get { return Localization.Get("NET_ERROR"); } }

	protected override string Detail
	{
		get {
			// Create turned a null detail into an empty string, so only real text adds the two
			// newlines in front of it.
			return Localization.Get("Warning_TitleBackDetail") + (tailDetail != string.Empty ? "\n\n" + tailDetail : string.Empty);
		}
	}

	protected override string ButtonTextNG { get { return Localization.Get("GO_TITLE"); } }

	public override void Init()
	{
		base.Init();
		SingleMode();
	}

	public override void ActionNG()
	{
		// Run on GameCore rather than on this window, so the title coroutine does not depend on
		// this window staying alive.
		GameCore.instance.StartCoroutine(GameCore.instance.LoadC<MainController>().Title());
		base.ActionNG();
	}
}
