/*
 * Unit frame for the fusion material list. It reuses the sell frame, marks party and base units in
 * the center label, and gates selection on fusion eligibility.
 */
using UnityEngine;

public class ComposeMaterialDollAction : SellDollAction {
	public static GameObject Create(GameObject parent, int id) {
		var obj = GameView.CreateObject("UI/Unit/UnitFrame", parent);
		var unitDoll = CustomGameObject.AddComponentSafe<ComposeMaterialDollAction>(obj);
		unitDoll.view = obj.GetComponent<UnitFrameView>();
		unitDoll.enabled = true;
		unitDoll.Load(id);
		return obj;
	}

	public override bool ActiveFlag {
		get {
			// True only for units that may be fused and are not yet in GameValue.selectList. For
			// example, an eligible unit already at index 0 there returns false.
			if (unit.IsEnableFusionMaterial) {
				var index = GameValue.selectList.FindIndex(x => x == unit.id);
				if (index != -1) {
					return false;
				}
				return true;
			}
			return false;
		}
	}

	public override void UpdateNewUI() {
		var unit = this.unit;

		view.plusLabel.text = GetTotalAdd(unit);
		view.levelLabel.text = GetLevelText(unit);
		view.centerText.text = string.Empty;
		view.centerText.text = unit.IsParty ? Localization.Get("PARTY") : view.centerText.text;
		// This is checked last, so BASE overrides PARTY when the selected base unit is also in a
		// party.
		if(id == GameValue.selectUserUnitId) {
			view.centerText.text = Localization.Get("BASE");
		}
		view.centerText.gameObject.SetActive(!CustomString.IsNullOrEmpty(view.centerText.text));
		view.element.spriteName = GameUIDefine.IconElementSpriteKey(unit.element);
		view.powerCountLabel.gameObject.SetActive(unit.powerUpCount > 0);
		view.powerCountLabel.text = unit.powerUpCount.ToString();
		view.favoriteObj.SetActive(unit.favorite > 0);
		SetSpriteUnitAndFrame(unit);
		view.rankStars.SetRankStars(unit.rare, unit.rareMax);
		view.rankStars.SetShowAll(true);
		UpdateKeepUI();
	}
}
