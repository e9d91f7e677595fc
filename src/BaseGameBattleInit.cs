/*
 * Sets up a quest battle. Init loads saved battle state through GameBattle.Load2. When
 * BaseGameBattle.isNormalBattle is false, it also resets the shared BaseGameBattle statics,
 * registers carried battle items, builds the player party and optional helper, copies phase, music
 * and background settings from the quest master, and saves. Enemy waves come from the quest's
 * troop strings, one per phase. GenerateEnemyUnits removes the previous wave, changes the phase
 * and builds the next wave from those strings. Virtual hooks let subclasses change the setup, and
 * IsError reports a failed load or save.
 */
using System.Collections.Generic;

public class BaseGameBattleInit
{
  protected bool isError;

  protected virtual List<string> troops
  {
    get
    {
      return UserModel.myUser.UserQuestAction.QuestTroopsSplit;
    }
  }

  /// <summary>
  /// Builds the enemy list for the 1-based BaseGameBattle.phase from entry phase-1 of troops. That
  /// entry is an underscore-separated id string, so "12_7_12" gives three lookups with the
  /// duplicate kept. A null or empty entry gives an empty list. The list is rebuilt on every read.
  /// </summary>
  protected virtual List<MasterEnemyModel> troop
  {
    get
    {
      var result = new List<MasterEnemyModel>();
      var troopsAt = troops.GetAt(BaseGameBattle.phase - 1);
      if (troopsAt.IsNullOrEmpty())
      {
        return result;
      }
      var ids = troopsAt.Split('_');
      foreach (var id in ids)
      {
        result.Add(MasterEnemyModels.Instance.FindId(int.Parse(id)));
      }
      return result;
    }
  }

  public BaseGameBattleInit()
  {
  }

  public virtual void Init()
  {
    // A load failure is logged and sets isError, and Init returns without calling InitAfter.
    try
    {
      GameBattle.Load2();
    }
    catch (System.Exception e)
    {
      UnityEngine.Debug.Log(e);
      isError = true;
      return;
    }

    // The reset and setup below run only when isNormalBattle is false; otherwise only InitAfter
    // follows the load.
    if (!BaseGameBattle.isNormalBattle)
    {
      BaseGameBattle.Reset();
      GenerateItem();
      GenerateNormalPlayerUnit();

      BaseGameBattle.battleMode = 1;
      BaseGameBattle.turn = 1;
      BaseGameBattle.totalTurn = 1;
      // phase starts at 0 and phaseMax equals the number of troop entries, one per wave.
      BaseGameBattle.phase = 0;
      BaseGameBattle.phaseMax = troops.Count;
      BaseGameBattle.battleBg = GameBattle.QuestManager.MasterQuest.BattleBg;
      BaseGameBattle.battleToken = UserModel.myUser.UserQuestAction.questToken;
      BaseGameBattle.bgm = GameBattle.QuestManager.MasterQuest.bgm;
      BaseGameBattle.bossBgm = GameBattle.QuestManager.MasterQuest.bossBgm;
      BaseGameBattle.isLastShowWarning = GameBattle.QuestManager.MasterQuest.IsLastShowWarning;
      // Drops any enemy units from the unit list, keeping the player units created just above.
      BaseGameBattle.UnitManager.UnitList.RemoveAll((x) => x.IsEnemy);
      QuestionModel.Instance.List().Clear();

      // A failed save sets isError, but unlike a failed load, InitAfter still runs.
      if (!GameBattle.SaveTry())
      {
        isError = true;
      }
    }

    InitAfter();
  }

