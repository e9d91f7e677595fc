/*
 * Keeps login bonus master rows in one shared instance, created on first access to Instance. It
 * picks out rows that are both open and flagged for synchronous login reading, and can empty the
 * list.
 */
using UnityEngine;
using System.Collections.Generic;

public class MasterLoginBonusModels : BaseModels<MasterLoginBonusModel> {

	protected static MasterLoginBonusModels instance = null;

	protected MasterLoginBonusModels() {
		
	}

	public static MasterLoginBonusModels Instance
	{
		get
		{
			if (instance == null) {
				instance = new MasterLoginBonusModels();
			}
			return instance;
		}
	}

	/// <summary>
	/// ログインボーナスデータを同期的にチェックするリストを取る.
	/// </summary>
	/// <returns>The login read sync list.</returns>
	public List<MasterLoginBonusModel> GetLoginReadSyncList() {
		return FindAll (delegate(MasterLoginBonusModel x) {
			return x.IsOpen && x.IsLoginBonusSync;
		});
	}

	public void AllClear() {
		list.Clear ();
	}
}
