/*
 * Base component for unit-frame UI: it holds the UnitFrameView references, draws a unit's icon,
 * frame, level and plus text, and listens for favourite changes. Subclasses load a unit by id
 * through Load or through their own Load overloads. They then override UpdateUI, or the
 * UpdateNewUI/UpdateKeepUI pair, to fill the view. UpdateUI compares id with tempId to tell a
 * newly shown unit from a redraw of the same one. ActiveFlag and ActiveColor decide the icon tint
 * that ActiveUnit applies. Every SetSpriteUnitAndFrame overload that draws the icon goes through
 * SetSpriteUnit, which assigns the atlas and sprite name.
 */
using System;
using UnityEngine;
using UniRx;

public class BaseUnitFrame : MonoBehaviour
{
	/// <summary>
	/// Tint for inactive icons: mid grey (128/255 per channel) at alpha 150/255, so the icon is
	/// both dimmed and partly transparent.
	/// </summary>
	protected static readonly Color noActiveColor = new Color (128f / 255f, 128f / 255f, 128f / 255f, 150f / 255f);
	[SerializeField]
	protected UnitFrameView view;

	protected int id = -1;
	
	/// <summary>
	/// Id last drawn by UpdateNewUI; UpdateUI compares it with id to choose a full or a partial
	/// redraw.
	/// </summary>
	protected int tempId = -1;

	public UISprite BatchSprite {
		get {
			return view.batch;
		}
	}

	public GameObject ButtonObj {
		get {
			return view.buttonObj;
		}
	}

	/// <summary>
	/// The factory Create methods assign view and call Load before Unity runs Start, so the
	/// GetComponent fallback covers frames whose view was not set beforehand. AddTo(gameObject)
	/// disposes the favourite subscription when the object is destroyed.
	/// </summary>
	protected virtual void Start ()
	{
		if (view == null)
			view = gameObject.GetComponent<UnitFrameView> ();
		GameCore.instance.LoadC<UnitController>().onFavariteChange
			.AsObservable()
			.Subscribe(a => CallbackFavorite(a))
			.AddTo(gameObject);
	}

	public virtual bool ActiveFlag {
		get {
			return true;
		}
	}

	public virtual Color ActiveColor {
		get {
			return ActiveFlag ? Color.white : noActiveColor;
		}
	}

	/// <summary>
	/// The id is stored first because UpdateUI reads it to compare against tempId.
	/// </summary>
	public void Load (int id)
	{
		this.id = id;
		UpdateUI ();
	}

	public void ActiveSelect (bool value)
	{
		view.selectObj.SetActive (value);
	}
	
	/// <summary>
	/// Example: Load(5) then Load(5) runs UpdateNewUI, then UpdateKeepUI; a later Load(7) runs
	/// UpdateNewUI again. A fresh frame loaded with -1 takes the keep branch, because tempId also
	/// starts at -1.
	/// </summary>
	protected virtual void UpdateUI ()
	{
		if (id == tempId) {
			UpdateKeepUI ();
		} else {
			tempId = id;
			UpdateNewUI ();
		}
	}

	/// <summary>
	/// Empty-slot look: clears every label, hides the stars, favourite marker, power count, icon
	/// and element, and resets the frame sprite to the key for element 1.
	/// </summary>
	protected virtual void UpdateBlank ()
	{
		view.plusLabel.text = string.Empty;
		view.levelLabel.text = string.Empty;
		view.centerText.text = string.Empty;
		view.powerCountLabel.text = string.Empty;
		view.rankStars.SetShowAll (false);
		view.favoriteObj.SetActive (false);
		view.powerCountLabel.gameObject.SetActive (false);
		view.unitIcon.gameObject.SetActive (false);
		view.element.gameObject.SetActive (false);
		GameView.UpdateAllSprite (view.unitFrame.gameObject, GameUIDefine.UnitElementFrameSpriteKey (1));
	}

	/// <summary>
	/// Tints the icon with ActiveColor, then sets the batch badge back to white, leaving the badge
	/// untinted.
	/// </summary>
	protected void ActiveUnit ()
	{
		Color color = ActiveColor;

		GameView.UpdateColor (view.unitIcon.gameObject, color);
		GameView.UpdateAllColor (view.batch.gameObject, Color.white, false);
	}

	public virtual void UpdateNewUI ()
	{
	}

	public virtual void UpdateKeepUI ()
	{
	}

	protected void SetSpriteUnitAndFrame (UserUnitModel unit)
	{
		GameView.UpdateAllSprite (view.unitFrame.gameObject, GameUIDefine.UnitElementFrameSpriteKey (unit.element));
		UISprite uiSprite = view.unitIcon;
		if (uiSprite != null) {
			SetSpriteUnit (uiSprite, unit.masterUnit.unitAtlas, unit.masterUnit.imageId, unit.masterUnit);
		}
	}

