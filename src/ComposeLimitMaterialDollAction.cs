/*
 * Unit frame for picking materials in a limit-related compose list. preUnit switches the center
 * label between an evolution marker and the party and base markers.
 */
using UnityEngine;

public class ComposeLimitMaterialDollAction : SellDollAction {
	bool preUnit = false;
	
	public static GameObject Create(GameObject parent, int id, bool preUnit=false) {
		var obj = GameView.CreateObject("UI/Unit/UnitFrame", parent);
		var unitDoll = CustomGameObject.AddComponentSafe<ComposeLimitMaterialDollAction>(obj);
		unitDoll.view = obj.GetComponent<UnitFrameView>();
		unitDoll.preUnit = preUnit;
		unitDoll.enabled = true;
		unitDoll.Load(id);
		return obj;
	}

	/// <summary>
	/// Unlike Create, this reloads an existing frame in place, changing both id and preUnit before
	/// redrawing.
	/// </summary>
	public void Load(int id, bool flg) {
		this.id = id;
		this.preUnit = flg;
		UpdateUI();
	}

	public override bool ActiveFlag {
		get {
			// A unit is selectable only if it is a limit material and not already in
			// GameValue.selectList, so once picked it turns inactive.
			if (unit.IsLimitMaterial) {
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
		if (!preUnit) {
			view.centerText.text = unit.IsParty ? Localization.Get("PARTY") : view.centerText.text;
			// The base check runs after the party check, so a unit that is both shows BASE.
			if (id == GameValue.selectUserUnitId) {
				view.centerText.text = Localization.Get("BASE");
			}
		} else {
			view.centerText.text = Localization.Get("UNIT_EVO");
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
