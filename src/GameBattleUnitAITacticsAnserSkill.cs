/*
 * Four AI tactics, each of which fills in the aiCommand inherited from BaseGameBattleAITactics and
 * returns it. The answer-skill and SP-skill tactics choose a target from the given units,
 * preferring the enemy the player picked in BattleUIAction, and then set one skill id. The enemy
 * tactic takes its action list from MasterEnemyRoutineModels for the given turn, and the default
 * tactic changes nothing.
 */
using System.Collections.Generic;
using System.Linq;
using Battle;

/// <summary>
/// 解答スキルAI
/// </summary>
public class GameBattleUnitAITacticsAnserSkill : BaseGameBattleAITactics
{
	/// <summary>
	/// 自分自身のバトルユニット
	/// </summary>
	private GameBattleUnit _baseUnit;

	/// <summary>
	/// 解答スキルAIの開始
	/// </summary>
	/// <param name="unit"></param>
	public GameBattleUnitAITacticsAnserSkill(GameBattleUnit unit)
	{
		this._baseUnit = unit;
	}

	/// <summary>
	/// 解答スキルAIの挙動
	/// </summary>
	/// <param name="units"></param>
	/// <param name="target"></param>
	/// <param name="turn"></param>
	public override AICommand TacticsCommands(List<GameBattleUnit> units, int target, int turn)
	{
		// With no units the command is returned as earlier calls left it.
		if (units == null || units.Count <= 0)
		{
			return this.aiCommand;
		}

		target = units.Count == 0 ? -1 : units[0].id;
		// The first unit is the default target. For a player unit, a UI selection above 0 replaces
		// it with the enemy whose partyMember matches, and an unmatched selection keeps the
		// default.
		GameBattleUnit targetUnit = units[0];

		if (this._baseUnit.IsPlayer && BattleUIAction.Instance.selectTargetEnemy > 0)
		{
			var find = units.Find(x => x.partyMember == BattleUIAction.Instance.selectTargetEnemy &&
			x.IsEnemy);
			if (find != null)
			{
				targetUnit = find;
				target = targetUnit.id;
			}
		}

		MasterSkillModel skillData = this._baseUnit.masterUnit.answerSkill;

		if (skillData != null)
		{
			this.aiCommand.actId = skillData.id;
		}
		else
		{
			// An actId of -1 marks a unit without an answer skill.
			this.aiCommand.actId = -1;
		}

		this.aiCommand.targetId = target;

		return this.aiCommand;
	}
}

/// <summary>
/// ユニットが持つステータスパラメータのデフォルトの挙動ビヘイビアツリー
/// </summary>
public class GameBattleUnitAITacticsDefault : BaseGameBattleAITactics
{
	/// <summary>
	/// デフォルトビヘイビアツリーの開始
	/// </summary>
	/// <param name="unit"></param>
	public GameBattleUnitAITacticsDefault(GameBattleUnit unit)
	{
	}

	/// <summary>
	/// デフォルトビヘイビアツリーの挙動
	/// </summary>
	/// <param name="units"></param>
	/// <param name="target"></param>
	/// <param name="turn"></param>
	public override AICommand TacticsCommands(List<GameBattleUnit> units, int target, int turn)
	{
		// Returns the inherited command untouched.
		return this.aiCommand;
	}
}

/// <summary>
/// 敵ユニット用の行動ビヘイビアツリー
/// </summary>
public class GameBattleUnitAITacticsEnemy : BaseGameBattleAITactics
{
	/// <summary>
	/// 自分自身のバトルユニット
	/// </summary>
	private GameBattleUnit _baseUnit;

	/// <summary>
	/// 敵ユニット用の行動ビヘイビアツリーの開始
	/// </summary>
	/// <param name="unit"></param>
	public GameBattleUnitAITacticsEnemy(GameBattleUnit unit)
	{
		this._baseUnit = unit;
		UnityEngine.Debug.Log("GameBattleUnitAITacticsEnemy");
	}

