/*
 * Drives the party edit page list: it fixes the selected party slot at 1, builds and loads one
 * doll panel per listed unit, and refreshes the list whenever the party status view or the party
 * controller reports a change. A tap on a unit runs CorPartyChange, which either passes null for
 * the selected slot, swaps the unit between two slots through OrganizeParty, or puts it in the
 * selected slot through UpdatePartyUnit. A long press opens the unit detail, and the header back
 * button returns to the unit top screen. Flicks are dropped while a unit detail UI exists or while
 * the main child count is above the count recorded at start.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UniRx;

public class PartyEditPageListAction : UnitPageCommonAction
{
	// パーティにいる数
	protected int childCount;

	// パーティーのステータス
	[SerializeField]
	private UnitPartyStatusAction unitPartyStatus;

	protected override string prefix { get { return "party_edit_page"; } }

	protected override float GetFlickActionPageRateUp()
	{
		return 0.32f;
	}

	protected override float GetFlickActionPageRateDown()
	{
		return 0.2f;
	}

	protected override void StartInit()
	{
		base.StartInit();
		
		// Slot numbers are 1-based, since CorPartyChange indexes the id list with selectUserUnitId
		// - 1; starting at 1 targets the first slot.
		GameValue.selectUserUnitId = 1;

		// パーティのステータス初期化
		if (unitPartyStatus != null)
		{
			unitPartyStatus.UpdateParty();

			// Any change reported by the status view rebuilds the current page list, so the
			// shelves show the new membership.
			unitPartyStatus.callbackPartyChange = () => UpdateNowPageList();
		}

		// パーティにいる数
		childCount = GameCore.instance.GetMainChildCount();

		// ボタンの表示
		UpdateUI();

		// パーティボタン表示変更
		GameCore.instance.LoadC<PartyController>().OnPartyChange.AsObservable().Subscribe(_ =>
		{
			// AddTo ties the subscription to this gameObject, so it is disposed when the page
			// object is destroyed.
			UpdateUI();
		}).AddTo(gameObject);

		// 戻るボタン
		onHeaderBacked = new GameCore.Callback(() =>
		{
			GameCore.instance.StartCoroutine(GameCore.instance.LoadC<UnitController>().Top());
		});
	}

	protected override void StartTrasitionEnd()
	{
		base.StartTrasitionEnd();
	}

	/// <summary>
	/// フリック
	/// </summary>
	protected override void FlickAction()
	{
		if (UserUnitDetailUIAction.instance != null)
		{
			return;
		}

		// childCount is captured once in StartInit; with childCount 3, a current count of 4 or
		// more blocks the flick.
		if (GameCore.instance.GetMainChildCount() >= childCount + 1)
		{
			return;
		}

		flickAction.FlickAction();
	}

	/// <summary>
	/// UI更新処理
	/// </summary>
	public void UpdateUI()
	{
		// 現在のリスト更新
		UpdateNowPageList();

		// ページ初期表示
		InitPage();
	}

	/// <summary>
	/// 棚差し処理
	/// </summary>
	public override GameObject CreateData(int id, int index)
	{
		// 生成、親子関係構築
		GameObject obj = PartyEditDollAction.Create(GetUnitPanel(index), id);

		// Indexにより名前変更
		obj.name = (index % panelCount).ToString();

		// Names repeat with the panel count: with panelCount 5, index 7 is named "2".
		return obj;
	}

	/// <summary>
	/// 棚固有のロード処理
	/// </summary>
	public override void LoadData(GameObject obj, int id)
	{
		obj.GetComponent<PartyEditDollAction>().Load(id);
	}

	/// <summary>
	/// 棚を押した場合の処理
	/// </summary>
	public override void ActionUnitSelect(object param)
	{
		var userUnit = param as UserUnitModel;
		if (userUnit == null)
		{
			return;
		}

		// Started on GameCore rather than on this component, so the coroutine does not run on this
		// page object.
		GameCore.instance.StartCoroutine(CorPartyChange(userUnit));
	}

	/// <summary>
	/// 棚を長押しした場合の処理
	/// </summary>
	public override void ActionUnitSelectLong(object param)
	{
		var userUnit = param as UserUnitModel;
		if (userUnit == null)
		{
			return;
		}
			
		GameCore.instance.StartCoroutine(GameCore.instance.LoadC<UnitController>().Detail(userUnit));
	}

	/// <summary>
	/// パーティー交代処理
	/// </summary>
	private IEnumerator CorPartyChange(UserUnitModel userUnit)
	{
		var party = UserPartyModels.Instance.GetNowSelect();
		if (party != null)
		{
			// The result is the unit's 1-based slot in the party, or -1 when the unit is not in
			// it.
			var partyNum = party.CheckPartyNum(userUnit.id);

			// 既に編成されている場合は入れ替え
			if (partyNum != -1)
			{
				// 同じユニットが押された場合は戻す
				if (partyNum == GameValue.selectUserUnitId)
				{
					// The unit already in the selected slot was tapped: null is passed for that
					// slot and no swap is sent.
					yield return GameCore.instance.LoadC<PartyController>().UpdatePartyUnit(null, GameValue.selectUserUnitId);
					yield break;
				}

				// Example: unit A sits in slot 3 and the selected slot 1 holds B, so list[2]
				// becomes B and list[0] becomes A; if slot 1 is empty, list[2] becomes 0 and A
				// just moves.
				var unit = party.GetMemeber(GameValue.selectUserUnitId);

				// API入力座標
				var list = party.UnitUnitIdList;

				// もしすでに編成しているユニットを編成変更するユニットと入れ替える場合
				if (unit != null)
				{
					// 入れ替え
					list[partyNum - 1] = unit.id;
				}
				else
				{
					// 戻し
					list[partyNum - 1] = 0;
				}

				// 入れ替えるユニットを設定
				list[GameValue.selectUserUnitId - 1] = userUnit.id;

				// Json化
				string addFormationData = JsonObject.JsonEncode(list);

				// 編成変更
				yield return GameCore.instance.LoadC<PartyController>().OrganizeParty(party, string.Empty, addFormationData);
			}
			// 編成されていない場合はパーティ変更
			else
			{
				yield return GameCore.instance.LoadC<PartyController>().UpdatePartyUnit(userUnit, GameValue.selectUserUnitId);
			}
		}
		else
		{
			yield return GameCore.instance.LoadC<PartyController>().UpdatePartyUnit(userUnit, GameValue.selectUserUnitId);
		}
	}

	//---------------------------------------
	// ヘッダーボタン使用設定
	//---------------------------------------
	protected override bool IsHeadDetail { get { return true; } }

	//---------------------------------------
	// フッターボタン使用設定
	//---------------------------------------
	protected override bool IsBottomDetail { get { return false; } }

	// ヘッダー名
	public override string GetTitleName()
	{
		return Localization.Get("UnitEditPageList_Header_Title");
	}
}
