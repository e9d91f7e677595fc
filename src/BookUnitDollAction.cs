/*
 * Builds a unit frame from a master unit record rather than an owned unit, as a catalogue entry.
 * Create instantiates the shared UnitFrame prefab, attaches this component, wires its view and
 * calls Load, which stores the record and redraws.
 */
using UniRx;
using UnityEngine;

public class BookUnitDollAction : GameUnitDollBaseAction {
	protected MasterUnitModel unit;

	public static GameObject Create(GameObject parent, MasterUnitModel unit) {
		var obj = GameView.CreateObject("UI/Unit/UnitFrame", parent);
		var unitDoll = CustomGameObject.AddComponentSafe<BookUnitDollAction>(obj);
		unitDoll.view = obj.GetComponent<UnitFrameView>();
		unitDoll.Load(unit);
		return obj;
	}

	public void Load(MasterUnitModel unit) {
		this.unit = unit;
		UpdateUI();
	}

	/// <summary>
	/// The owned-unit fields stay blank or hidden, and the level label carries the formatted book
	/// id instead.
	/// </summary>
	protected override void UpdateUI() {
		view.plusLabel.text = string.Empty;
		view.levelLabel.text = string.Format(Localization.Get("Character_IdSt"), unit.bookId);
		view.centerText.text = string.Empty;
		view.element.spriteName = GameUIDefine.IconElementSpriteKey(unit.element);
		view.powerCountLabel.gameObject.SetActive(false);
		view.favoriteObj.SetActive(false);
		SetSpriteUnitAndFrame(unit, true);
		view.rankStars.SetRankStars(unit.rare, unit.rareMax);
		view.rankStars.SetShowAll(true);

		GameView.UpdateColor(view.centerText.gameObject, Color.white);
		OnDragScrollView();
	}
}
