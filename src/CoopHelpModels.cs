/*
 * Keeps one lazily created shared set of help entries; when the base model set ends, it saves
 * under IS_COOP_HELP whether any entry comes from a friend or guild member.
 */
using System.Collections.Generic;

public class CoopHelpModels : BaseModels<CoopHelpModel>
{
    protected CoopHelpModels()
    {
    }

    public static CoopHelpModels Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new CoopHelpModels();
            }
            return instance;
        }
    }

    protected override void ModelSetEnd()
    {
        base.ModelSetEnd();
        bool isHelp = this.IsHelp();
        UserModel.myUser.SetSaveDataTable("IS_COOP_HELP", isHelp);
    }

    public List<CoopHelpModel> ShowList()
    {
        // Keeps only entries that have a Coop and are neither cleared nor failed.
        List<CoopHelpModel> list = this.list.FindAll((CoopHelpModel x) => ((x.Coop != null) && !x.IsClear) && !x.IsFailure);
        return list;
    }

    public bool IsHelp()
    {
        CoopHelpModel model = Instance.Find(x => x.isFriend || x.isGuildMember);
        return (model == null) ? false : true;
    }

    protected static CoopHelpModels instance = null;
}
