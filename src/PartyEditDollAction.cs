/*
 * Unit frame for the party-edit list, using the base new/keep split with the cached unit cleared
 * before each redraw. UpdateNewUI fills all unit fields and then runs UpdateKeepUI. UpdateKeepUI
 * sets the party caption and tint and starts a poll that keeps the favourite marker in step with
 * the model.
 */
using System;
using UnityEngine;
using UniRx;

public class PartyEditDollAction: BaseUnitFrame
{
	private UserUnitModel _unit;

	public static GameObject Create (GameObject parent, int id)
	{
		GameObject obj = GameView.CreateObject ("UI/Unit/UnitFrame", parent);
		PartyEditDollAction base_doll = CustomGameObject.AddComponentSafe<PartyEditDollAction> (obj);
		base_doll.view = obj.GetComponent<UnitFrameView> ();
		base_doll.enabled = true;
		base_doll.Load (id);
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
	public override bool ActiveFlag {
		get {
			return true;
		}
	}

	protected override void UpdateUI ()
	{
		_unit = null;
		base.UpdateUI ();
	}

	public override void UpdateNewUI ()
	{
		view.plusLabel.text = GetTotalAdd (unit);
		view.levelLabel.text = GetLevelText (unit);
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
		// The caption shows the localized PARTY text only while the unit is in the current party.
		view.centerText.text = UserPartyModels.Instance.CheckUnitNowParty(unit.id) ? Localization.Get("PARTY") : string.Empty;
		view.centerText.gameObject.SetActive (!view.centerText.text.IsNullOrEmpty ());
		ActiveUnit ();

		// Re-reads the favourite flag every 1.5 seconds; AddTo(this) disposes the subscription
		// when this component is destroyed.
		Observable.Interval(TimeSpan.FromSeconds(1.5f)).Subscribe (_ => {
			if(unit == null){
				return;
			}
			view.favoriteObj.SetActive(unit.favorite > 0);
		}).AddTo(this);
	}
}
