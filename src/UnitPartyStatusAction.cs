/*
 * Drives the party status panel: one doll per member slot under the view's position objects, each
 * slot's total power, and the taps, long presses, arrow buttons and flicks that switch party,
 * select or remove members, open editing or show unit detail. All three factories load the same
 * prefab. The one taking a unit list marks the panel as a fixed list, fills it at once and hides
 * the arrows, so Start returns early and never reads the current party. Otherwise Start fills the
 * panel from the selected party and listens for party changes. Every later refresh goes through
 * UpdateParty, which re-reads the global selection values and reuses the dolls kept in the view's
 * unit list.
 */
using UnityEngine;
using System.Collections.Generic;
using UniRx;

// ユニットステータスのボタン機能
public class UnitPartyStatusAction : MonoBehaviour {

	/// <summary>
	/// Holds the labels, slot positions and doll list that every refresh writes into.
	/// </summary>
	[SerializeField]
	private UnitPartyStatusView view = null;

	/// <summary>
	/// When true, a tap first selects a slot and a second tap on the selected slot asks to remove
	/// that member; when false, a tap opens detail or the edit screen.
	/// </summary>
	[SerializeField]
	private bool isPartyEdit = false;

	/// <summary>
	/// Invoked after each arrow or flick party switch, once the panel has been redrawn.
	/// </summary>
	public System.Action callbackPartyChange = null;

	// フリックアクション
	[SerializeField]
	protected GameFlickAction flickAction = new GameFlickAction();

	/// <summary>
	/// Gates both the flick subscriptions in Start and the per-frame flick polling in Update.
	/// </summary>
	[SerializeField]
	private bool isFlick = true;

	/// <summary>
	/// Cleared by the dungeon and fixed-list factories, so tapping an empty slot does not open
	/// party editing.
	/// </summary>
	protected bool enableEdit = true;

	// 固定ユニットリスト表示中
	private bool isFixedUnitList = false;

	/// <summary>
	/// Default mode: editable, with flicks as set on the prefab.
	/// </summary>
	public static UnitPartyStatusAction Create(GameObject parent) {
		// ユニットステータぱー作成
		GameObject obj = GameView.CreateObject("UI/Unit/UnitStatus", parent);
		UnitPartyStatusAction partyAction = obj.GetComponent<UnitPartyStatusAction>();

		partyAction.enabled = true;

		return partyAction;
	}

	/// <summary>
	/// Same prefab as Create, but with editing turned off so empty slots ignore taps.
	/// </summary>
	public static UnitPartyStatusAction CreateDugeon(GameObject parent)
	{
		GameObject obj = GameView.CreateObject("UI/Unit/UnitStatus", parent);
		UnitPartyStatusAction partyAction = obj.GetComponent<UnitPartyStatusAction>();

		partyAction.enabled = true;
		partyAction.enableEdit = false;

		return partyAction;
	}

	/// <summary>
	/// Builds a read-only panel for a given unit list: no flicks, no party editing, no arrows.
	/// </summary>
	public static UnitPartyStatusAction Create(GameObject parent, List<GameUnitModel> unitList, List<MasterItemModel> itemList) {
		// ユニットステータぱー作成
		GameObject obj = GameView.CreateObject("UI/Unit/UnitStatus", parent);
		UnitPartyStatusAction partyAction = obj.GetComponent<UnitPartyStatusAction>();

		partyAction.isFlick = false;
		partyAction.isPartyEdit = false;
		partyAction.enableEdit = false;
		partyAction.isFixedUnitList = true;

		partyAction.enabled = true;

		// Runs before Start, which skips UpdateParty for a fixed unit list.
		partyAction.UpdatePartyUnit(unitList);

		// Start returns early for a fixed list and never binds the arrows, so they are hidden
		// here.
		if (partyAction.view.arrowRButton) {
			partyAction.view.arrowRButton.SetActive(false);
		}
		if(partyAction.view.arrowLButton) {
			partyAction.view.arrowLButton.SetActive(false);
		}

		return partyAction;
	}

