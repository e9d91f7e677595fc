/*
 * Keeps one lazily created shared set of event masters, and lists the open events that are shown
 * or have condition show type 1, ordered by priority.
 */
using System;
using System.Collections.Generic;

public class CoopMasterEventModels : BaseModels<CoopMasterEventModel>
{
    protected CoopMasterEventModels()
    {
    }

    public static CoopMasterEventModels Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new CoopMasterEventModels();
            }
            return instance;
        }
    }

    public List<CoopMasterEventModel> ShowEvent
    {
        get
        {
            List<CoopMasterEventModel> list = Instance.FindAll(x => x.IsOpen && (x.IsShow || (x.conditionShowType == 1)));
            // Sorts by ascending priority, so with priorities 2 and 5 the priority-2 event comes
            // first.
            list.Sort((x, y) => x.priority - y.priority);
            return list;
        }
    }

    protected static CoopMasterEventModels instance = null;
}
