/*
 * Popup showing an earned event point total and a grid of reward icons, one per GameRewardModel,
 * with its value as the count.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

public class UIArenaResultItemWindow : CommonWindowAction {
	[SerializeField]
	private UIGrid grid;
	[SerializeField]
	private UILabel pointLabel;

	private List<GameRewardModel> rewardList;
	private int eventPoint;

	/// <summary>
	/// Returns the GameObject rather than the component. The panel goes one depth above the object,
	/// and the UI is filled only once OnStartAct fires.
	/// </summary>
	public static GameObject Create(GameObject parent, int depth, List<GameRewardModel> list, int value) {
		var obj = GameView.CreateObject("UI/Arena/ArenaResultItemPopWindow", parent, depth);
		var act = obj.AddComponentSafe<UIArenaResultItemWindow>();
		act.MainPanel.GetComponent<UIPanel>().depth = depth + 1;
		act.rewardList = list;
		act.eventPoint = value;
		act.OnStartAct.AddListener(() => {
			act.Init();
			act.UpdateUI();
		});
		
		act.PlayWindow();
		
		return obj;
	}
	
	public void UpdateUI() {
		if (pointLabel != null) {
			pointLabel.text = Localization.Get("ArenaResultItemPopWindow_Window_Point").Formats(eventPoint);
		}
		
		if (grid != null) {
			var parent = grid.gameObject;
			
			foreach (var v in rewardList) {
				var act = ItemIconAction.Create(parent, v, true);
				act.SetCount(v.value);
			}
			// Lays out the grid once, after every icon has been added.
			grid.Reposition();
		}
	}

	protected override string ButtonTextNG { get { return string.Empty; } }
	
}
