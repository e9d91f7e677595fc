/*
 * Sets up an arena battle against one NPC party. On the first entry with no saved state, Init
 * resets the shared BaseGameBattle settings for a single-phase arena battle, builds the player
 * units and then the enemy units, and saves. Otherwise it restores the saved battle, and a load
 * failure only logs and sets isError. The damage rate and enemy status rate come from the user's
 * current arena rank.
 */
using GameDefines;

/// <summary>
/// アリーナ生成処理
/// </summary>
public class GameBattleInitArena : BaseGameBattleInit
{
	private ArenaBattleNpcUserDataModel npcData;
	private bool isFirst = false;

	/// <summary>
	/// アリーナ生成処理
	/// </summary>
	public GameBattleInitArena()
	{
	}

	/// <summary>
	/// アリーナ生成処理
	/// </summary>
	public GameBattleInitArena(ArenaBattleNpcUserDataModel data, bool first)
	{
		this.npcData = data;
		this.isFirst = first;
	}

	/// <summary>
	/// 初期化処理
	/// </summary>
	public override void Init()
	{
		// A new battle is built only when first is true and no initial save exists; in every other
		// case the saved battle is loaded.
		if (this.isFirst && !GameBattle.CheckInitSave())
		{
			BaseGameBattle.Reset();

			BaseGameBattle.battleMode = (int)GameCore.BattleMode.ARENA;
			BaseGameBattle.phaseMax = 1;
			BaseGameBattle.battleBg = GameUIDefine.BgArenaBattleAtlasKey;
			BaseGameBattle.battleToken = string.Empty;
			BaseGameBattle.bgm = (int)GameDefine.BgmId.BATTLE_1;
			BaseGameBattle.bossBgm = (int)GameDefine.BgmId.BATTLE_1;
			BaseGameBattle.isLastShowWarning = false;
			BaseGameBattle.turnMax = MasterDefineModel.GetArenaMaxTurn();
			if (this.npcData != null)
			{
				BaseGameBattle.enemyDisplayName = this.npcData.NpcPlayerName;
				BaseGameBattle.enemyTitleName = this.npcData.NpcTitleName;
			}

			this.GenerateNormalPlayerUnit();

			this.GenerateEnemyUnits();

			// バトルデータ保存
			if (!GameBattle.SaveTry())
			{
				// A failed save does not stop initialisation; the helpers are still reset and
				// InitAfter still runs.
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
	/// 敵生成
	/// </summary>
	public override void GenerateEnemyUnits()
	{
		//------------------
		// 最初に生成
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
		int i = 1;
		System.Collections.Generic.List<GameUnitModel> npcList = new System.Collections.Generic.List<GameUnitModel>();
		System.Collections.Generic.List<int> itemList = new System.Collections.Generic.List<int>();
		System.Collections.Generic.List<MasterSkillModel> playerSkillList = new System.Collections.Generic.List<MasterSkillModel>();
		int targetBit = 0;

		if (this.npcData != null)
		{
			// The passive player skills of all NPC units are merged and de-duplicated, and their
			// target bits are ORed together, so every enemy unit receives the same combined list
			// and bit mask.
			npcList = this.npcData.GetUnitList;
			if (this.npcData.GetNpcParty != null)
			{
				itemList = this.npcData.GetNpcParty.masterItemIdList;
			}
			if (npcList != null)
			{
				foreach (var item in npcList)
				{
					playerSkillList.AddRange(item.PassiveSkillPlayerAll);
					targetBit = CustomInt.OnBit(targetBit, item.TargetBit);
				}

				playerSkillList = CustomList.RemoveDistinct(playerSkillList);
			}
		}

		// Without npcData the list stays empty and no enemy is created; units are numbered from 1
		// in list order.
		foreach (var item in npcList)
		{
			// 敵を登録していくんだからtrue
			new GameBattleUnit(item, i, targetBit, true, playerSkillList, itemList);

			i++;
		}
	}

	/// <summary>
	/// 初期化追加処理
	/// </summary>
	protected override void InitAfter()
	{

	}

	/// <summary>
	/// ダメージ倍率
	/// </summary>
	/// <returns></returns>
	public override int GetDamageRate()
	{
		int ret = 100;

		MasterArenaRankModel rank = UserModel.myUser.UserArenaStatus.nowMasterArenaRank;

		// The default of 100 is always replaced by the rank's damageRate.
		ret = rank.damageRate;

		return ret;
	}

	/// <summary>
	/// 敵ステータス倍率
	/// </summary>
	/// <returns></returns>
	public override float GetEnemyUnitStatusRate()
	{
		MasterArenaRankModel rank = UserModel.myUser.UserArenaStatus.nowMasterArenaRank;

		return rank.difficultyRate;
	}

	/// <summary>
	/// ランク戦敵キャラのパラメータを調整するかのフラグ
	/// </summary>
	/// <returns></returns>
	public override bool IsRankBattleEnemyUnitAdjust()
	{
		return true;
	}
}
