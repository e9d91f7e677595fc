/*
 * Unit frame that previews a user unit after evolution. The stars, icon and frame come from the
 * matching MasterUnitEvolutionModel, while the plus text and favourite marker come from the user
 * unit. It overrides UpdateUI directly, so every Load is a full redraw.
 */
using UnityEngine;

public class EvolutionInfoDollAction: BaseUnitFrame
{
	private UserUnitModel _unit;
	private MasterUnitEvolutionModel _evol;

	public static GameObject Create (GameObject parent, int id)
	{
		GameObject obj = GameView.CreateObject ("UI/Unit/UnitFrame", parent);
		EvolutionInfoDollAction base_doll = CustomGameObject.AddComponentSafe<EvolutionInfoDollAction> (obj);
		base_doll.view = obj.GetComponent<UnitFrameView> ();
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

	/// <summary>
	/// Found by the user unit's masterUnitId; unlike _unit, this cache is not cleared in UpdateUI,
	/// so the first lookup is reused.
	/// </summary>
	private MasterUnitEvolutionModel evol {
		get {
			if (_evol == null) {
				_evol = MasterUnitEvolutionModels.Instance.Find (x => x.masterUnitId == unit.masterUnitId);
			}
			return _evol;
		}
	}

	protected void AddUpdateUI ()
	{
		view.centerText.text = string.Empty;
	}

	protected override void UpdateUI ()
	{
		_unit = null;
		view.plusLabel.text = GetTotalAdd (unit);
		// The level text is fixed: the evolution level caption followed by a bold red 1.
		view.levelLabel.text = "[b]"+Localization.Get ("Character_LvSt_Evolution") + "[FF0000]1[-][/b]";
		view.centerText.text = string.Empty;

		view.element.spriteName = GameUIDefine.IconElementSpriteKey (unit.element);

		view.powerCountLabel.gameObject.SetActive (powerUpcount() > 0);
		view.powerCountLabel.text = "[FF0000]"+powerUpcount()+"[-]";

		view.favoriteObj.SetActive (unit.favorite > 0);

		SetSpriteUnitAndFrame (evol,unit);
		view.rankStars.SetRankStars (evol.EvolutionUnit.rare, evol.EvolutionUnit.rareMax);
		view.rankStars.SetShowAll(true);
	}

	/// <summary>
	/// Maps the current power-up count to the preview value: 3 or more gives 1, and anything lower
	/// gives 0.
	/// </summary>
	private int powerUpcount()
	{
		int count = unit.powerUpCount;
		if (count >= 3) {
			count = 1;
		} else {
			count = 0;
		}

		return count;
	}
}
