/*
 * Dungeon button variant for tower floors. It uses the tower prefab and redraws the button with a
 * reward icon, clear marks and a floor marker chosen from clear and open state. The marker is
 * applied one frame later through a UniRx timer, and campaign texts appear only on floors that are
 * open.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
using UniRx;

public class DungeonTowerButtonAction : DungeonButtonAction {

	private int showType;

	public static GameObject Create(GameObject parent, MasterDungeonModel open, int apRate, List<InfoCampaignMultiModel.CampaignDetail> detailList = null) {
		
		GameObject view = null;
		view = GameView.CreateObject ("UI/World/ButtonDungeonTower", parent);
		
		DungeonTowerButtonAction action = CustomGameObject.AddComponentSafe<DungeonTowerButtonAction>(view);
		action.Setting (open, apRate, detailList);
		action.UpdateUI ();
		
		return view;
	}

	public override void UpdateUI ()
	{
		// Marks the button as a tower floor before the rest of the update.
		isTower = true;
		// For example, a cleared floor gives 0 and shows the lower marker, an uncleared open floor
		// gives 1 and shows the current marker, and any other floor gives 2 and shows the upper
		// marker.
		if (masterDungeon.IsClear) {
			showType = 0; // 突破済み
		} else if (!masterDungeon.IsClear && IsDungeonOpen()) {
			showType = 1; // 次の階層
		} else {
			showType = 2; // 閉じてるやつ
		}
		
		// Runs one frame later, and AddTo drops the timer if the button is destroyed first.
		Observable.TimerFrame (1)
			.Subscribe (_ => {
				SetShowTypeFloor (showType);
			}).AddTo (this.gameObject);

		
		// The first-clear reward icon replaces the sprite, then is copied to every sprite under
		// it.
		masterDungeon.FirstClearGameReward.ChangeIconSprite (_view.SpriteObject);
		
		GameView.UpdateAllSprite (_view.SpriteObject.gameObject, _view.SpriteObject.spriteName);
		
		_view.NameObject.text = masterDungeon.name;

		if (_view.DetailObject != null) {
			_UpdateDetail ();
		}

		if (_view.ClearObject != null) {
			// The clear mark appears only when cleared without S; an S clear shows the complete
			// mark instead.
			_view.ClearObject.SetActive(masterDungeon.IsClear && !masterDungeon.IsClearS);
		}
		
		SetCampaignText();
		
		if (_view.SpriteObject != null) {
			GameView.UpdateColor(_view.SpriteObject.gameObject, masterDungeon.IsClear ? Color.gray : Color.white);
		}
		
		if (_view.CompleteObj != null) {
			_view.CompleteObj.SetActive(false);
			if (masterDungeon.IsClearS) {
				_view.CompleteObj.SetActive(true);
			}
		}
		
		if (_view.SPObject != null) {
			_view.SPObject.text = string.Format(Localization.Get("ButtonDungeonTower_ButtonDungeonTower_Sp"), masterDungeon.ApNumCalc(apRate));
		}
		
		if (_view.CampaignUnitIcon != null) {
			MasterWorldModel world = masterDungeon.MasterWorld;
			var campaignOpen = InfoCampaignUnitModels.Instance.IsOpenDungoen (world);
			_view.CampaignUnitIcon.SetActive (campaignOpen);
		}
		
		// Registers the virtual Action directly, with no lambda around it.
		GameView.UpdateButtonAction(this.gameObject, Action);
		
		bool show = true;
		
		if (show) {
			GameView.UpdateButtonAction (_view.OptionButtonObj, ActionInfo);
			_view.OptionButtonObj.SetActive (true);
		} else {
			_view.OptionButtonObj.SetActive (false);
		}

	}
	
	/// <summary>
	/// Hides all three markers, then shows only the one that matches the showType field when active
	/// is true.
	/// </summary>
	private void SetShowTypeFloor(int shotType, bool active = true)
	{

		if (_view.LowFloor != null) {
			_view.LowFloor.SetActive (false);
		}
		
		if (_view.NowFloor != null) {
			_view.NowFloor.SetActive (false);
		}
		
		if (_view.UpperFloor != null) {
			_view.UpperFloor.SetActive (false);
		}
		
		if (active) {
			switch (showType) {
				case 0:
					if (_view.LowFloor != null) {
						_view.LowFloor.SetActive (true);
					}
					break;

				case 1:
					if (_view.NowFloor != null) {
						_view.NowFloor.SetActive (true);
					}
					break;

				case 2:
					if (_view.UpperFloor != null) {
						_view.UpperFloor.SetActive (true);
					}
					break;
			}
		}
	}
	
	/// <summary>
	/// Adds a check so that floors that are not yet open show no campaign text.
	/// </summary>
	protected override void SetCampaignText() {
		if (masterDungeon.IsStory ()) {
			return;
		}
		
		if (!IsDungeonOpen ()) {
			return;
		}
		
		var texts = CampaignTexts ();
		if (_view.labelFade != null) {
			_view.labelFade.Init (texts);
			_view.labelFade.callbackTexts.AddListener (CallbackLabelFade);
		}
	}

}
