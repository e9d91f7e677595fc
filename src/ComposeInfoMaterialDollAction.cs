/*
 * Draws one slot of a compose material list from an owned unit id, and falls back to an empty
 * frame when the id no longer resolves to a unit.
 */
using UnityEngine;

public class ComposeInfoMaterialDollAction : BaseUnitFrame {
	/// <summary>
	/// This is set only through serialization. Every use is null-checked, so frames created by
	/// CreateForMatetial without it still draw.
	/// </summary>
	[SerializeField] UIButton removeBtn;
	
	public static GameObject CreateForMatetial(GameObject parent, int id) {
		var obj = GameView.CreateObject("UI/Unit/UnitFrame", parent);
		var unitDoll = CustomGameObject.AddComponentSafe<ComposeInfoMaterialDollAction>(obj);
		unitDoll.view = obj.GetComponent<UnitFrameView>();
		unitDoll.Load(id);
		return obj;
	}

	public UIButton RemoveBtn { get { return removeBtn; } }
	protected UserUnitModel unit { get { return UserUnitModel.FindId(id); } }

	protected override void UpdateUI() {
		if (unit != null) {
			UpdateUnitUI();
		} else {
			UpdateBlank();
			// An empty slot has nothing to remove, so its button is disabled; UpdateUnitUI enables
			// it again.
			if (RemoveBtn != null) RemoveBtn.isEnabled = false;
		}
	}

	protected void UpdateUnitUI() {
		var unit = this.unit;

		view.plusLabel.text = GetTotalAdd(unit);
		view.levelLabel.text = GetLevelText(unit);
		view.centerText.text = string.Empty;
		view.element.spriteName = GameUIDefine.IconElementSpriteKey(unit.element);
		view.powerCountLabel.gameObject.SetActive(unit.powerUpCount > 0);
		view.powerCountLabel.text = unit.powerUpCount.ToString();
		view.favoriteObj.SetActive(unit.favorite > 0);
		SetSpriteUnitAndFrame(unit);
		view.rankStars.SetRankStars(unit.rare, unit.rareMax);
		view.rankStars.SetShowAll(true);
		if (RemoveBtn != null) RemoveBtn.isEnabled = true;
	}
}
