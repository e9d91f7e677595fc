/*
 * Default owned-unit frame: Create builds the UnitFrame prefab and loads an id, and the other
 * factories then adjust the center label, either blanking it or showing a party marker. The unit
 * is cached in _unit. UpdateUI clears that cache, redraws, and starts a repeating favorite
 * refresh.
 */
using System;
using UniRx;
using UnityEngine;

public class DefaultDollAction : BaseUnitFrame {
	UserUnitModel _unit;

	public static GameObject Create(GameObject parent, int id) {
		var obj = GameView.CreateObject("UI/Unit/UnitFrame", parent);
		var unitDoll = CustomGameObject.AddComponentSafe<DefaultDollAction>(obj);
		unitDoll.view = obj.GetComponent<UnitFrameView>();
		unitDoll.Load(id);
		unitDoll.enabled = true;
		return obj;
	}

	public static GameObject CreateNonPartyLabel(GameObject parent, int id) {
		var obj = Create(parent, id);
		var unitDoll = CustomGameObject.AddComponentSafe<DefaultDollAction>(obj);
		unitDoll.AddUpdateUI();
		return obj;
	}

	public static GameObject CreateEquipChange(GameObject parent, int id) {
		var obj = Create(parent, id);
		var unitDoll = CustomGameObject.AddComponentSafe<DefaultDollAction>(obj);
		unitDoll.AddUpdateUI2();
		return obj;
	}

	/// <summary>
	/// A null lookup is not cached, so each read retries FindId until a unit is found.
	/// </summary>
	protected UserUnitModel unit { 
		get { 
			if (_unit == null) {
				_unit = UserUnitModel.FindId(id);
			}
			return _unit; 
		} 
	}

	public void SetUI(int id) {
		Load(id);
		enabled = true;
		AddUpdateUI();
	}

	protected void AddUpdateUI() {
		view.centerText.text = string.Empty;
	}

	protected void AddUpdateUI2() {
		view.centerText.text = unit.IsParty ? Localization.Get("PARTY") : string.Empty;
		view.centerText.gameObject.SetActive(!CustomString.IsNullOrEmpty(view.centerText.text));
	}

	/// <summary>
	/// Clearing the cache first makes every redraw use a fresh lookup for the current id.
	/// </summary>
	protected override void UpdateUI() {
		_unit = null;

		if (unit == null) {
			return;
		}
		
		view.plusLabel.text = GetTotalAdd(unit);
		view.levelLabel.text = GetLevelText(unit);
		view.powerCountLabel.gameObject.SetActive(unit.powerUpCount > 0);
		view.powerCountLabel.text = unit.powerUpCount.ToString();
		view.favoriteObj.SetActive(unit.favorite > 0);
		view.element.spriteName = GameUIDefine.IconElementSpriteKey(unit.element);
		SetSpriteUnitAndFrame(unit);
		view.rankStars.SetRankStars(unit.rare, unit.rareMax);
		view.rankStars.SetShowAll(true);

		// 1度読み込むと更新がかからなくなるので対策
		Observable.Interval(TimeSpan.FromSeconds(1.5f))
			.Subscribe(_ => {
				// Every 1.5 seconds this re-reads favorite from the cached model. AddTo(this)
				// disposes the timer together with this component.
				if(unit == null) {
					return;
				}
				view.favoriteObj.SetActive(unit.favorite > 0);
			}).AddTo(this);
	}
}