	/// <summary>
	/// 敵ユニット用の行動ビヘイビアツリーの挙動
	/// </summary>
	/// <param name="units"></param>
	/// <param name="target"></param>
	/// <param name="turn"></param>
	public override AICommand TacticsCommands(List<GameBattleUnit> units, int target, int turn)
	{
		// While waitTurn is above 0 the command from the previous call is returned unchanged, and
		// no routine actions are fetched.
		if(this._baseUnit.waitTurn > 0)
        {
			// 遅延ターン値が０以下でない場合は何もしない。
			return this.aiCommand;
        }

		// 敵の場合は他の敵に対して攻撃できない
		this.aiCommand.targetId = -1;

		// 敵の場合はサーバー側で指定した通り動作させる
		this.aiCommand.actIdList = MasterEnemyRoutineModels.Instance.ExecuteActions(this._baseUnit, turn);

		if (this._baseUnit != null)
		{
			// For a unit whose IsSkillAction is false, each listed action that is an SP skill is
			// replaced by -1 in place; ids with no master skill are kept.
			if (this._baseUnit.IsSkillAction == false)
			{
				// 選択したスキルがSPスキルかどうかチェック
				for (int i = 0; i < this.aiCommand.actIdList.Count; i++)
				{
					int actId = this.aiCommand.actIdList[i];
					MasterSkillModel model = MasterSkillModels.Instance.FindId(actId);
					if (model != null)
					{
						if (model.isSpSkill == true)
						{
							this.aiCommand.actIdList[i] = -1;
						}
					}
				}
			}
		}

		return this.aiCommand;
	}
}

/// <summary>
/// スキルAIの挙動
/// </summary>
public class GameBattleUnitAITacticsSPSkill : BaseGameBattleAITactics
{
	/// <summary>
	/// 自分自身のバトルユニット
	/// </summary>
	private GameBattleUnit _baseUnit;

	/// <summary>
	/// アリーナかどうか
	/// </summary>
	private bool isArena;

	/// <summary>
	/// 指定スキル
	/// </summary>
	/// <value></value>
	public GameSkillModel SettingGameSkill { get; set; }

	/// <summary>
	/// スキルAIの開始
	/// </summary>
	/// <param name="unit"></param>
	/// <param name="arena"></param>
	public GameBattleUnitAITacticsSPSkill(GameBattleUnit unit, bool arena = true)
	{
		this._baseUnit = unit;
		this.isArena = arena;
		UnityEngine.Debug.Log("GameBattleUnitAITacticsEnemy");
	}

	/// <summary>
	/// スキルAIの挙動
	/// </summary>
	/// <param name="units"></param>
	/// <param name="target"></param>
	/// <param name="turn"></param>
	public override AICommand TacticsCommands(List<GameBattleUnit> units, int target, int turn)
	{
		if (units == null || units.Count <= 0)
		{
			return this.aiCommand;
		}

		target = units.Count == 0 ? -1 : units[0].id;
		GameBattleUnit targetUnit = units[0];

		if (this._baseUnit.IsPlayer && BattleUIAction.Instance.selectTargetEnemy > 0)
		{
			var find = units.Find(x => x.partyMember == Battle.BattleUIAction.Instance.selectTargetEnemy &&
			x.IsEnemy);
			if (find != null)
			{
				targetUnit = find;
				target = targetUnit.id;
			}
		}

		// targetId is set before the skill search but is cleared to -1 if no skill qualifies.
		this.aiCommand.targetId = target;

		List<GameSkillModel> skills = new List<GameSkillModel>();
		// Quick skills are always skipped and quiz-only skills only in the arena; of the rest,
		// only those whose IsEnableUsedSkill returns true are kept.
		foreach (GameSkillModel curSkill in this._baseUnit.BattleGameSkills)
		{
			if (curSkill.IsQuickSkill == true)
			{
				continue;
			}
			if (this.isArena == true)
			{
				if (curSkill.IsQuizSkillOnly() == true)
				{
					continue;
				}
			}
			if (curSkill.IsEnableUsedSkill() == true)
			{
				skills.Add(curSkill);
			}
		}

		if (CustomList.IsEmpty(skills))
		{
			// An actId of -4 marks that no skill was usable.
			this.aiCommand.actId = -4;
			this.aiCommand.targetId = -1;
		}
		else
		{
			// The last qualifying skill in BattleGameSkills order is chosen and exposed through
			// SettingGameSkill.
			GameSkillModel skillData = CustomList.GetLast(skills);

			this.SettingGameSkill = skillData;

			this.aiCommand.actId = skillData.MasterSkillId;
		}

		return this.aiCommand;
	}
}
