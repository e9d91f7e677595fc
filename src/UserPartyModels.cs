/*
 * Holds the user's parties as a single shared collection, looked up by party number. GetByNumber
 * appends a new party when no party has the requested number, so lookups, including the one for
 * the currently selected party, can grow the list. The unit and item checks scan the parties and
 * report membership or the highest equip count.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// ユーザパーティ管理モデル
/// </summary>
public class UserPartyModels : BaseModels<UserPartyModel>
{
	protected UserPartyModels() { }
	protected static UserPartyModels instance = null;
	public static UserPartyModels Instance
	{
		get
		{
			if (instance == null)
			{
				instance = new UserPartyModels();
			}
			return instance;
		}
	}

	/// <summary>
	/// Answers false for every count passed in.
	/// </summary>
	protected override bool IsReplaceWait(int count)
	{
		return false;
	}

	/// <summary>
	/// Numberからキャッシュを取得する
	/// </summary>
	/// <param name="num"></param>
	/// <returns></returns>
	public UserPartyModel GetByNumber(int num)
	{
		// An unknown number never gives null: a new UserPartyModel(num) is appended and returned
		// instead.
		UserPartyModel user = list.Find(x => x.number == num);
		if (user == null)
		{
			user = new UserPartyModel(num);
			list.Add(user);
		}
		return user;
	}

	/// <summary>
	/// 現在選んでいるパーティ
	/// </summary>
	/// <returns></returns>
	public UserPartyModel GetNowSelect()
	{
		// The party number comes from GameValue.selectParty and goes through GetByNumber, so a
		// missing party is created here.
		return GetByNumber(GameValue.selectParty);
	}

	/// <summary>
	/// 全プレイヤーにそのUserUnitIdを持っているユーザーパーティがあるかどうかを判定
	/// </summary>
	/// <param name="userUnitId"></param>
	/// <returns></returns>
	public bool CheckUnitParty(int userUnitId)
	{
		if (list == null)
		{
			return false;
		}
		// Stops at the first party whose CheckParty accepts the unit.
		foreach (UserPartyModel userModel in list)
		{
			if (userModel.CheckParty(userUnitId))
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// 現在のパーティにそのユニットが使われているのかを判定
	/// </summary>
	/// <param name="userUnitId"></param>
	/// <returns></returns>
	public bool CheckUnitNowParty(int userUnitId)
	{
		// A null list answers true here, whereas CheckUnitParty and CheckEquipItem answer false in
		// that case.
		if (list == null)
		{
			return true;
		}
		UserPartyModel model = GetNowSelect();
		if (model == null)
		{
			return false;
		}
		if (model.CheckParty(userUnitId))
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// 空のパーティーリストを取得する
	/// </summary>
	/// <returns></returns>
	public List<int> GetEmptyUnitList()
	{
		// Each call builds a new list of four zeros, so callers can modify it without affecting
		// other callers.
		List<int> tmpUnitList = new List<int>();
		tmpUnitList.Add(0);
		tmpUnitList.Add(0);
		tmpUnitList.Add(0);
		tmpUnitList.Add(0);
		return tmpUnitList;
	}

	/// <summary>
	/// 装備しているアイテムかどうかを判定
	/// </summary>
	/// <param name="userItemId"></param>
	/// <returns></returns>
	public bool CheckEquipItem(int userItemId)
	{
		if (list == null)
		{
			return false;
		}
		foreach (UserPartyModel userModel in list)
		{
			if (userModel.IsHaveUserItemList(userItemId))
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// アイテムの装備数を判定
	/// </summary>
	/// <param name="userItemId"></param>
	/// <returns></returns>
	public int CheckMaxEquipItem(int userItemId)
	{
		if (list == null)
		{
			return 0;
		}
		int count = 0;
		// This keeps the highest count from any single party, not the sum across parties. For
		// example, parties counting 1 and 2 give 2.
		foreach (UserPartyModel userModel in list)
		{
			int tmpCount = userModel.EquipUserItemCount(userItemId);
			if (count < tmpCount)
			{
				count = tmpCount;
			}
		}
		return count;
	}

	/// <summary>
	/// 空の装備アイテム一覧をjson化したものを返す
	/// </summary>
	/// <returns></returns>
	public string GetEmptyEquipToJson()
	{
		List<int> tmpItemList = new List<int>();
		// A new empty list is encoded on each call.
		string jsonData = JsonObject.JsonEncode(tmpItemList);
		return jsonData;
	}
}
