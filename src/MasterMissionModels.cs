/*
 * Answers mission screen questions over open mission master rows by category, through one shared
 * instance created on first access to Instance. FindCategoryList is the base filter, and the
 * per-category checks scan its result for missions not yet received. The summary methods run those
 * checks over categories 1 to 6 in fixed orders, and FindCategoryListSort orders the same rows for
 * display.
 */
using UnityEngine;
using System.Collections.Generic;

public class MasterMissionModels : BaseModelDics<MasterMissionModel> {

	protected static MasterMissionModels instance = null;

	protected MasterMissionModels() {
		
	}

	public static MasterMissionModels Instance
	{
		get
		{
			if (instance == null) {
				instance = new MasterMissionModels();
			}
			return instance;
		}
	}

	/// <summary>
	/// カテゴリに応じたミニッションリストを取得する.
	/// </summary>
	/// <returns>The category list.</returns>
	/// <param name="categoty">Categoty.</param>
	public List<MasterMissionModel> FindCategoryList(int categoty) {
		List<MasterMissionModel> list = FindAll (x => x.category == categoty && x.IsOpen);
		return list;

	}

	/// <summary>
	/// ミッションで未受取りが有るかどうか
	/// </summary>
	/// <returns><c>true</c>, if mission not recieve all was ised, <c>false</c> otherwise.</returns>
	public bool IsMissionNotRecieveAll() {
		// Check order only affects when it returns; the result is true if any category from 1 to 6
		// has an unclaimed reward.
		if (IsMissionCategoryNotRecieve (1)) {
			return true;
		}
		if (IsMissionCategoryNotRecieve (3)) {
			return true;
		}
		if (IsMissionCategoryNotRecieve (2)) {
			return true;
		}
		if (IsMissionCategoryNotRecieve (4)) {
			return true;
		}
		if (IsMissionCategoryNotRecieve (5)) {
			return true;
		}
		if (IsMissionCategoryNotRecieve (6)) {
			return true;
		}
		return false;
	}

	public int GetShowMissionCategoryRecieve() {
		// Unclaimed rewards win first, checked in the order 5, 1, 3, 4, 2, 6. Next comes a
		// category with anything not yet received, 5 then 1; otherwise 3 is returned.
		if (IsMissionCategoryNotRecieve (5)) {
			return 5;
		}
		if (IsMissionCategoryNotRecieve (1)) {
			return 1;
		}
		if (IsMissionCategoryNotRecieve (3)) {
			return 3;
		}
		if (IsMissionCategoryNotRecieve (4)) {
			return 4;
		}
		if (IsMissionCategoryNotRecieve (2)) {
			return 2;
		}
		if (IsMissionCategoryNotRecieve (6)) {
			return 6;
		}
		if (Instance.IsMissionCategoryNotClear (5)) {
			return 5;
		}
		if (Instance.IsMissionCategoryNotClear (1)) {
			return 1;
		}
		return 3;
	}

	/// <summary>
	/// ミッションカテゴリで未受取りが有るかどうか
	/// </summary>
	/// <returns><c>true</c>, if mission category not recieve was ised, <c>false</c> otherwise.</returns>
	/// <param name="cate">Cate.</param>
	public bool IsMissionCategoryNotRecieve(int cate) {
		bool isSpecial = false;

		List<MasterMissionModel> ms = FindCategoryList (cate);
		foreach (MasterMissionModel master in ms) {
			// Uncleared missions are skipped, so true means at least one open mission is cleared
			// but its reward is not yet received.
			if (!master.IsClear) {
				continue;
			} else {
				if (master.IsRecieve) {
					continue;
				} else {
					isSpecial = true;
					break;
				}
			}
		}

		return isSpecial;
	}

	/// <summary>
	/// ミッションカテゴリで未受取りが有るかどうか
	/// </summary>
	/// <returns><c>true</c>, if mission category not recieve was ised, <c>false</c> otherwise.</returns>
	/// <param name="cate">Cate.</param>
	public bool IsMissionCategoryNotClear(int cate) {
		bool isSpecial = false;

		List<MasterMissionModel> ms = FindCategoryList (cate);
		foreach (MasterMissionModel master in ms) {
			// Unlike the check above, clear state is ignored: any open mission not yet received
			// makes this true.
			if (master.IsRecieve) {
				continue;
			} else {
				isSpecial = true;
				break;
			}
		}

		return isSpecial;
	}


	/// <summary>
	/// カテゴリ並び替えて取れるかどうか
	/// </summary>
	/// <returns>The category list sort.</returns>
	/// <param name="category">Category.</param>
	public List<MasterMissionModel> FindCategoryListSort(int category) {
		List<MasterMissionModel> ms = FindCategoryList (category);
		ms.Sort (delegate(MasterMissionModel x, MasterMissionModel y) {
			// Uncleared missions sort before cleared ones, then by ascending priority, then by
			// ascending id. For example, a cleared mission with priority 1 comes after an
			// uncleared one with priority 9.
			if (x.IsClear != y.IsClear) {
				return x.IsClear ? 1 : -1;
			}
			int priority = x.priority - y.priority;
			if (priority != 0) {
				return priority;
			}
			return x.id - y.id;
		});
		return ms;
	}
}
