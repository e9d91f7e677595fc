/*
 * Unit frame for a battle result, drawing a GameBattleUnit with the stars hidden and no plus text.
 * The level comes from the user unit whose id equals the battle unit's masterId. UpdateUILv lets a
 * caller replace that level text afterwards.
 */
using UnityEngine;

public class ResultUnitDollAction : BaseUnitFrame
{
	protected GameBattleUnit unit;

	public static ResultUnitDollAction Create (GameObject parent, GameBattleUnit unit)
	{
		GameObject obj = GameView.CreateObject ("UI/Unit/UnitFrame", parent);
		ResultUnitDollAction doll = CustomGameObject.AddComponentSafe<ResultUnitDollAction> (obj);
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
		// Looked up by unit.masterId; the result's lv feeds the level label.
		UserUnitModel m = UserUnitModel.FindId (unit.masterId);
		view.plusLabel.text = string.Empty;
		UpdateUILv (m.lv);

		view.element.spriteName = GameUIDefine.IconElementSpriteKey (unit.element);

		view.centerText.text = string.Empty;
		view.powerCountLabel.gameObject.SetActive (false);
		view.favoriteObj.SetActive (false);

		SetSpriteUnitAndFrame (unit);
		view.rankStars.SetShowAll (false);
	}
	public void UpdateUILv(int level){
		view.levelLabel.text = GetLevelText(level);
	}
}
