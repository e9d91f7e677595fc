/*
 * The event list screen. It builds one EventButtonAction per open SPECIAL world, highest priority
 * first, adding one button per frame from a coroutine. The world list is read, sorted once and
 * cached.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// イベント開催一覧画面
/// </summary>
public class WorldEventListAction : CommonUIAction {
	[SerializeField]
	private WorldListView _view;

	private List<MasterWorldModel> _opens;
	private List<MasterWorldModel> opens
	{
		get
		{
			if (_opens == null) {
				_opens = MasterWorldModels.Instance.GetOpenWorldList( MasterWorldModel.DefineType.SPECIAL );
				_opens.Sort(
					(MasterWorldModel x, MasterWorldModel y) => {
						// Sorts by descending priority: 7 comes before 3, since 3 - 7 is negative.
						return (y.priority - x.priority);
					}
				);
			}
			return _opens; 
		} 
	}
	protected override void StartInit()
	{
		base.StartInit();
		
		UpdateUI();
	}
	
	/// <summary>
	/// 画面情報更新
	/// </summary>
	public void UpdateUI() {
		UpdateListUI();
		// SettingScroll runs at once, before the coroutine, which waits a frame, adds any button.
		SettingScroll();
	}
	
	private void UpdateListUI() {
		StartCoroutine(CorCreateList());
	}

	private IEnumerator CorCreateList()
	{
		yield return null;
		var parent = _view._scrollObjects;
		var isOnce = false;
		
		foreach (var world in opens) {
			EventButtonAction.Create(parent, world);
			
			if (!isOnce) { 
				if (_view._scrollView != null) { 
					_view._scrollView.ResetPosition();  
				}
				isOnce = true; 
			}
			if (_view._grid != null) { 
				_view._grid.Reposition(); 
			}
			yield return null;
		}
	}
	
	public override string GetTitleName() {
		return Localization.Get ("WorldEventList_Header_Title");
	}

	public override int GetFooterType() {
		return FooterType.Quest;
	}
}
