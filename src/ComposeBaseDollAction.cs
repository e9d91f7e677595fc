/*
 * Shows an owned unit as a candidate base on a compose screen. The unit is looked up by id each
 * time it is read, and type picks which rule decides whether the frame is active.
 */
using UnityEngine;

public class ComposeBaseDollAction : BaseUnitFrame {
	int type;

	// 0 : base, 1 : build
	public static GameObject Create(GameObject parent, int id, int type=0) {
		var obj = GameView.CreateObject("UI/Unit/UnitFrame", parent);
		var unitDoll = CustomGameObject.AddComponentSafe<ComposeBaseDollAction>(obj);
		unitDoll.view = obj.GetComponent<UnitFrameView>();
		unitDoll.type = type;
		unitDoll.enabled = true;
		unitDoll.Load(id);
		return obj;
	}

	protected UserUnitModel unit { get { return UserUnitModel.FindId(id); } }

	/// <summary>
	/// With type 0 the result is IsFusion. With type 1 it is IsFusion &amp;&amp; IsLimit, so a
	/// fusion-capable unit that is not at its limit reads false only in build mode.
	/// </summary>
	public override bool ActiveFlag {
		get {
			bool isLimit = unit.IsFusion;
			if (type == 1) {
				if (isLimit) {
					return isLimit && unit.IsLimit;
				}
			}
			return isLimit;
		}
	}

	/// <summary>
	/// Copies the looked-up unit into a local so the id lookup is not repeated for every field
	/// below.
	/// </summary>
	public override void UpdateNewUI() {
		var unit = this.unit;

		view.plusLabel.text = GetTotalAdd(unit);
		view.levelLabel.text = GetLevelText(unit);
		view.centerText.text = unit.IsParty ? Localization.Get("PARTY") : string.Empty;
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

	public override void UpdateKeepUI() {
		ActiveUnit();
	}
}
