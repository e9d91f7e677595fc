/*
 * Unit frame for a battle unit. Load(GameBattleUnit) stores the unit and redraws everything each
 * time, bypassing the base id comparison. It never shows plus text, the power count or the
 * favourite marker.
 */
using UnityEngine;

public class GameBattleUnitDollAction : BaseUnitFrame
{
	protected GameBattleUnit unit;

	public static GameBattleUnitDollAction Create (GameObject parent, GameBattleUnit unit)
	{
		GameObject obj = GameView.CreateObject ("UI/Unit/UnitFrame", parent);
		GameBattleUnitDollAction doll = CustomGameObject.AddComponentSafe<GameBattleUnitDollAction> (obj);
		doll.view = obj.GetComponent<UnitFrameView> ();
		doll.Load (unit);
		return doll;
	}

	public void Load (GameBattleUnit unit)
	{
		this.unit = unit;
		UpdateUI ();
	}

	protected void AddUpdateUI ()
	{
		view.centerText.text = string.Empty;
	}

	protected override void UpdateUI ()
	{
		view.plusLabel.text = string.Empty;
		view.levelLabel.text = GetLevelText (unit.unitLv);

		view.element.spriteName = GameUIDefine.IconElementSpriteKey (unit.element);

		view.centerText.text = string.Empty;
		view.powerCountLabel.gameObject.SetActive (false);
		view.favoriteObj.SetActive (false);

		SetSpriteUnitAndFrame (unit);
		MasterUnitModel mu = unit.masterUnit;
		// With no master unit the stars are hidden; otherwise they show rare out of rareMax.
		if (mu == null) {
			view.rankStars.SetShowAll (false);
		} else {
			view.rankStars.SetRankStars (mu.rare, mu.rareMax);
			view.rankStars.SetShowAll (true);
		}
	}
}
