/*
 * Shows the dungeons of one world as a list of tower buttons. StartInit takes the world from the
 * previous scene's data pack, and UpdateUI sets the title and, only when a world is present,
 * builds the list and the background. The world's dungeon list is fetched once and cached. Button
 * objects are reused by index from towerButtonList, which can already hold objects set in the
 * inspector, and new buttons are created only past its end. A short timer later centres the scroll
 * view on the last uncleared dungeon.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UniRx;

/// <summary>
/// ダンジョン・塔・チャレンジの一覧画面
/// </summary>
public class DungeonTowerListAction : CommonUIAction {
	[SerializeField]
	private WorldListView _view;
	
	/// <summary>
	/// 世界マスターデータ
	/// </summary>
	/// <value>The master world.</value>
	MasterWorldModel masterWorld { get { return _masterWorld; } }
	private MasterWorldModel _masterWorld;
	
	/// <summary>
	/// 開いているダンジョン
	/// </summary>
	/// <value>The opens.</value>
	List<MasterDungeonModel> opens {
		// Fetched on first read and cached, so masterWorld must already be set when this is first
		// read.
		get {
			if (_opensList == null)
			{
				_opensList = masterWorld.GetDungeon();
			}
			return _opensList;
		}
	}
	private List<MasterDungeonModel> _opensList;
	
	/// <summary>
	/// 塔のボタンのリスト
	/// </summary>
	[SerializeField]
	List<GameObject> towerButtonList = new List<GameObject>();
	
	protected override void StartInit()
	{
		base.StartInit();
		
		//前のシーンから情報取得
		var prevData = Transition.SceneLoader.PreviousSceneData as DungeonListAction.DungeonListSceneDataPack;
		// When the previous scene passed no data pack, _masterWorld stays null and only the title
		// is set.
		if (prevData != null) {
			_masterWorld = prevData.MasterWorld;
		}
		
		UpdateUI();
	}

	/// <summary>
	/// 画面情報更新
	/// </summary>
	void UpdateUI() {
		SettingTitle(GetTitleName());
		// With no world the title comes out empty, and the list and background are left as they
		// are.
		if (masterWorld == null) {
			return;
		}
		UpdateListUI();
		UpdateBg();
	}

	void UpdateListUI() {
		var campaign = masterWorld.CampaignData;
		//オープンしているキャンペーン値
		int openVal = InfoCampaignMultiModels.Instance.GetOpenCampaignValue((int)InfoCampaignMultiModel.TowerType.ENTRANCE, masterWorld);
		
		//クリス塔のエントランスの場合はスクロールさせる対象
		GameObject targetObj = null;
		for (int i = 0; i < opens.Count; i++) {
			var world = opens[i];
			// An object already at index i is reset with this dungeon's data. When none is found,
			// a new button is created and appended, so the list grows to at least the dungeon
			// count.
			var obj = CustomList.GetAt(towerButtonList, i);
			if (obj != null)
			{
				var buttuon = obj.GetComponent<DungeonTowerButtonAction>();
				if (buttuon != null)
				{
					buttuon.Setting(world, openVal, campaign);
					buttuon.UpdateUI();
				}
			} else {
				obj = DungeonTowerButtonAction.Create(_view._scrollObjects, world, openVal, campaign);
				towerButtonList.Add(obj);	
			}
			//クリス塔は未クリアのエントランスを
			if (!world.IsClear)
			{
				// This is overwritten for every uncleared entry, so the last uncleared one in list
				// order wins; with entries 0 and 2 uncleared, entry 2 is centred.
				targetObj = obj;
			}
		}
		
		if (_view._grid != null) {
			_view._grid.Reposition();
		}
		if (_view._scrollPanel != null) {
			_view._scrollView.ResetPosition();
		}
		//クリス塔の未クリアのエントランス部分に表示を合わせる
		Observable.Timer(TimeSpan.FromSeconds(0.1f))
					.Subscribe(_ => 
					 {
						// Runs 0.1 seconds after the grid and scroll view were reset. AddTo(this)
						// disposes the timer along with this component.
						if (targetObj != null)
						{
							UIScrollViewCustom.SetCenterTarget(_view._scrollView, 
															targetObj.transform, 
															0.5f);
						}
					  }
					)
					.AddTo(this);
	}

	public override string GetTitleName() {
		if (masterWorld==null) return string.Empty;
		return masterWorld.name;
	}

	public override int GetFooterType() {
		return FooterType.Quest;
	}

	/// <summary>
	/// 背景の更新
	/// </summary>
	void UpdateBg() {
		var _bg2Sprite = masterWorld.BgAtlas;
		// A world atlas switches to the second sprite, drawn from that atlas. Otherwise the first
		// sprite is shown.
		if (_bg2Sprite != null) {
			_view._bg1Sprite.gameObject.SetActive(false);
			_view._bgSprite.gameObject.SetActive(true);
			_view._bgSprite.atlas = _bg2Sprite;
			_view._bgSprite.spriteName = GameUIDefine.BgSpriteKey();
		} else {
			_view._bg1Sprite.gameObject.SetActive(true);
			_view._bgSprite.gameObject.SetActive(false);
		}
	}
}
