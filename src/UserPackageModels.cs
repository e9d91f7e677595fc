/*
 * Holds the user's package records as a single shared collection and answers questions about them.
 * Every query looks only at entries whose IsReceiveDate is true. The base class calls the two end
 * hooks, and these set isDataReceive to true after models are set or replaced.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// ユーザーパッケージ管理モデル
/// </summary>
public class UserPackageModels : BaseModels<UserPackageModel>
{
	/// <summary>
	/// Only the two end hooks below write this flag, and they only ever set it to true; nothing in
	/// this class resets it.
	/// </summary>
	public bool isDataReceive = false;
	
	protected UserPackageModels() { }
	protected static UserPackageModels instance = null;
	/// <summary>
	/// The instance is created on first access; the constructor is protected, so callers reach the
	/// shared object through this property.
	/// </summary>
	public static UserPackageModels Instance
	{
		get
		{
			if (instance == null)
			{
				instance = new UserPackageModels();
			}
			return instance;
		}
	}

	/// <summary>
	/// 表示回数を返す
	/// </summary>
	/// <returns></returns>
	public int GetAddMaxReviewCount()
	{
		int ret = 0;
		// The total is summed over receiving entries, and entries without a master package add
		// nothing. For example, two entries with 3 and 2 give 5, and no matches give 0.
		List<UserPackageModel> userList = FindAll(x => x.IsReceiveDate == true);
		foreach (UserPackageModel item in userList)
		{
			MasterPackageModel model = item.MasterPackage;
			if (model == null)
			{
				continue;
			}
			ret += model.addMaxReviewCount;
		}
		return ret;
	}

	/// <summary>
	/// 受け取ったことがあるかどうか
	/// </summary>
	/// <returns></returns>
	public bool IsReceiveAnyPackage()
	{
		UserPackageModel model = Find(x => x.IsReceiveDate == true);
		return (model != null);
	}

	/// <summary>
	/// 毎日受け取るのかどうか
	/// </summary>
	/// <returns></returns>
	public bool IsReceiveDaily()
	{
		// Only the first match that Find returns is consulted, so with several receiving packages
		// the answer comes from that one entry alone.
		UserPackageModel model = Find(x => x.IsReceiveDate == true);
		if (model != null)
		{
			return model.IsReceiveDaily();
		}
		return false;
	}

	/// <summary>
	/// 購入したことがあるかどうか
	/// </summary>
	/// <returns></returns>
	public bool IsBuyAnyPackage()
	{
		UserPackageModel model = Find(x => x.IsEnableBuyAfterBuy() && (x.IsReceiveDate == true));
		return (model != null);
	}

	/// <summary>
	/// 次の更新まで
	/// </summary>
	/// <param name="time"></param>
	/// <returns></returns>
	public bool IsNextNortice(DateTime time)
	{
		// This is true as soon as one receiving entry ends after time. It is false when there are
		// no receiving entries or when every one ends at or before time.
		List<UserPackageModel> allList = FindAll(x => x.IsReceiveDate == true);
		bool ret = false;
		foreach (UserPackageModel item in allList)
		{
			if (item.EndReceiveDateTime > time)
			{
				ret = true;
				break;
			}
		}
		return ret;
	}

	/// <summary>
	/// モデルをセットしきったタイミングで呼ばれる
	/// </summary>
	protected override void ModelSetEnd()
	{
		base.ModelSetEnd();
		// The flag is set after the base hook has run.
		isDataReceive = true;
	}

	/// <summary>
	/// モデルを上書きし終わったタイミングで呼ばれる
	/// </summary>
	protected override void ModelReplaceEnd()
	{
		base.ModelReplaceEnd();
		isDataReceive = true;
	}
}
