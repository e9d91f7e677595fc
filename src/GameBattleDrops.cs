/*
 * Reads per-phase drop tables from the user's quest action: money and unit lists, plus item lists
 * split on commas. Each phase entry is an underscore-separated string with one token per enemy
 * slot, member 1 first, and "0" means no drop. Unit and item tokens may carry further fields after
 * ':', with the id first. The now* properties count every drop from phases already passed, plus
 * drops from current-phase slots whose enemy, matched by partyMember, is dead. Money is multiplied
 * by the payment bonus rate when that rate is above 0.
 */
using System.Collections.Generic;

public class GameBattleDrops
{
  public GameBattleDrops()
  {
  }

  public static List<string> dropMoneys
  {
    get
    {
      return UserModel.myUser.UserQuestAction.QuestMoneySplit;  
    }
  }

  /// <summary>
  /// Covers phases 0 up to phaseMax regardless of kills, skipping "0" tokens and phases at or
  /// beyond dropUnits.Count. For example, "100_0_250" with bonus rate 1.5 adds 150 and 375.
  /// </summary>
  public static List<int> dropAllMoneys
  {
    get
    {
      List<int> retList = new List<int>();
      float moneyBonusRate = UserModel.myUser.GetNowPaymentBonus.GetBattleMoneyRate;

      for (int i = 0; i < BaseGameBattle.phaseMax; i++)
      {
        if (dropUnits.Count <= i) continue;
        string[] retArray = dropMoneys[i].Split('_');
        foreach (string n in retArray)
        {
          if(n != "0")
          {
            int nInt = int.Parse(n);
            if (moneyBonusRate > 0f) {
              nInt = (int)(nInt * moneyBonusRate);
            }
            retList.Add(nInt);
          }
        }
      }
      return retList;
    }
  }

  public static List<int> nowDropMoneys
  {
    get
    {
      List<int> returnList = new List<int>();
      // Before the first phase starts there is nothing earned, so the list is empty.
      if (BaseGameBattle.phase < 1) {
        return returnList;
      }
      int nowPhase = BaseGameBattle.phase - 1;
      float moneyBonusRate = UserModel.myUser.GetNowPaymentBonus.GetBattleMoneyRate;

      //  倒したフェーズまでのお金
      for (int i = 0; i < nowPhase; i++)
      {
        if (dropUnits.Count <= i) continue;
        string[] retArray = dropMoneys[i].Split('_');
        foreach (string n in retArray)
        {
          if(n == "0")
          {
            continue;
          }
          int nInt = int.Parse(n);
          if (moneyBonusRate > 0f) {
            nInt = (int)(nInt * moneyBonusRate);
          }
          returnList.Add(nInt);
        }
      }

      //  倒したお金（今回のフェーズの倒したユニットだけ）
      if (BaseGameBattle.phase <= BaseGameBattle.phaseMax)
      {
        int i = BaseGameBattle.phase - 1;
        string moneys = dropMoneys.GetAt(i);
        if (!moneys.IsNullOrEmpty())
        {
          string[] retArray = moneys.Split('_');
          int member = 1;
          // member advances for every token, "0" included, so the token position stays aligned
          // with partyMember. For example, "0_300" checks only member 2.
          foreach (string n in retArray)
          {
            if (n != "0" && n != string.Empty)
            {
              var enemy = BaseGameBattle.UnitManager.UnitList.Find((x) => x.IsEnemy && x.partyMember == member);  
              if (enemy != null && enemy.IsDead)
              {
                int nInt = int.Parse(n);
                if (moneyBonusRate > 0f) {
                  nInt = (int)(nInt * moneyBonusRate);
                }
                returnList.Add(nInt);
              }
            }
            member++;
          }
        }
      }

      return returnList;
    }
  }

  /// <summary>
  /// Returns the raw money token for the member in the current phase, with no bonus applied.
  /// Outside a normal battle, or when the phase is out of range, it returns 0. Member 1 reads the
  /// first token.
  /// </summary>
  public static int GetDropMoney(int member)
  {
    if (!BaseGameBattle.isNormalBattle)
    {
      return 0;
    }

    int phase = BaseGameBattle.phase - 1;
    int memById = member - 1;

    if (dropMoneys.Count <= phase || phase < 0)
    {
      return 0;
    }

    string moneys = dropMoneys[phase];
    string[] retArray = moneys.Split('_');
    return int.Parse(retArray[memById]);
  }