	/// <summary>
	/// The factories set their fields right after instantiation, so those values are in place by
	/// the time Unity calls Start.
	/// </summary>
	protected void Start() {
		if (isFixedUnitList) {
			return;
		}
		UpdateParty();

		// The int bound to each arrow is the step added to the selected party index: +1 for right,
		// -1 for left.
		GameView.UpdateButtonAction(view.arrowRButton, ActionParty, 1, 1);
		GameView.UpdateButtonAction(view.arrowLButton, ActionParty, -1, 1);

		if (isFlick) {
			// フリック範囲変更
			this.flickAction.flickActionAreaDown = 0.68f;
			this.flickAction.flickActionAreaUp = 0.10f;
			this.flickAction.OnFlickLeft.AsObservable().Subscribe(_ => this.ActionParty(1)).AddTo(this.gameObject);
			this.flickAction.OnFlickRight.AsObservable().Subscribe(_ => this.ActionParty(-1)).AddTo(gameObject);
		}
		// Keeps the panel in step with party changes made elsewhere; AddTo ends the subscription
		// when this object is destroyed.
		GameCore.instance.LoadC<PartyController>().OnPartyChange.AsObservable().Subscribe(_ => this.UpdateParty()).AddTo(this.gameObject);
	}

	// Update is called once per frame
	public void Update () {
		// Flick polling pauses while a unit detail screen instance exists, so swipes there do not
		// change the party.
		if (isFlick) {
			// 詳細が表示されている場合は動作させない
			if (UserUnitDetailUIAction.instance != null) {
				return;
			}
			flickAction.FlickAction();
		}
	}

	/// <summary>
	/// Redraws the members, the selected/max party counter and the party equipment block from the
	/// global party selection.
	/// </summary>
	public void UpdateParty() {
		UpdatePartyUnit();

		view.countSelelctLabel.text = GameValue.selectParty.ToString();
		view.countValueLabel.text = UserPartyModel.MaxParty.ToString();

		// 装備オブジェクト作成
		if (view.partyEquipPos != null) {
			// The equipment object is created on the first call; later calls only re-initialise it
			// for the new party index.
			if (view.partyEquip != null) {
				view.partyEquip.Initilaze(GameValue.selectParty);
			} else {
				view.partyEquip = UnitPartyEquipAction.Create(view.partyEquipPos, GameValue.selectParty);
			}
		}
	}

