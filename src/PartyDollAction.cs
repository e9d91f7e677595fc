/*
 * Unit frame for a party slot, drawing the user unit with the current id, or the blank-slot look
 * when no unit matches. The cached unit is cleared before each redraw and before a favourite
 * change is handled, so each reads the model fresh.
 */
using UnityEngine;

public class PartyDollAction: BaseUnitFrame
{
	private UserUnitModel _unit;

	public static GameObject Create (GameObject parent, int id)
	{
		GameObject obj = GameView.CreateObject ("UI/Unit/UnitFrame", parent);
		PartyDollAction doll = CustomGameObject.AddComponentSafe<PartyDollAction> (obj);
		doll.view = obj.GetComponent<UnitFrameView> ();
		doll.Load (id);
		CustomGameObject.SetPosition (obj, 0f, 0f, 0f);
		return obj;
	}

	protected UserUnitModel unit {
		get {
			if (_unit == null) {
				_unit = UserUnitModel.FindId (id);
			}
			return _unit;
		}
	}

	/// <summary>
	/// A full redraw on every Load; an id that finds no user unit falls to UpdateBlank.
	/// </summary>
	protected override void UpdateUI ()
	{
		_unit = null;
		if (unit != null) {
			UpdateUnitUI ();
		} else {
			UpdateBlank ();
		}
	}

	protected void UpdateUnitUI ()
	{
		view.plusLabel.text = GetTotalAdd (unit);
		view.levelLabel.text = GetLevelText (unit);
		view.centerText.text = string.Empty;

		view.element.spriteName = GameUIDefine.IconElementSpriteKey (unit.element);

		view.powerCountLabel.text = unit.powerUpCount.ToString ();
		view.powerCountLabel.gameObject.SetActive (unit.powerUpCount > 0);
		// The favourite marker uses IsFavorite here, matching the check in the base
		// CallbackFavorite.
		view.favoriteObj.SetActive (unit.IsFavorite);

		SetSpriteUnitAndFrame (unit);
		view.rankStars.SetRankStars (unit.rare, unit.rareMax);
		view.rankStars.SetShowAll(true);
		view.element.gameObject.SetActive (true);
	}

	protected override void CallbackFavorite (UserUnitModel unit)
	{
		_unit = null;
		base.CallbackFavorite (unit);
	}
}
