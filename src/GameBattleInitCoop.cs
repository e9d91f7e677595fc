/*
 * Sets up a co-op mission battle whose enemies come from the user's CoopUserAction.troops string,
 * where commas separate phases and underscores separate enemy ids within a phase. Init builds or
 * loads the battle as the arena setup does, but generates enemies before the player units and sets
 * turnMax to 0. GenerateEnemyUnits removes the current enemies and advances the phase before
 * reading the troop, so the troop used is the one for the new phase.
 */
using System.Collections.Generic;
using GameDefines;

/// <summary>
/// コープ生成処理
/// </summary>
public class GameBattleInitCoop : BaseGameBattleInit
{
	private CoopMasterEventModel coopEvent = null;
	private bool isFirst = false;

	/// <summary>
	/// コープ生成処理
	/// </summary>
	public GameBattleInitCoop()
	{
	}

	/// <summary>
	/// コープ生成処理
	/// </summary>
	public GameBattleInitCoop(CoopMasterEventModel data, bool first)
	{
		this.coopEvent = data;
		this.isFirst = first;
	}

	protected override List<string> troops
	{
		get
		{
			List<string> list = new List<string>();
			// Each access splits the string again; for example, "3_5,7" gives the phase entries
			// "3_5" and "7".
			string[] arrays = UserModel.myUser.CoopUserAction.troops.Split(',');
			var troopIds = arrays;
			foreach (var troop in troopIds)
			{
				list.Add(troop);
			}
			return list;
		}
	}

	protected override List<MasterEnemyModel> troop
	{
		get
		{
			List<MasterEnemyModel> list = new List<MasterEnemyModel>();
			// Phase 1 reads index 0, and a missing or empty entry yields an empty enemy list. With
			// "3_5,7" and phase 1, ids 3 and 5 are parsed and looked up; a non-numeric id makes
			// int.Parse throw.
			string coopTroop = CustomList.GetAt(this.troops, BaseGameBattle.phase - 1);
			if (CustomString.IsNullOrEmpty(coopTroop)) return list;
			string[] arrays = coopTroop.Split('_');
			var enemy = arrays;
			foreach (var enemyId in enemy)
			{
				list.Add(MasterEnemyModels.Instance.FindId(int.Parse(enemyId)));
			}
			return list;
		}
	}

	/// <summary>
	/// 敵生成
	/// </summary>
	public override void GenerateEnemyUnits()
	{
		//------------------
		// 一度ゲームユニットを消す
		//------------------
		foreach (var item in BaseGameBattle.GetUnitByEnemies())
		{
			// Each enemy's scene object is deleted, if present, before the unit leaves the
			// manager's list.
			if (item.reference != null) item.reference.Delete();
			BaseGameBattle.UnitManager.UnitList.Remove(item);
		}
		//------------------
		// 前進
		//------------------
		GameBattle.ChangePhase();
		//------------------
		// 生成
		//------------------
		this.GenerateEnemyUnit();
	}

	/// <summary>
	/// 敵生成
	/// </summary>
	protected override void GenerateEnemyUnit()
	{
		//------------------
		// 敵キャラのセット
		//------------------
		int targetBit = 0;
		// troop is rebuilt on each access, so the ids are parsed and looked up once for the bit
		// mask and again for the units.
		foreach (var item in this.troop)
		{
			targetBit = CustomInt.OnBit(targetBit, item.TargetBit);
		}

		int i = 1;
		foreach (var item in this.troop)
		{
			// 敵を登録していくんだからtrue
			new GameBattleUnit(item, i, targetBit, true);

			i++;
		}
	}

	/// <summary>
	/// 初期化処理
	/// </summary>
	public override void Init()
	{
		if (this.isFirst && !GameBattle.CheckInitSave())
		{
			BaseGameBattle.Reset();

			BaseGameBattle.battleMode = (int)GameCore.BattleMode.COOP_MISSION;
			BaseGameBattle.phaseMax = 1;
			// Without an event the arena background and the first battle BGM are used; otherwise
			// the background key is "bg_" followed by the event's bg value.
			BaseGameBattle.battleBg = coopEvent == null ? GameUIDefine.BgArenaAtlasKey : CustomString.Formats("bg_{0}", coopEvent.bg);
			BaseGameBattle.battleToken = string.Empty;
			BaseGameBattle.bgm = coopEvent == null ? (int)GameDefine.BgmId.BATTLE_1 : coopEvent.bgm;
			BaseGameBattle.bossBgm = coopEvent == null ? (int)GameDefine.BgmId.BATTLE_1 : coopEvent.bgm;
			BaseGameBattle.isLastShowWarning = false;
			BaseGameBattle.turnMax = 0;

			this.GenerateEnemyUnits();

			this.GenerateNormalPlayerUnit();

			// バトルデータ保存
			if (!GameBattle.SaveTry())
			{
				this.isError = true;
			}
		}
		else
		{
			try
			{
				GameBattle.Load2();
			}
			catch (System.Exception e)
			{
				UnityEngine.Debug.Log(e);
				this.isError = true;
			}
		}

		// ヘルパー初期化
		HelperUnitModels.Instance.ResetHelper();

		this.InitAfter();
	}

	/// <summary>
	/// 初期化追加処理
	/// </summary>
	protected override void InitAfter()
	{

	}
}