	/// <summary>
	/// パーティユニットの更新
	/// </summary>
	protected void UpdatePartyUnit() {
		// パーティのユニットの数
		int partyUnitCount = UserPartyModel.MaxMember;

		// 現在選択中のパーティ
		UserPartyModel userParty = UserPartyModels.Instance.GetNowSelect();
		// パーティのユニット分ループ
		for (int i = 1; i <= partyUnitCount; i++) {
			// ユーザーのユニットモデル
			UserUnitModel userUnit = null;

			// GetMemeber takes 1-based slots, while the label, position and doll arrays are
			// 0-based, hence i - 1 below.
			if (userParty != null) {
				userUnit = userParty.GetMemeber(i);
			}

			UILabel totalLabel = CustomArray.GetAt(view.unitLabelList, i - 1);
			if (totalLabel != null) {
				// An empty slot gets an empty string, so no stale power value is left behind.
				string totalPower = string.Empty;
				if (userUnit != null) {
					totalPower = GameCalc.UnitTotalPower(userUnit, userParty).ToString();
				}
				totalLabel.text = totalPower;
			}

			// パーティユニットモデルID
			int modelId = -1;
			// Empty slots keep -1 as the model id handed to the doll.
			if (userUnit != null) {
				modelId = userUnit.id;
			}

			GameObject unitPos = CustomArray.GetAt(view.unitPosList, i - 1);
			GameObject unit = CustomList.GetAt(view.unitList, i - 1);
			PartyDollAction unitDollAction = null;
			// The first refresh creates each slot's doll and appends it to the view list, so index
			// i - 1 finds it next time; later refreshes reload the existing doll with the new id.
			if (unit == null) {
				// ユニット作成
				unit = PartyDollAction.Create(unitPos, modelId);
				unitDollAction = CustomGameObject.AddComponentSafe<PartyDollAction>(unit);

				// ユニットリストに追加
				view.unitList.Add(unit);
			} else {
				// ユニット更新
				unitDollAction = CustomGameObject.AddComponentSafe<PartyDollAction>(unit);
				unitDollAction.Load(modelId);
			}
			if (unitDollAction != null) {
				// A tap passes the 1-based slot number to ActionPartySelect; a long press passes
				// the member, or null for an empty slot, which ActionUnitSelectLong ignores.
				GameView.UpdateButtonAction(unitDollAction.ButtonObj, ActionPartySelect, i, 1);
				if(userUnit != null)
					GameView.UpdateLongButtonAction(unitDollAction.ButtonObj, ActionUnitSelectLong, userUnit, 1);
				else
					GameView.UpdateLongButtonAction(unitDollAction.ButtonObj, ActionUnitSelectLong, null, 1);

				// 選択中
				unitDollAction.ActiveSelect(GameValue.selectUserUnitId == i);
			}
		}

		// Restyles the StAllText child beside the slot positions with a fixed offset and a bold
		// 17pt font; unitPosList needs at least one entry and that child must exist.
		GameObject unitTeamText = CustomGameObject.FindChild(view.unitPosList[0].transform.parent.gameObject, "StAllText");
		unitTeamText.transform.localPosition = new Vector3(-283, -84, 0);
		UILabel unitTeamTextLabel = unitTeamText.GetComponent<UILabel>();
		unitTeamTextLabel.fontStyle = FontStyle.Bold;
		unitTeamTextLabel.overflowMethod = UILabel.Overflow.ResizeFreely;
		unitTeamTextLabel.fontSize = 17;
	}

	// 長押し 詳細表示
	public void ActionUnitSelectLong(object param)
	{
		// Anything that is not a user unit, null included, does nothing.
		UserUnitModel userUnit = param as UserUnitModel;
		if (userUnit != null)
		{
			GameCore.instance.StartCoroutine(GameCore.instance.LoadC<UnitController>().Detail(userUnit, null));
		}
	}

	/// <summary>
	/// パーティ一つのユニットの更新
	/// </summary>
	protected void UpdatePartyUnit(List<GameUnitModel> unitList) {
		// Slots are 0-based here and match the view arrays directly; power is computed with no
		// party context.
		for (int i = 0; i < unitList.Count; i++) {
			GameUnitModel unit = CustomList.GetAt(unitList, i);

			UILabel totalLabel = CustomArray.GetAt(view.unitLabelList, i);
			if (totalLabel != null) {
				string totalPower = string.Empty;
				if (unit != null) {
					totalPower = GameCalc.UnitTotalPower(unit, null).ToString();
				}
				totalLabel.text = totalPower;
			}

			GameObject unitPos = CustomArray.GetAt(view.unitPosList, i);
			GameObject modelUnit = CustomList.GetAt(view.unitList, i);
			GameUnitDollAction unitDollAction = null;
			// Same create-once, reload-later reuse of dolls as in the party version.
			if (modelUnit == null) {
				// ユニット作成
				modelUnit = GameUnitDollAction.Create(unitPos, unit);
				unitDollAction = CustomGameObject.AddComponentSafe<GameUnitDollAction>(modelUnit);

				// ユニットリストに追加
				view.unitList.Add(modelUnit);
			} else {
				// ユニット更新
				unitDollAction = CustomGameObject.AddComponentSafe<GameUnitDollAction>(modelUnit);
				unitDollAction.Load(unit);
			}
			if (unitDollAction != null) {
				// The lambda captures this iteration's unit; a tap opens its detail in assist-unit
				// mode, and a null unit does nothing.
				GameView.UpdateButtonAction(unitDollAction.ButtonObj, new GameCore.Callback(() => {
					if (unit != null)
					{
						GameCore.instance.StartCoroutine(
							GameCore.instance.LoadC<UnitController>().Detail(
								unit,
								null,
								UnitController.DetailParam.AssitsUnit));
					}
				}));
			}
		}
	}

