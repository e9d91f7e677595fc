/*
 * Unit frame for master data (a MasterUnitModel), showing the icon and frame without user-specific
 * labels. The factories differ in placement and in whether full-size artwork is used. All of them
 * draw through Load, which stores the unit and isFullAll before UpdateUI.
 */
using UnityEngine;

public class MasterUnitDollAction : BaseUnitFrame
{
	protected MasterUnitModel unit;
	private bool isFullAll = false;
	private bool activeUnitColor = true;

	public static GameObject Create (GameObject parent, MasterUnitModel unit, int x, int y)
	{
		GameObject obj = GameView.CreateObject ("UI/Unit/UnitFrame", parent);
		MasterUnitDollAction doll = obj.AddComponent<MasterUnitDollAction> ();
		doll.view = obj.GetComponent<UnitFrameView> ();
		doll.Load (unit);
		CustomGameObject.SetPosition (obj, x, y, 0f);
		return obj;
	}

	/// <summary>
	/// Same as the positioned Create, except that it adds the component through
	/// CustomGameObject.AddComponentSafe and defaults to (0, 0).
	/// </summary>
	public static GameObject CreateCoop (GameObject parent, MasterUnitModel unit, int x = 0, int y = 0)
	{
		GameObject obj = GameView.CreateObject ("UI/Unit/UnitFrame", parent);
		MasterUnitDollAction doll = CustomGameObject.AddComponentSafe<MasterUnitDollAction> (obj);
		doll.view = obj.GetComponent<UnitFrameView> ();
		doll.Load (unit);
		CustomGameObject.SetPosition (obj, x, y, 0f);
		return obj;
	}

	public static GameObject Create (GameObject parent, MasterUnitModel unit, bool isFullAll)
	{
		GameObject obj = GameView.CreateObject ("UI/Unit/UnitFrame", parent);
		MasterUnitDollAction doll = CustomGameObject.AddComponentSafe<MasterUnitDollAction> (obj);
		doll.view = obj.GetComponent<UnitFrameView> ();
		doll.Load (unit,isFullAll);
		return obj;
	}

	public void Load (MasterUnitModel unit,bool isFullAll = false)
	{
		this.unit = unit;
		this.isFullAll = isFullAll;
		UpdateUI ();
	}

	/// <summary>
	/// A null unit leaves the element, stars and icon untouched but still clears the labels. The
	/// icon is drawn without the bookFlg tint, and the star container is hidden at the end in every
	/// case.
	/// </summary>
	protected override void UpdateUI ()
	{
		view.plusLabel.text = string.Empty;
		view.levelLabel.text = string.Empty;
		view.centerText.text = string.Empty;

		if (unit != null) {
			view.element.spriteName = GameUIDefine.IconElementSpriteKey (unit.element);
			view.rankStars.SetRankStars (unit.rare, unit.rareMax);
		}

		view.powerCountLabel.gameObject.SetActive (false);
		view.favoriteObj.SetActive (false);

		if (unit != null) {
			SetSpriteUnitAndFrame (unit,false,isFullAll);
		}
		view.rankStars.SetShowAll (false);
		OnDragScrollView ();
	}

	public override bool ActiveFlag {
		get {
			return activeUnitColor;
		}
	}
}
