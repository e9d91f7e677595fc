/*
 * Fills a row for one guild applicant with name, level, title, last login and leader unit doll,
 * and wires the accept and reject buttons. Create instantiates the prefab under the parent,
 * attaches this component, stores the model and fills the row.
 */
using UnityEngine;

public class GuildApplyListButtonAction : HelperButtonAction {
    [SerializeField]UILabel UserName;
    [SerializeField]UILabel UserLevel;
    [SerializeField]GameObject UnitDollPos;
    [SerializeField]GameObject BtnApplyOk;
    [SerializeField]GameObject BtnApplyReject;

    [SerializeField]UILabel LabelLastLogin;
    [SerializeField]UILabel DegreeName;
    public GuildUserListModel User;

    /// <summary>
    /// Returns the created GameObject, not the component.
    /// </summary>
    public static GameObject Create(GameObject parent, GuildUserListModel data)
    {
        GameObject obj = GameView.CreateObject("UI/Guild/ButtonApplyList", parent);
        var button = CustomGameObject.AddComponentSafe<GuildApplyListButtonAction>(obj);
        button.SetBaseView();

        button.User = data;

        button.UpdateAll();
        return obj;
    }

    public void UpdateAll()
    {
        UserName.text = User.userName;
        UserLevel.text = User.userLv.ToString();
        if (DegreeName != null) { DegreeName.text = User.TitleName; }
        if (LabelLastLogin != null)
        {
            // Turns lastLogin into a relative time string through XDate.
            LabelLastLogin.text = XDate.GetTimeAgoString(User.lastLogin);
        }

        if (UnitDollPos != null) {
            // The doll shows the applicant's leader unit.
            GameObject obj = GameUnitDollAction.Create(UnitDollPos, User.leaderUnit);
            var gameUnitDoll = obj.GetComponent<GameUnitDollAction>();
            gameUnitDoll.OnDragScrollView();
            if (gameUnitDoll != null)
            {
                gameUnitDoll.OnDragScrollView();
            }
        }

        // Accept and reject are wired only when the first entry of GuildSelfModel.list has jobId 1
        // or 2; for any other job both buttons are hidden. Each button opens an OK/NG confirmation
        // whose OK runs AcceptApply or RejectApply with the applicant's userId and whose NG does
        // nothing.
        if((GuildSelfModel.list[0].jobId == 2) || (GuildSelfModel.list[0].jobId == 1))
        {
        GameView.UpdateButtonAction(BtnApplyOk, () =>
            {
                WarningAction.CreateOkAndNg(Localization.Get("CONFIRMATION"), Localization.Get("Warning_GuildApplyDetail_Ok"), 
                		() =>
                		{
                    		GameCore.instance.StartCoroutine(GameCore.instance.LoadC<GuildController>().AcceptApply(User.userId));
                		}, 
                		() =>
                		{
                		}, 
                		1000);
            });

        GameView.UpdateButtonAction(BtnApplyReject, () =>
            {
                WarningAction.CreateOkAndNg(Localization.Get("CONFIRMATION"), Localization.Get("Warning_GuildApplyDetail_No"), 
                		() =>
                		{
                    		GameCore.instance.StartCoroutine (GameCore.instance.LoadC<GuildController>().RejectApply(User.userId));
                		}, 
                		() =>
                		{
                		}, 
                		1000);
            });
        }
        else
        {
            BtnApplyOk.SetActive(false);
            BtnApplyReject.SetActive(false);
        }

    }

}