	/// <summary>
	/// With isSetColor false the icon keeps its current colour. With it true, bookFlg 2 gives
	/// white, 1 gives gray and any other value gives black. isFullAll switches to the full atlas
	/// and unitFullSpriteKey.
	/// </summary>
	protected void SetSpriteUnitAndFrame (MasterUnitModel unit, bool isSetColor = true, bool isFullAll = false)
	{
		GameView.UpdateAllSprite (view.unitFrame.gameObject, GameUIDefine.UnitElementFrameSpriteKey (unit.element));
		UISprite uiSprite = view.unitIcon;
		if (uiSprite != null) {
			if (isFullAll) {
				SetSpriteUnit (uiSprite, unit.unitFullAtlas, unit.unitFullSpriteKey, unit);
			}else{
				SetSpriteUnit (uiSprite, unit.unitAtlas, unit.imageId, unit);
			}
			if (isSetColor) {
				if (unit.bookFlg == 2) {
					GameView.UpdateAllColor (uiSprite.gameObject, Color.white, false);
				} else if (unit.bookFlg == 1) {
					GameView.UpdateAllColor (uiSprite.gameObject, Color.gray, false);
				} else {
					GameView.UpdateAllColor (uiSprite.gameObject, Color.black, false);
				}
			}
		}
	}

	/// <summary>
	/// Sets only the icon; the frame sprite is left as it was.
	/// </summary>
	protected void SetSpriteUnitAndFrame (MasterEnemyModel unit)
	{
		UISprite uiSprite = view.unitIcon;
		if (uiSprite != null) {
			SetSpriteUnit (uiSprite, unit.masterUnit.unitAtlas, unit.masterUnit.imageId, unit.masterUnit);
		}
	}

	protected void SetSpriteUnitAndFrame (GameBattleUnit unit)
	{
		GameView.UpdateAllSprite (view.unitFrame.gameObject, GameUIDefine.UnitElementFrameSpriteKey (unit.element));
		UISprite uiSprite = view.unitIcon;
		if (uiSprite != null) {
			SetSpriteUnit (uiSprite, unit.uiAtlas, unit.masterUnit.imageId, unit.masterUnit);
		}
	}

	protected void SetSpriteUnitAndFrame (GameUnitModel unit)
	{
		GameView.UpdateAllSprite (view.unitFrame.gameObject, GameUIDefine.UnitElementFrameSpriteKey (unit.element));
		UISprite uiSprite = view.unitIcon;
		if (uiSprite != null) {
			SetSpriteUnit (uiSprite, unit.uiUnitAtlas, unit.masterUnit.imageId, unit.masterUnit);
		}
	}

	/// <summary>
	/// The frame follows the pre-evolution unit's element while the icon shows the evolution
	/// result, gray unless the result's bookFlg is 2.
	/// </summary>
	protected void SetSpriteUnitAndFrame (MasterUnitEvolutionModel evol,UserUnitModel unit)
	{
		GameView.UpdateAllSprite (view.unitFrame.gameObject, GameUIDefine.UnitElementFrameSpriteKey (evol.MasterUnit.element));
		UISprite uiSprite = view.unitIcon;
		if (uiSprite != null) {
			SetSpriteUnit (uiSprite, evol.EvolutionUnit.unitAtlas, evol.EvolutionUnit.imageId, evol.EvolutionUnit);
			uiSprite.color = Color.gray;
			if (evol.EvolutionUnit.bookFlg == 2) {
				uiSprite.color = Color.white;
			}
		}
	}

	/// <summary>
	/// Uses unit.unitSpriteKey whenever a master unit is given; imageId builds the key only when
	/// unit is null.
	/// </summary>
	private void SetSpriteUnit (UISprite uiSprite, INGUIAtlas atlas, int imageId,MasterUnitModel unit)
	{
		string spriteName;
		if (unit != null) {
			spriteName = unit.unitSpriteKey;
		} else {
			spriteName = GameUIDefine.UnitSpriteKey (imageId);
		}
		SetSpriteUnit(uiSprite, atlas, spriteName, unit);
	}

	/// <summary>
	/// Activates the icon object even when the atlas is null. The sprite name and MakePixelPerfect,
	/// which resizes the sprite to its native size, are applied only once an atlas is assigned.
	/// </summary>
	private void SetSpriteUnit (UISprite uiSprite, INGUIAtlas atlas, string spriteName, MasterUnitModel unit)
	{
		if (uiSprite == null) {
			return;
		}
		view.unitIcon.gameObject.SetActive (true);
		uiSprite.atlas = atlas;
		if (uiSprite.atlas != null) {
			uiSprite.spriteName = spriteName;
			uiSprite.MakePixelPerfect ();
		}
	}

	/// <summary>
	/// Receives every favourite change; frames showing other ids ignore it.
	/// </summary>
	protected virtual void CallbackFavorite (UserUnitModel unit)
	{
		if (unit == null) {
			return;
		}
		if (id != unit.id) {
			return;
		}
		view.favoriteObj.SetActive (unit.IsFavorite);
	}

	public void OnDragScrollView ()
	{
		if (view.buttonScrollView != null) {
			view.buttonScrollView.enabled = true;
		}
	}

	protected string GetTotalAdd (InterfaceModel unit)
	{
		return GetTotalAdd (unit.totalPlus);
	}

	/// <summary>
	/// Zero or negative gives empty text. For example, 3 gives "[i][b][00FF00]＋3[-][/b][/i]":
	/// green, bold, italic NGUI markup with a full-width plus sign.
	/// </summary>
	protected string GetTotalAdd (int plus)
	{
		return (plus <= 0) ? string.Empty : string.Format ("[i][b][00FF00]＋{0}[-][/b][/i]", plus);
	}

	protected string GetLevelText (InterfaceModel unit)
	{
		return GetLevelText (unit.lv);
	}

	/// <summary>
	/// Fills the localized Character_LvSt template with the level number.
	/// </summary>
	protected string GetLevelText (int num)
	{
		return string.Format (Localization.Get ("Character_LvSt"), num);
	}
}
