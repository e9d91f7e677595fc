/*
 * Shows one title's name, whether the user has it, its description, and the mission that grants it
 * if one exists. Create stores the title before PlayWindow, and Init runs when OnStartAct fires.
 */
using UnityEngine;

public class UserInfoDegreeDetailWindowAction : CommonWindowAction
{
    [SerializeField]
    private UILabel titleName;
    [SerializeField]
    private GameObject getObj;

    private MasterTitleModel masterTitle;

    public static UserInfoDegreeDetailWindowAction Create(int depth, MasterTitleModel masterTitle)
    {
        // The object is created without a depth, and the given depth is then applied to all of its
        // panels.
        var obj = GameView.CreateObject("UI/UserInfo/UserInfoDegreeDetail", GameCore.instance.Main);
        UserInfoDegreeDetailWindowAction act = obj.AddComponentSafe<UserInfoDegreeDetailWindowAction>();
        GameView.SetUIPanelDepthAll(obj, depth);

        act.masterTitle = masterTitle;
        act.OnStartAct.AddListener(() =>
        {
            act.Init();
        });
        act.PlayWindow();
        return act;
    }

    public override void Init()
    {
        base.Init();

        SingleMode();

        if (masterTitle != null)
        {
            if (titleName != null)
            {
                titleName.text = masterTitle.name;
            }
            if (getObj != null)
            {
                getObj.SetActive(masterTitle.IsMyEnable);
            }
            // Looks for a mission whose reward title is this title; missions with no reward title
            // are skipped before the comparison.
            var model = MasterMissionModels.Instance.Find((x) =>
            {
                return x.rewardInfo.MasterTitle != null && x.rewardInfo.MasterTitle == masterTitle;
            });
            if (model != null)
            {
                // A newline is added only when the title text is non-empty; for example, detail
                // "A" becomes "A\n" followed by the formatted mission line.
                var detail = Detail;
                if (!CustomString.IsNullOrEmpty(detail)) detail += "\n";
                // Newlines in the mission name are removed before it is put into the localized
                // format.
                detail += CustomString.Formats(Localization.Get("UserInfoDegreeDetail_Window_Detail_Get"), CustomString.RemoveNewLine(model.name));
                SettingDetail(detail);
            }
        }
    }
    
    /// <summary>
    /// Without a title this returns a single space rather than an empty string.
    /// </summary>
    protected override string Detail { get { if (masterTitle != null) { return masterTitle.detail; } return " "; } }

    protected override string ButtonTextNG { get { return string.Empty; } }

}