  /// <summary>
  /// Collects party slots 1 to 4, skipping empty ones, and the helper. All their passive skills are
  /// pooled and de-duplicated, and that one list is given to every created unit. Units are numbered
  /// from 1 in slot order, with the helper last: slots 1 and 3 plus a helper give members 1, 2 and
  /// 3.
  /// </summary>
  public virtual void GenerateNormalPlayerUnit()
  {
    int member = 1;
    var party = BaseGameBattle.userParty;
    var members = new List<UserUnitModel>();
    for (int i = 1; i <= 4; i++)
    {
      var u = party.GetMemeber(i);
      if (u != null)
      {
        members.Add(u);
      }
    }
    // The helper comes from the "helper_unit" save entry, or from the unit manager's loader when
    // that entry is null. The entry is then set to null.
    var helper = UserModel.myUser.GetSaveDataTable<GameUnitModel>("helper_unit", null);
    if (helper == null)
    {
      helper = BaseGameBattle.UnitManager.LoadHelperGameUnitModel();
    }
    UserModel.myUser.SetSaveDataTable<GameUnitModel>("helper_unit", null);

    var itemIdList = party.masterItemIdList;
    var partyTargetBit = party.PartyTargetBit;
    var unitTargetBit = 0;

    var passiveSkills = new List<MasterSkillModel>();
    foreach (var u in members)
    {
      if (u != null)
      {
        passiveSkills.AddRange(u.PassiveSkillPlayerAll);
        unitTargetBit = unitTargetBit.OnBit(u.TargetBit);
      }
    }
    // The helper's TargetBit is merged into the party bit that every player unit receives.
    if (helper != null)
    {
      passiveSkills.AddRange(helper.PassiveSkillPlayerAll);
      partyTargetBit = partyTargetBit.OnBit(helper.TargetBit);
    }
    passiveSkills = passiveSkills.RemoveDistinct();

    foreach (var u in members)
    {
      if (u != null)
      {
        new GameBattleUnit(u, member, partyTargetBit, passiveSkills, itemIdList);
        member++;
      }
    }

    if (helper != null)
    {
      new GameBattleUnit(helper, member, partyTargetBit, false, passiveSkills, itemIdList);
      member++;
    }
  }

  /// <summary>
  /// Deletes each current enemy's reference object and removes the enemy from the unit list. Then
  /// it calls ChangePhase and builds the new wave from troop, which reads BaseGameBattle.phase
  /// after that call.
  /// </summary>
  public virtual void GenerateEnemyUnits()
  {
    var dummyUnits = BaseGameBattle.GetUnitByEnemies();
    foreach (var m in dummyUnits)
    {
      if (m.reference != null)
      {
        m.reference.Delete();
      }
      BaseGameBattle.UnitManager.UnitList.Remove(m);
    }
    GameBattle.ChangePhase();
    GenerateEnemyUnit();
  }

  /// <summary>
  /// The TargetBit of every enemy in the wave is merged first, so each enemy unit is created with
  /// the combined bit. troop is parsed again on each of the two loops.
  /// </summary>
  protected virtual void GenerateEnemyUnit()
  {
    var unitTargetBit = 0;
    foreach (var m in troop)
    {
      unitTargetBit = unitTargetBit.OnBit(m.TargetBit);
    }

    var member = 1;
    foreach (var m in troop)
    {
      new GameBattleUnit(m, member, unitTargetBit, true);
      member++;
    }
  }

  /// <summary>
  /// Adds one entry per owned copy of each battle item with a count above 0, up to the dungeon's
  /// itemCount per master item id. For example, count 5 with itemCount 3 adds three entries. The
  /// cap is shared by user item records with the same master id.
  /// </summary>
  protected virtual void GenerateItem()
  {
    var itemList = UserItemModels.Instance.FindAll((x) => x.count > 0 && x.MasterItem != null && x.MasterItem.IsBattle);
    var ids = new List<int>();
    int count = GameBattle.QuestManager.MasterDungeon.itemCount;
    foreach (var userItem in itemList)
    {
      for (int i = 0; i < userItem.count; i++)
      {
        if (ids.FindAll((x) => x == userItem.masterItemId).Count < count)
        {
          ids.Add(userItem.masterItemId);
          BaseGameBattle.ItemManger.AddPossibleItem(userItem.id);
        }
        else
        {
          break;
        }
      }
    }
  }

  protected virtual void InitAfter()
  {
  }

  /// <summary>
  /// Default rates for a plain battle: damage rate 100, enemy status rate 1.0, and no rank
  /// adjustment.
  /// </summary>
  public virtual int GetDamageRate()
  {
    return 100;
  }

  public virtual float GetEnemyUnitStatusRate()
  {
    return 1.0f;
  }

  public virtual bool IsRankBattleEnemyUnitAdjust()
  {
    return false;
  }

  public virtual bool IsError()
  {
    return isError;
  }
}