	/// <summary>
	/// パーティ変更
	/// param	int 移動の増減
	/// </summary>
	public void ActionParty(System.Object param) {
		// The param is the boxed step from an arrow or flick, e.g. selectParty 2 with step -1
		// becomes 1.
		int move = (int)param;

		GameValue.selectParty += move;
		UpdateParty();

		if (callbackPartyChange != null) {
			callbackPartyChange();
		}
	}

	// パーティセレクト時の動作
	public void ActionPartySelect(System.Object param) {
		// The param carries the 1-based slot number.
		if (isPartyEdit) {
			// A second tap on the already selected slot asks to remove that member, if any; a tap
			// on another slot only moves the selection.
			if (int.Parse(param.ToString()) == GameValue.selectUserUnitId) {
				// 現在選択中のパーティ
				UserPartyModel userParty = UserPartyModels.Instance.GetNowSelect();
				UserUnitModel userUnit = null;
				if (userParty != null)
					userUnit = userParty.GetMemeber(GameValue.selectUserUnitId);
				
				if (userUnit != null) {
					GameCore.instance.StartCoroutine(GameCore.instance.LoadC<PartyController>().RemoveConfirm(userUnit, UserPartyModels.Instance.GetNowSelect()));
				}
			} else {
					GameValue.selectUserUnitId = int.Parse(param.ToString());
			}
			// Redraw so the selection highlight follows the new choice.
			UpdateParty();
		} else {
			// 現在選択中のパーティ
			UserPartyModel userParty = UserPartyModels.Instance.GetNowSelect();
			UserUnitModel userUnit = null;
			if (userParty != null)
				userUnit = userParty.GetMemeber((int)param);

			// An empty slot opens party editing only when editing is enabled; a filled slot opens
			// its detail.
			if (userUnit == null) {
				if (enableEdit) {
					// メンバー編集
					GameCore.instance.StartCoroutine(GameCore.instance.LoadC<PartyController>().Edit());
				}
			} else {
				// ユニット詳細
				GameCore.instance.StartCoroutine(GameCore.instance.LoadC<UnitController>().Detail(userUnit, null));
			}
		}
	}

	/// <summary>
	/// Returns early when the view has no campaign marks.
	/// </summary>
	public void SetCampaignUnit(List<InfoCampaignUnitModel> list) {
		if(view.campaignUnitIconLIst == null || view.campaignUnitIconLIst.Length <= 0) {
			return;
		}
		// パーティのユニットの数
		int partyUnitCount = UserPartyModel.MaxMember;

		// 現在選択中のパーティ
		UserPartyModel userParty = UserPartyModels.Instance.GetNowSelect();
		// パーティのユニット分ループ
		for (int i = 1; i <= partyUnitCount; i++) {
			// ユーザーのユニットモデル
			UserUnitModel userUnit = null;

			if (userParty != null) {
				userUnit = userParty.GetMemeber(i);
			}
			GameObject campaignUnitIcon = CustomArray.GetAt(view.campaignUnitIconLIst, i - 1) as GameObject;
			if(campaignUnitIcon != null) {
				if(userUnit != null) {
					// Find returns null when no campaign entry matches the member's master unit
					// id, which hides the mark.
					InfoCampaignUnitModel infoCamp = list.Find(x => x.MasterUnit.id == userUnit.masterUnitId);
					campaignUnitIcon.SetActive(infoCamp != null);
				} else {
					// Empty slots never show a mark.
					campaignUnitIcon.SetActive(false);
				}
			}
		}
	}
}
