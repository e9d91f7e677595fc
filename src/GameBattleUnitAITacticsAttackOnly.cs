/*
 * An AI tactic that always returns actId -1 aimed at the given target; it ignores units, turn and
 * the constructor's unit.
 */
using UnityEngine;
using System.Collections.Generic;

public class GameBattleUnitAITacticsAttackOnly : BaseGameBattleAITactics
{

  public GameBattleUnitAITacticsAttackOnly(GameBattleUnit unit)
  {
    Debug.Log("GameBattleUnitAITacticsAttackOnly");
  }

  public override AICommand TacticsCommands(List<GameBattleUnit> units, int target, int turn)
  {
    aiCommand.actId = -1;
    aiCommand.targetId = target;
    return aiCommand;
  }
}
