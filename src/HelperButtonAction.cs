/*
 * A button for one helper unit, made from a prefab by one of two factories. Both store the unit,
 * fill the player name, title, status and friend mark, place a doll whose frame opens the unit
 * detail screen, and show friend points. Create returns the component and runs the virtual
 * UpdateUI. CreateForConfirm returns the object and runs UpdateConfirmUI.
 */
using UnityEngine;

public class HelperButtonAction : BaseHelperButtonAction {
	private GameUnitModel _gameUnit;
	public static HelperButtonAction Create(GameObject parent, GameUnitModel unit) {
		// A null unit gives null and creates no object.
		if (unit == null) return null;
		var obj = GameView.CreateObject("UI/World/ButtonHelper", parent);
		var act = obj.AddComponentSafe<HelperButtonAction>();
		// Sets up the base view before UpdateUI fills its labels.
		act.SetBaseView();
		act._gameUnit = unit;
		act.UpdateUI();
		act.FriendPointShow(true);
		return act;
	}

	public static GameObject CreateForConfirm(GameObject parent, GameUnitModel unit) {
		if (unit == null) return null;
		var obj = GameView.CreateObject("UI/World/ButtonHelper", parent);
		var act = obj.AddComponentSafe<HelperButtonAction>();
		act._gameUnit = unit;
		act.SetBaseView();
		act.UpdateConfirmUI();
		act.FriendPointShow(true);
		return obj;
	}

	public GameObject Button { get { return this.gameObject; } }

	protected GameUnitModel gameUnit { get { return _gameUnit; } }

	/// <summary>
	/// Does the same steps as UpdateUI but is not virtual, so a subclass override of UpdateUI
	/// leaves the confirm button unchanged.
	/// </summary>
	public void UpdateConfirmUI()
	{
		var dollObj = HelperDollAction.Create(UnitDollPosObj, gameUnit);

		PlayerNameLabel.text = gameUnit.playerName;
		if (baseView.degreeName != null)
		{
			baseView.degreeName.text = gameUnit.TitleName;
		}

		// unitステータス
		SetUnitStatus(gameUnit);

		// フレンドマークの設定
		SetFirnd(gameUnit);

		var frame = dollObj.GetComponent<BaseUnitFrame>();
		if (frame != null)
		{
			// The click handler reads gameUnit when it fires and starts the unit detail coroutine
			// on GameCore.
			GameView.UpdateButtonAction( frame.ButtonObj, () => { GameCore.instance.StartCoroutine(GameCore.instance.LoadC<UnitController>().Detail(gameUnit));});
		}
	}

	/// <summary>
	/// Virtual so that subclasses can change how the list button is filled.
	/// </summary>
	public virtual void UpdateUI()
	{
		var dollObj = HelperDollAction.Create(UnitDollPosObj, gameUnit);

		PlayerNameLabel.text = gameUnit.playerName;
		if (baseView.degreeName != null)
		{
			baseView.degreeName.text = gameUnit.TitleName;
		}

		// unitステータス
		SetUnitStatus(gameUnit);

		// フレンドマークの設定
		SetFirnd(gameUnit);

		var frame = dollObj.GetComponent<BaseUnitFrame>();
		if (frame != null)
		{
			GameView.UpdateButtonAction( frame.ButtonObj, () => { GameCore.instance.StartCoroutine(GameCore.instance.LoadC<UnitController>().Detail(gameUnit));});
		}
	}
}
