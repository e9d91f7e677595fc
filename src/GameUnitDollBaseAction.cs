/*
 * Holds a GameUnitModel in bsi and by default draws only its icon and frame. It clears the labels
 * and hides the stars, element, power count and favourite marker; subclasses override UpdateUI to
 * show more.
 */
using UnityEngine;

public class GameUnitDollBaseAction: BaseUnitFrame
{
	protected GameUnitModel bsi;

	public void Load (GameUnitModel unit)
	{
		bsi = unit;
		UpdateUI ();
	}

	protected void AddUpdateUI ()
	{
		view.centerText.text = string.Empty;
	}

	protected override void UpdateUI ()
	{
		view.plusLabel.text = string.Empty;
		view.levelLabel.text = string.Empty;
		view.centerText.text = string.Empty;
		view.powerCountLabel.gameObject.SetActive (false);
		view.favoriteObj.SetActive (false);
		SetSpriteUnitAndFrame (bsi);
		view.rankStars.SetShowAll (false);
		view.element.gameObject.SetActive (false);
	}
}
