/*
 * Keeps package master rows in one shared instance, created on first access to Instance, and
 * returns filtered lists sorted for display. OpenList keeps rows whose IsOpen holds, and ShowList
 * keeps rows whose IsShow holds.
 */
using UnityEngine;
using System.Collections.Generic;

public class MasterPackageModels : BaseModels<MasterPackageModel> {

	protected static MasterPackageModels instance = null;

	protected MasterPackageModels() {
		
	}

	public static MasterPackageModels Instance
	{
		get
		{
			if (instance == null) {
				instance = new MasterPackageModels();
			}
			return instance;
		}
	}

	/// <summary>
	/// 開催期間のパッケージリストを取得する.
	/// </summary>
	/// <returns>The open list.</returns>
	public List<MasterPackageModel> OpenList() {
		List<MasterPackageModel> list = this.list.FindAll (delegate(MasterPackageModel x) {
			return x.IsOpen;
		});
		// Sorts by descending priority: with priorities 3 and 7, y - x is positive when x is 3, so
		// 7 comes first.
		list.Sort (delegate(MasterPackageModel x, MasterPackageModel y) {
			return y.priority - x.priority;
		});
		return list;
	}

	/// <summary>
	/// 表示するパッケージリストを取得する.
	/// </summary>
	/// <returns>The show list.</returns>
	public List<MasterPackageModel> ShowList() {
		List<MasterPackageModel> list = this.list.FindAll (delegate(MasterPackageModel x) {
			return x.IsShow;
		});
		list.Sort (delegate(MasterPackageModel x, MasterPackageModel y) {
			return y.priority - x.priority;
		});
		return list;
	}

}