  /// <summary>
  /// Takes the id before ':' in the member's token for the current phase; "0" gives null.
  /// </summary>
  public static MasterUnitModel GetDropUnit(int member)
  {
    if (!BaseGameBattle.isNormalBattle)
    {
      return null;
    }

    int phase = BaseGameBattle.phase - 1;
    int memById = member - 1;

    if (dropUnits.Count <= phase || phase < 0)
    {
      return null;
    }

    string units = dropUnits[phase];
    string[] retArray = units.Split('_');
    string id = retArray[memById].Split(':')[0];
    if (id == "0") {
      return null;
    }
    return MasterUnitModels.Instance.FindId(int.Parse(id));
  }

  public static MasterItemModel GetDropItem(int member)
  {
    if (!BaseGameBattle.isNormalBattle)
    {
      return null;
    }

    int phase = BaseGameBattle.phase - 1;
    int memById = member - 1;

    if (dropItems.Count <= phase || phase < 0)
    {
      return null;
    }

    string items = dropItems[phase];
    string[] retArray = items.Split('_');
    string id = retArray[memById].Split(':')[0];
    if (id == "0") {
      return null;
    }
    // Same token lookup as GetDropUnit, resolved against the item master instead.
    return MasterItemModel.FindId(int.Parse(id));
  }

  public static List<string> dropUnits
  {
    get
    {
      return UserModel.myUser.UserQuestAction.QuestUnitSplit;  
    }
  }

  public static List<MasterUnitModel> nowDropUnits
  {
    get
    {
      List<MasterUnitModel> retList = new List<MasterUnitModel>();
      if (BaseGameBattle.phase < 1) {
        return retList;
      }
      int nowPhase = BaseGameBattle.phase - 1;

      //  倒したフェーズまでのユニット
      for (int i = 0; i < nowPhase; i++)
      {
        if (dropUnits.Count <= i) continue;
        string[] retArray = dropUnits[i].Split('_');
        foreach (string n in retArray)
        {
          var col = n.Split(':');
          int id = 0;
          // Earlier-phase tokens whose id part does not parse as an integer are skipped, as are
          // zero ids.
          if (int.TryParse(col[0], out id))
          {
            if (id == 0)
            {
              continue;
            }
            retList.Add(MasterUnitModels.Instance.FindId(int.Parse(col[0])));
          }
        }
      }

      //  倒したユニット（今回のフェーズの倒したユニットだけ）
      if (BaseGameBattle.phase <= BaseGameBattle.phaseMax)
      {
        int i = BaseGameBattle.phase - 1;
        var list = dropUnits.GetAt(i);
        if (!list.IsNullOrEmpty())
        {
          string[] retArray = list.Split('_');
          int member = 1;
          foreach (string n in retArray)
          {
            string id = n.Split(':')[0];
            if (id != "0" && id != string.Empty)
            {
              var enemy = BaseGameBattle.UnitManager.UnitList.Find((x) => x.IsEnemy && x.partyMember == member);  
              if (enemy != null && enemy.IsDead)
              {
                retList.Add(MasterUnitModels.Instance.FindId(int.Parse(id)));
              }
            }
            member++;
          }
        }
      }
      return retList;
    }
  }

  /// <summary>
  /// Rebuilt from questItems on every read, one comma-separated entry per phase.
  /// </summary>
  public static List<string> dropItems
  {
    get
    {
      var o = new List<string>();
      var items = UserModel.myUser.UserQuestAction.questItems.Split(',');
      foreach (var i in items)
      {
        o.Add(i);
      }
      return o;
    }
  }

  public static List<string> nowDropItems
  {
    get
    {
      List<string> retList = new List<string>();
      if (BaseGameBattle.phase < 1) {
        return retList;
      }
      int nowPhase = BaseGameBattle.phase - 1;

      //  倒したフェーズまでのアイテム
      for (int i = 0; i < nowPhase; i++)
      {
        if (dropItems.Count <= i) continue;
        string[] retArray = dropItems[i].Split('_');
        foreach (string n in retArray)
        {
          string id = n.Split(':')[0];
          if (id == "0")
          {
            continue;
          }
          // Item tokens are returned whole, including any fields after ':', not only the id.
          retList.Add(n);
        }
      }

      //  倒したアイテム（今回のフェーズの倒したユニットだけ）
      if (BaseGameBattle.phase <= BaseGameBattle.phaseMax)
      {
        int i = BaseGameBattle.phase - 1;
        var list = dropItems.GetAt(i);
        if (!list.IsNullOrEmpty())
        {
          string[] retArray = list.Split('_');
          int member = 1;
          foreach (string n in retArray)
          {
            string id = n.Split(':')[0];
            if (id != "0" && id != string.Empty)
            {
              var enemy = BaseGameBattle.UnitManager.UnitList.Find((x) => x.IsEnemy && x.partyMember == member);  
              if (enemy != null && enemy.IsDead)
              {
                retList.Add(n);
              }
            }
            member++;
          }
        }
      }
      return retList;
    }
  }
}
