/*
 * Builds automatic party setups and sends them through PartyController. AutoPartyItemChange
 * filters equippable items, sorts them by a chosen stat and fills slots greedily within the user's
 * equip cost and slot limit. AutoPartyUnitChange picks members with GenerateAutoParty or, for the
 * Auto type, GenerateRandomAutoParty. SetAutoPartyAll runs the unit change and then the item
 * change. Each coroutine's last yielded int serves as its result, and -1 or lower means failure.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class EquipController : CommonController
{
	/// <summary>
	/// Stat selectors for the automatic sorts. Any value outside 1 to 5, including Total and Auto,
	/// sorts by overall value; Auto also switches member selection to the rarity-based ordering.
	/// </summary>
	public class AutoEquipType
	{
		//全
		public const int Total = 0;
		//HP
		public const int Hp = 1;
		//攻撃
		public const int Atk = 2;
		//防御
		public const int Def = 3;
		//魔防
		public const int Mdf = 4;
		//魔法攻撃
		public const int Mat = 5;

		//シャッフル
		public const int Auto = 9;
	}

	//リーダー装備
	public IEnumerator AutoPartyItem()
	{
		GameCore.instance.ActiveClick(false);
		EquipPartyAutoWindowAction.Create(GameCore.instance.Main, 1000);
		yield return null;
		GameCore.instance.ActiveClick(true);
	}

	//リーダー装備通信
	public IEnumerator AutoPartyItemChange(UserPartyModel party, int type = AutoEquipType.Total, bool isRetry = true)
	{
		// A null party yields -1, which callers read as this coroutine's failure result.
		if (party == null)
		{
			yield return -1;
			yield break;
		}
		GameCore.instance.ActiveClick(false);
		//装備の基礎状態
		int maxEquip = MasterDefineModel.MaxPartyEquipItem();
		//使えるアイテムだけにする
		List<UserItemModel> itemList = new List<UserItemModel>(UserItemModels.Instance.GetEquipUserItem());
		List<UserUnitModel> unitList = party.GetMemberList();
		// Keeps items that at least one member's element can equip. With no members, every item is
		// kept.
		itemList = itemList.FindAll(x => {
			if (CustomList.IsEmpty(unitList)) return true;
			foreach(UserUnitModel uum in unitList)
			{
				bool isEquip = x.MasterItem.IsEnableEquip(uum.masterUnit.element);
				if (isEquip) return true;
			}
			return false;
		});
		//コスト順に並び替え
		itemList.Sort(delegate (UserItemModel x, UserItemModel y)
		{
			// Items sort by the selected stat, descending, with ties broken by ascending
			// masterItemId so equal items keep a fixed order.
			int costSort = 0;
			switch (type)
			{
				case AutoEquipType.Hp:
					costSort = y.MasterItem.AddHp - x.MasterItem.AddHp;
					break;
				case AutoEquipType.Atk:
					costSort = y.MasterItem.AddAtk - x.MasterItem.AddAtk;
					break;
				case AutoEquipType.Mat:
					costSort = y.MasterItem.AddMat - x.MasterItem.AddMat;
					break;
				case AutoEquipType.Def:
					costSort = y.MasterItem.AddDef - x.MasterItem.AddDef;
					break;
				case AutoEquipType.Mdf:
					costSort = y.MasterItem.AddMdf - x.MasterItem.AddMdf;
					break;
				default:
					costSort = y.TotalValues() - x.TotalValues();
					break;
			}
			if (costSort != 0) return costSort;
			return x.masterItemId - y.masterItemId;
		});
		//使用確定リスト
		List<UserItemModel> equipItemList = new List<UserItemModel>();
		int maxCost = UserModel.myUser.equipCost;
		int nowCost = 0;
		//使用数
		int equipNum = 0;
		//確定リストの追加
		foreach (var sub in itemList)
		{
			// Each copy is added while the total cost stays within equipCost. With equipCost 10,
			// an item of cost 4 and count 3 adds two copies (4, then 8); the third would reach 12,
			// so the next item is tried, where one of cost 2 fills to 10. Filling ends once
			// maxEquip items are chosen.
			if (sub == null) continue;
			//アイテムの数分集積します
			for (int i = 0; i < sub.count; i++)
			{
				int newCost = (sub.MasterItem.cost) + nowCost;
				//リストコスト以下なら格納しOK
				if (newCost <= maxCost)
				{
					equipItemList.Add(sub);
					++equipNum;
					nowCost = newCost;
					//最大数に到達したら、終了
					if (equipNum >= maxEquip)
					{
						break;
					}
				}
				else {
					break;
				}
			}
			//最大数に到達したら、終了
			if (equipNum >= maxEquip)
			{
				break;
			}
		}
		yield return null;
		//超過分は削除
		while (equipItemList.Count > MasterDefineModel.MaxPartyEquipItem())
		{
			equipItemList.RemoveAt(equipItemList.Count - 1);
		}
		List<int> idList = new List<int>();
		foreach (var sub in equipItemList)
		{
			// Each chosen copy adds its user item id, so an item picked twice appears twice.
			idList.Add(sub.id);
		}
		//ここで通信
		string data = JsonObject.JsonEncode(idList);
		//一部関数が返されるので注意すること
		var corChange = GameCore.instance.LoadC<PartyController>().PartyChangeEquip(party, data, isRetry);
		yield return corChange;
		GameCore.instance.ActiveClick(true);
		// Input is unblocked before the final yield, which passes PartyChangeEquip's int result on
		// as this coroutine's result.
		yield return CustomIEnumrator.CurrentCast<int>(corChange);
	}

	//リーダー変更
	public IEnumerator AutoPartyUnitChange(UserPartyModel party, int type)
	{
		if (party == null)
		{
			yield return -1;
			yield break;
		}
		GameCore.instance.ActiveClick(false);
		// The Auto type uses the rarity-based ordering; every other type uses the stat-based one.
		string partyJson = (type == AutoEquipType.Auto) ? GenerateRandomAutoParty() : GenerateAutoParty(type);
		//一部関数が返されるので注意すること
		var corChange = GameCore.instance.LoadC<PartyController>().OrganizeParty(party.number, 1, null, partyJson, false);
		yield return corChange;
		GameCore.instance.ActiveClick(true);
		yield return CustomIEnumrator.CurrentCast<int>(corChange);
	}

	//リーダー自動編成
	public IEnumerator AutoPartyAll()
	{
		GameCore.instance.ActiveClick(false);
		AutoPartyAllWindowAction.Create(GameCore.instance.Main, 1000);
		yield return null;
		GameCore.instance.ActiveClick(true);
	}

	//自動編成の生成
	private string GenerateAutoParty(int type)
	{
		// Units sort by the stat for type, descending. The first unit of each masterUnitId is kept
		// until MaxMember are chosen.
		List<UserUnitModel> capableUnitList = UserUnitModels.Instance.List();
		capableUnitList.Sort(delegate (UserUnitModel a, UserUnitModel b)
		{
			int sortFactor = 0;
			switch (type)
			{
				case AutoEquipType.Hp:
					sortFactor = GameCalc.FixedUnitHp(b, -1) - GameCalc.FixedUnitHp(a, -1);
					break;
				case AutoEquipType.Atk:
					sortFactor = GameCalc.FixedUnitAtk(b, -1) - GameCalc.FixedUnitAtk(a, -1);
					break;
				case AutoEquipType.Mat:
					sortFactor = GameCalc.FixedUnitMat(b, -1) - GameCalc.FixedUnitMat(a, -1);
					break;
				case AutoEquipType.Def:
					sortFactor = GameCalc.FixedUnitDef(b, -1) - GameCalc.FixedUnitDef(a, -1);
					break;
				case AutoEquipType.Mdf:
					sortFactor = GameCalc.FixedUnitMdf(b, -1) - GameCalc.FixedUnitMdf(a, -1);
					break;
				default:
					sortFactor = b.GetTotalpower() - a.GetTotalpower();
					break;
			}
			return sortFactor;
		});
		List<int> checkList = new List<int>();
		List<UserUnitModel> unitList = new List<UserUnitModel>();
		foreach (UserUnitModel uum in capableUnitList)
		{
			if (!checkList.Contains(uum.masterUnitId))
			{
				unitList.Add(uum);
				checkList.Add(uum.masterUnitId);
			}
			//5人見つけたら、処理終了
			if (unitList.Count >= UserPartyModel.MaxMember)
			{
				break;
			}
		}

		//jsonデータの生成
		string[] unitIds = new string[UserPartyModel.MaxMember];
		// Unfilled slots are padded with -1, so with MaxMember 5 and three units the result looks
		// like [12,7,30,-1,-1].
		for (int i = 0; i < UserPartyModel.MaxMember; ++i)
		{
			if (i <= unitList.Count - 1)
			{
				unitIds[i] = unitList[i].id.ToString();
			}
			else
			{
				unitIds[i] = "-1";
			}
		}
		return "[" + string.Join(",", unitIds) + "]";
	}

	//おまかせ自動編成の生成
	private string GenerateRandomAutoParty()
	{
		List<UserUnitModel> capableUnitList = UserUnitModels.Instance.List();
		//レア度が１・２のキャラだけは後ろに並べる
		capableUnitList.Sort(delegate (UserUnitModel a, UserUnitModel b)
		{
			//レア度が2以下だったら後ろへ
			if (a.rare <= 2 && b.rare > 2) return 1;
			// Rarity 2 or lower sorts after every higher rarity. Within a group, priority is
			// rareMax plus rare times 10 plus floored power over 10, plus 100 with a voice. For
			// example, rareMax 5, rare 4 and power 1234 give 5 + 40 + 123 = 168, or 268 with a
			// voice. Ties put the higher masterUnitId first.
			if (b.rare <= 2 && a.rare > 2) return -1;
			//レア度と戦闘力から優先度を算出
			int aa = a.rareMax + (a.rare * 10) + (int)(Mathf.Floor(a.GetTotalpower() / 10.0f));
			int bb = b.rareMax + (b.rare * 10) + (int)(Mathf.Floor(b.GetTotalpower() / 10.0f));
			//ボイスがあったら優先度を上げる
			if (MasterUnitVoiceModels.Instance.FindId(a.masterUnitId) != null) aa += 100;
			if (MasterUnitVoiceModels.Instance.FindId(b.masterUnitId) != null) bb += 100;
			return (bb == aa) ? (b.masterUnitId - a.masterUnitId) : (bb - aa);
		});
		List<int> checkList = new List<int>();
		List<UserUnitModel> unitList = new List<UserUnitModel>();
		foreach (UserUnitModel uum in capableUnitList)
		{
			if (!checkList.Contains(uum.masterUnitId))
			{
				unitList.Add(uum);
				checkList.Add(uum.masterUnitId);
				//進化前のもいるか確認
				var preEvol = MasterUnitEvolutionModels.Instance.Find(x => x.evolutionUnitId == uum.masterUnitId);
				//もいるなら同じキャラ一致枠に加える
				if (preEvol != null) {
					// Adding the pre-evolution id keeps that earlier form out of a second slot,
					// but only when the evolved unit comes first in the order.
					checkList.Add(preEvol.masterUnitId);
				}
			}
			//5人見つけたら、処理終了
			if (unitList.Count >= UserPartyModel.MaxMember)
			{
				break;
			}
		}
		//戦闘力順に並び変え
		unitList.Sort(delegate (UserUnitModel a, UserUnitModel b)
		{
			// The chosen members are then reordered by total power, descending, for the output.
			return (b.GetTotalpower() - a.GetTotalpower());
		});

		//jsonデータの生成
		string[] unitIds = new string[UserPartyModel.MaxMember];
		for (int i = 0; i < UserPartyModel.MaxMember; ++i)
		{
			if (i <= unitList.Count - 1)
			{
				unitIds[i] = unitList[i].id.ToString();
			}
			else
			{
				unitIds[i] = "-1";
			}
		}
		return "[" + string.Join(",", unitIds) + "]";
	}

	//自動編成の決定
	public IEnumerator SetAutoPartyAll(UserPartyModel party, int type)
	{
		GameCore.instance.ActiveClick(false);
		//ユニット
		var corUnit = AutoPartyUnitChange(party, type);
		yield return corUnit;
		// Items change only when the unit change returns a positive result. A result of 0 skips
		// items and still counts as success.
		if (CustomIEnumrator.CurrentCast<int>(corUnit) > 0)
		{
			//アイテム
			corUnit = GameCore.instance.LoadC<EquipController>().AutoPartyItemChange(party, type, false);
			yield return corUnit;
		}
		// A result of -1 or below from whichever coroutine ran last is treated as an error.
		bool isError = CustomIEnumrator.CurrentCast<int>(corUnit) <= -1;
		GameCore.instance.ActiveClick(true);
		if (isError)
		{
			//通信エラーを通知
			WarningAction.CreateForConfirm(Localization.Get("NET_ERROR"), Localization.Get("Warning_ErrorRetryDetail"), () =>
			{
				// Retry reruns the whole unit-then-item sequence, and declining returns to the
				// title.
				GameCore.instance.StartCoroutine(SetAutoPartyAll(party, type));
			}, () =>
			{
				GameCore.instance.StartCoroutine(GameCore.instance.LoadC<MainController>().Title());
			});
		}
		else
		{
			//お知らせ
			WarningAction.CreateSingle(Localization.Get("CONFIRMATION"), Localization.Get("Warning_AutoPartyDetail_End"), Localization.Get("CLOSE"), () => {
				//チュートリアルチェックポイント
				if (UserModel.myUser.tutorialPoint == TutorialType.Unit)
				{
					// After the notice closes, a user at the Unit tutorial point moves on to the
					// party-edit tutorial step.
					GameCore.instance.StartCoroutine(GameCore.instance.LoadC<TutorialController>().TutorialPartyEditConfirm());
				}
			}, 1000);
		}
	}
}
