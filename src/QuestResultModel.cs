/*
 * Gathers one quest result. SetJson reads the experience gains, new unit ids and tips from the
 * response, then takes a snapshot of the quest items, the user level, the current dungeon, the
 * player units and the dropped money from the running battle and user state.
 */
using UnityEngine;
using System.Collections.Generic;

public class QuestResultModel : BaseModel {
	public QuestResultModel() {
	}

	public void SetJson (JsonObject json) {
		if (json == null) {
			return;
		}
		this.AddExp = json.GetInt ("add_user_exp");
		this.AddUnitExp = json.GetInt ("add_unit_exp");
		this.AddUserUnitIds = json.GetListToInt ("add_user_unit_id");
		this.InfoTips = json.GetObject ("info_tips");
		this.Items = UserModel.myUser.UserQuestAction.questItems;
		this.BeforeUserRank = UserModel.myUser.level;
		this.MasterDungeon = GameBattle.QuestManager.MasterDungeon;
		this.ExpUnits	   = BaseGameBattle.UnitManager.GetUnitByPlayers();
		this.DropMoneys	   = GameBattleDrops.dropAllMoneys;

		// Copies each non-null unit's stored user-unit exp into unitBeforeExp, looked up by
		// masterId, while the user data still holds the value from before this result.
		foreach (var unit in this.ExpUnits) {
			if (unit == null) {
				continue;
			}
			var user = UserUnitModel.FindId (unit.masterId);
			unit.unitBeforeExp = user.exp;
		}
	}

	public int AddExp { get; set; }
	public int AddUnitExp { get; set; }
	public List<int> AddUserUnitIds { get; set; }
	public object InfoTips { get; set; }
	public int ResultType { get; set; }
	public string Items { get; set; }
	public List<GameBattleUnit> ExpUnits { get; set; }
	public int BeforeUserRank { get; set; }
	public MasterDungeonModel MasterDungeon { get; set; }
	public List<int> DropMoneys { get; set; }

	/// <summary>
	/// Sums every entry of DropMoneys; an empty list gives 0.
	/// </summary>
	public int DropTotalMoney {
		get {
			int total = 0;
			foreach(int num in this.DropMoneys){
				total += num;
			}
			return total;
		}
	}
}
