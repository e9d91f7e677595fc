/*
 * Opens a window that lists rewards as drop buttons in a grid, and each button opens that reward's
 * detail window when tapped. All factories funnel into the overload that takes a title. That
 * overload returns null for an empty list, sets the panel depth, and defers Init, list building
 * and the title until the window's start event. Closing runs the base close, then the OnClose
 * listeners, then the optional callback.
 */
using UnityEngine;
using System.Collections.Generic;

public class ItemGetWindowAction : CommonWindowAction {

	[SerializeField]
	UIGrid grid = null;				// グリッド

	public UnityEngine.Events.UnityEvent OnClose = new UnityEngine.Events.UnityEvent();	// 閉じるとき

	System.Action<int, string> closeCb;
	/// <summary>
	/// ウィンドウの生成
	/// </summary>
	public static ItemGetWindowAction Create(int depth, MasterStoneModel stone, System.Action<int, string> closecb = null)
	{
		// A null stone yields no window, and so does a stone whose reward list is empty, through
		// the overload below.
		if(stone == null)
			return null;
		return Create(depth, stone.GetAllRewardList(), Localization.Get("CoinShopCompleteWindow_Window_Title"), closecb);

	}

	/// <summary>
	/// ウィンドウの生成
	/// </summary>
	public static ItemGetWindowAction Create(int depth, List<GameRewardModel> rewardList
	                                         , System.Action<int, string> closecb = null)
	{
		return Create(depth, rewardList, Localization.Get("CONFIRMATION"), closecb);
	}

	/// <summary>
	/// ウィンドウの生成
	/// </summary>
	public static ItemGetWindowAction Create(int depth, List<GameRewardModel> rewardList
	                                         , string title, System.Action<int, string> closecb = null)
	{
		if (CustomList.IsEmpty(rewardList)) return null;
				
		GameObject go = GameView.CreateObject("UI/Item/ItemGetWindow", GameCore.instance.Main);
		ItemGetWindowAction act = CustomGameObject.AddComponentSafe<ItemGetWindowAction>(go);
		GameView.SetUIPanelDepthAll(go, depth);
		act.closeCb = closecb;
		// This listener runs on the window's start event, after PlayWindow below has been called.
		act.OnStartAct.AddListener(() =>  {
			act.Init();
			act.SetRewardList(rewardList);
			act.SettingTitle(title);
		});
		act.PlayWindow();
		return act;
	}

	/// <summary>
	/// OKボタンの文字列
	/// </summary>
	protected override string ButtonTextOK {
		get { return string.Empty; }
	}

	/// <summary>
	/// NGボタンの文字列
	/// </summary>
	protected override string ButtonTextNG {
		get { return string.Empty; }
	}

	private void SetRewardList(List<GameRewardModel> rewardList)
	{
		if(grid == null) return;

		GameObject gridA = grid.gameObject;

		foreach (GameRewardModel reward in rewardList) {
			// CreateUnit makes unit rewards show their unit sprite.
			ButtonDropAction action = ButtonDropAction.CreateUnit(gridA, reward);
			if(action != null)
			{
				// Copied into a local so that each button's closure keeps its own reward.
				GameRewardModel tReward = reward;
				GameView.UpdateButtonAction(action.gameObject, () => {
					if(tReward == null) return;
					tReward.ShowRewardDetailWindow(3000);
				}, 1);
			}
		}
	}

	public override void ActionClose()
	{
		base.ActionClose();
		OnClose.Invoke();
		// The callback always receives 99 and "ItemGet" as its arguments.
		if(closeCb != null)
			closeCb(99, "ItemGet");
	}
}
