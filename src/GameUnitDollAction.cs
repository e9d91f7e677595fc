/*
 * Full unit frame for a GameUnitModel, building on the bsi field and Load from
 * GameUnitDollBaseAction. Its UpdateUI shows the blank-slot look when bsi is null, and otherwise
 * the unit's plus text, level, element, power count, icon and stars.
 */
using UnityEngine;

public class GameUnitDollAction : GameUnitDollBaseAction
{
	public static GameObject Create (GameObject parent, GameUnitModel unit)
	{
		GameObject obj = GameView.CreateObject ("UI/Unit/UnitFrame", parent);
		GameUnitDollAction doll = CustomGameObject.AddComponentSafe<GameUnitDollAction> (obj);
		doll.view = obj.GetComponent<UnitFrameView> ();
		doll.Load (unit);
		return obj;
	}

	protected override void UpdateUI ()
	{
		if (bsi != null) {
			UpdateUnit ();
		} else {
			UpdateBlank ();
		}
	}

	protected void UpdateUnit ()
	{
		view.plusLabel.text = GetTotalAdd (bsi);
		view.levelLabel.text = GetLevelText (bsi);
		view.centerText.text = string.Empty;

		view.element.spriteName = GameUIDefine.IconElementSpriteKey (bsi.element);

		view.powerCountLabel.text = bsi.powerUpCount.ToString ();
		view.powerCountLabel.gameObject.SetActive (bsi.powerUpCount > 0);
		// The favourite marker is always off for this model.
		view.favoriteObj.SetActive (false);

		SetSpriteUnitAndFrame (bsi);
		view.rankStars.SetRankStars (bsi.rare, bsi.rareMax);
		view.rankStars.SetShowAll(true);
	}
}
