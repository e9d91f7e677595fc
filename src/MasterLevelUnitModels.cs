/*
 * Converts between a unit level and cumulative experience by summing master needExp rows matched
 * by rarity and level. It works through one shared instance, created on first access to Instance.
 */
using UnityEngine;

public class MasterLevelUnitModels : BaseModels<MasterLevelUnitModel> {

	protected static MasterLevelUnitModels instance = null;

	protected MasterLevelUnitModels() {
		
	}

	public static MasterLevelUnitModels Instance
	{
		get
		{
			if (instance == null) {
				instance = new MasterLevelUnitModels();
			}
			return instance;
		}
	}


	/// <summary>
	/// 現在のレベルのレアリティの経験値リストを全て取得する.
	/// </summary>
	/// <returns>The total exp cast lv.</returns>
	/// <param name="lv">Lv.</param>
	/// <param name="rare">Rare.</param>
	public int GetTotalExpCastLv(int lv, int rare) {
		int totalExp = 0;

		// 経験値をすべて足す.
		for (int i = 1; i <= lv; i++) {
			// A missing level row adds nothing here, unlike the reverse lookup, which stops at the
			// first gap.
			MasterLevelUnitModel master = Instance.Find (delegate(MasterLevelUnitModel x) {
				return x.rare == rare && x.level == i;
			});

			if (master != null) {
				totalExp += master.needExp;
			}
		}

		return totalExp;
	}

	/// <summary>
	/// 現在の経験値から何レベルか求める.
	/// </summary>
	/// <returns>The lv cast total exp.</returns>
	/// <param name="totalExp">Total exp.</param>
	/// <param name="rare">Rare.</param>
	public int GetLvCastTotalExp(int totalExp, int rare) {
		int lv = 1;
		int tmpLv = 1;

		while (totalExp >= 0) {
			lv = tmpLv;

			MasterLevelUnitModel master = Instance.Find (delegate(MasterLevelUnitModel x) {
				return x.rare == rare && x.level == lv;
			});

			if (master != null) {
				totalExp -= master.needExp;
			} else {
				break;
			}
			tmpLv++;
		}

		// lv is the first level not fully paid for. For example, with needExp 100 at levels 1 and
		// 2 and totalExp 150, level 2 drives the total to -50, so 1 is returned.
		return lv - 1;
	}
		
}
