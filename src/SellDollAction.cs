/*
 * Unit frame for the sell screen. It reads the user unit by id on every access and checks
 * GameValue.selectList for selection. The icon tint and badge follow that selection through
 * UpdateKeepUI, while UpdateNewUI also fills the labels, stars, party caption and icon. A
 * favourite change for the shown unit triggers a full UpdateNewUI.
 */
using System;
using UnityEngine;

public class SellDollAction: BaseUnitFrame
{
	/// <summary>
	/// Opaque grey used for selected units, distinct from the translucent noActiveColor.
	/// </summary>
	private static readonly Color selColor = new Color (128f / 255f, 128f / 255f, 128f / 255f);

	public static GameObject Create (GameObject parent, int id)
	{
		GameObject obj = GameView.CreateObject ("UI/Unit/UnitFrame", parent);
		SellDollAction sell_doll = CustomGameObject.AddComponentSafe<SellDollAction> (obj);
		sell_doll.view = obj.GetComponent<UnitFrameView> ();
		sell_doll.enabled = true;
		sell_doll.Load (id);
		CustomGameObject.SetPosition (obj, 0f, 0f, 0f);

		return obj;
	}

	protected UserUnitModel unit {
		get {
			return UserUnitModel.FindId (id);
		}
	}

	/// <summary>
	/// Selected units get selColor. Otherwise the base rule applies: white when the unit can be
	/// sold, translucent grey when it cannot.
	/// </summary>
	public override Color ActiveColor {
		get {
			int num = GameValue.selectList.FindIndex (x => x == unit.id);
			if (num != - 1) {
				return selColor;
			}
			return base.ActiveColor;
		}
	}

	/// <summary>
	/// Gives false for a missing unit, for an unsellable unit, and for a sellable unit already in
	/// selectList.
	/// </summary>
	public override bool ActiveFlag {
		get {
			if (unit == null) {
				return false;
			}
			if (unit.IsEnableSell) {
				int num = GameValue.selectList.FindIndex (x => x == unit.id);
				if (num != - 1) {
					return false;
				}
				return true;
			}
			return false;
		}
	}

	public override void UpdateNewUI ()
	{
		view.plusLabel.text = GetTotalAdd (unit);
		view.levelLabel.text = GetLevelText (unit);

		view.centerText.text = unit.IsParty ? Localization.Get ("PARTY") : string.Empty;
		view.centerText.gameObject.SetActive (!view.centerText.text.IsNullOrEmpty ());
		view.element.spriteName = GameUIDefine.IconElementSpriteKey (unit.element);

		view.powerCountLabel.gameObject.SetActive (unit.powerUpCount > 0);
		view.powerCountLabel.text = unit.powerUpCount.ToString ();
		view.favoriteObj.SetActive (unit.favorite > 0);

		SetSpriteUnitAndFrame (unit);
		view.rankStars.SetRankStars (unit.rare, unit.rareMax);
		view.rankStars.SetShowAll(true);

		UpdateKeepUI ();
	}

	public override void UpdateKeepUI ()
	{
		ActiveUnit ();

		UISprite s = BatchSprite;
		if (s == null)
			return;
		// Selected units show the badge at 30 by 30.
		if (GameValue.selectList.Contains (unit.id)) {
			s.gameObject.SetActive (true);
			s.enabled = true;
			BatchSprite.width = 30;
			BatchSprite.height = 30;
		} else {
			// Unselected units have the badge's whole object deactivated, and the branch above
			// reactivates it along with the sprite component.
			s.gameObject.SetActive (false);
		}
	}

	/// <summary>
	/// The base call updates the favourite marker, then a matching unit is fully redrawn.
	/// </summary>
	protected override void CallbackFavorite (UserUnitModel unit)
	{
		base.CallbackFavorite (unit);
		if (unit == null) {
			return;
		}
		if (id != unit.id) {
			return;
		}
		UpdateNewUI ();
	}
}
