/*
 * Keeps one lazily created shared history of cooperative battles, and decides whether another
 * battle may start by comparing the number of joined entries to a limit set in the master data.
 */
using System.Collections.Generic;

public class CoopHistoryModels : BaseModels<CoopHistoryModel>
{
    protected CoopHistoryModels()
    {
    }

    public static CoopHistoryModels Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new CoopHistoryModels();
            }
            return instance;
        }
    }

    public void Clear()
    {
        list.Clear();
    }

    public bool IsEnableBattle()
    {
        List<CoopHistoryModel> list = this.ShowList();
        // The count must stay strictly below the limit, so with a limit of 3, three joined entries
        // already block a fourth battle.
        if (list.Count >= MasterDefineModel.GetSameTimeCoopBattleCount())
        {
            return false;
        }
        return true;
    }

    public List<CoopHistoryModel> ShowList()
    {
        // Only entries with a Coop and entryStatus 1 (joined) count toward the limit.
        return this.list.FindAll((CoopHistoryModel x) => (x.Coop != null) && (x.entryStatus == 1));
    }

    protected static CoopHistoryModels instance = null;
}
