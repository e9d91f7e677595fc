/*
 * Unit frame for the evolution base-selection list, drawing a user unit looked up by id. It uses
 * the base new/keep split: UpdateNewUI fills every field and then calls UpdateKeepUI, which only
 * reapplies the tint. Both clear the cached unit first, so each redraw reads the current model.
 */
using UnityEngine;

public class EvolutionBaseDollAction: BaseUnitFrame
{
	private bool _showText;
	private UserUnitModel _unit;

	/// <summary>
	/// view and _showText are set before Load because Load draws immediately.
	/// </summary>
	public static GameObject Create (GameObject parent, int id, bool showText = true)
	{
		GameObject obj = GameView.CreateObject ("UI/Unit/UnitFrame", parent);
		EvolutionBaseDollAction base_doll = CustomGameObject.AddComponentSafe<EvolutionBaseDollAction> (obj);
		base_doll.view = obj.GetComponent<UnitFrameView> ();
		base_doll.enabled = true;
		base_doll._showText = showText;
		base_doll.Load (id);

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

	public override bool ActiveFlag {
		get {
			return unit.IsEvolution;
		}
	}

	/// <summary>
	/// Units that can already evolve, or that are selected for evolution, stay white; all others
	/// use the translucent grey.
	/// </summary>
	public override Color ActiveColor{
		get {
			if (unit.IsEvolution) {
				return Color.white;
			}
			if (unit.IsEvolutionSelect) {
				return Color.white;
			}
			return noActiveColor;
		}
	}

	public override void UpdateNewUI ()
	{
		_unit = null;
		view.plusLabel.text = GetTotalAdd (unit);
		view.levelLabel.text = GetLevelText (unit);

		if (_showText) {
			// A selected unit at max normal level shows empty text if CheckEvol passes and the
			// material caption otherwise. A selected unit below max level shows the level-shortage
			// caption, and an unselected unit shows nothing.
			view.centerText.text = unit.IsEvolutionSelect
				? (unit.IsMaxNormalLv
				   ? MasterUnitEvolutionModels.Instance.CheckEvol (unit.masterUnitId)
				       ? string.Empty
				       : Localization.Get ("ItemConfirm_Window_Detail_Material")
				   : Localization.Get ("LEVEL_LACK")) : string.Empty;
			view.centerText.gameObject.SetActive (!view.centerText.text.IsNullOrEmpty ());
		}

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
		_unit = null;
		ActiveUnit();
	}
}
