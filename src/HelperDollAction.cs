/*
 * Unit frame for a helper unit passed directly as a GameUnitModel instead of an id. Create stores
 * the model before calling Load(0). The id only routes to the overridden UpdateUI, which reads the
 * stored model.
 */
using UnityEngine;

public class HelperDollAction : BaseUnitFrame
{
	private GameUnitModel _unit;

	public static GameObject Create (GameObject parent, GameUnitModel unit)
	{
		GameObject obj = GameView.CreateObject ("UI/Unit/UnitFrame", parent);
		HelperDollAction helper_doll = obj.AddComponent<HelperDollAction> ();
		helper_doll.view = obj.GetComponent<UnitFrameView> ();
		helper_doll._unit = unit;
		helper_doll.Load (0);
		return obj;
	}

	protected GameUnitModel unit {
		get {
			return _unit;
		}
	}

	protected void AddUpdateUI ()
	{
		view.centerText.text = string.Empty;
	}

	/// <summary>
	/// Always a full redraw; it also enables drag scrolling and reactivates the element icon.
	/// </summary>
	protected override void UpdateUI ()
	{
		view.plusLabel.text = GetTotalAdd (unit);
		view.levelLabel.text = GetLevelText (unit);
		view.centerText.text = string.Empty;

		view.element.spriteName = GameUIDefine.IconElementSpriteKey (unit.element);
		view.powerCountLabel.text = unit.powerUpCount.ToString ();
		view.powerCountLabel.gameObject.SetActive (unit.powerUpCount > 0);
		view.favoriteObj.SetActive (false);

		OnDragScrollView ();
		SetSpriteUnitAndFrame (unit);
		view.rankStars.SetRankStars (unit.rare, unit.rareMax);
		view.rankStars.SetShowAll(true);
		view.element.gameObject.SetActive (true);
	}
}
