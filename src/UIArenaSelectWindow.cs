/*
 * Popup that lists the arena rank tiers the player's points have reached and reports the chosen
 * one through OnSelectBtn, then runs ActionNG. The preselected tier is centered in the scroll
 * view.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UniRx;

public class UIArenaSelectWindow : CommonWindowAction {
	[Serializable]
	public class View {
		public UIGrid grid;
		public UIScrollView scrollView;
	}
	[SerializeField]
	private View view;
	private int selectMasterStudyRankId;
	private int nowPoint;
	private List<MasterArenaRankModel> rankList;
	
	private UnityEngine.Events.UnityAction<MasterArenaRankModel> onSelectBtn;

	public static UIArenaSelectWindow Create(GameObject parent, List<MasterArenaRankModel> list, int nowPoint, int selectId) {
		var obj = GameView.CreateObject("UI/Arena/ArenaSelectWindow", parent);
		GameView.SetUIPanelDepthAll(obj, 1000);
		var act = obj.AddComponentSafe<UIArenaSelectWindow>();
		act.nowPoint = nowPoint;
		act.rankList = list;
		act.selectMasterStudyRankId = selectId;
		act.OnStartAct.AddListener(() => {
			act.Init();
			act.UpdateUI();
		});
		
		act.PlayWindow();
		
		return act;
	}

	public UnityEngine.Events.UnityAction<MasterArenaRankModel> OnSelectBtn {
		get { return onSelectBtn; }
		set { onSelectBtn = value; }
	}

	private void UpdateUI() {
		var parent = view.grid.gameObject;
		// FindAll builds a new list, so filtering and sorting leave the caller's rankList order
		// untouched. A tier whose needRankPoint equals nowPoint is included.
		var l = rankList.FindAll(x => x.needRankPoint <= nowPoint);
		
		// Sorts descending by id, so ids 1, 2, 3 appear as 3, 2, 1.
		l.Sort((x, y) => y.id - x.id);

		GameObject insertObj = null;
	
		foreach(var arena in l) {
			var cmd = ArenaSelectButton.Create(parent, arena, selectMasterStudyRankId);
			cmd.OnBtn.AsObservable().Subscribe(_ => {
				// OnSelectBtn may be unset; ActionNG still runs either way.
				if (onSelectBtn != null) {
					onSelectBtn(arena);
				}
				ActionNG();
			})
				.AddTo(this.gameObject);
			
			// If several buttons report IsSelect, only the last one is centered.
			if (cmd.IsSelect()) {
				insertObj = cmd.gameObject;
			}
		}
		view.grid.Reposition();
		if (view.scrollView != null && insertObj != null) {
			// Needs a selected button; if selectId matches no listed tier, insertObj stays null
			// and centering is skipped.
			UIScrollViewCustom.SetCenterTarget(view.scrollView, insertObj.transform, 0.5f);
		}
	}

	protected override string ButtonTextNG { get { return string.Empty; } }
	
}
