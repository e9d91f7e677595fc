/*
 * Builds one row in the list of guilds that invited the player. Create instantiates the prefab
 * under a parent, stores the GuildModel and fills the row through UpdateAll. UpdateAll copies the
 * guild's texts into labels, shows one join-policy marker chosen by isJoinFree, and sets the
 * emblem, option labels and unit doll. It then binds the two buttons. Each button opens a
 * confirmation dialog whose OK callback starts a GuildController coroutine that rejects or accepts
 * the invite, keyed by this guild's id.
 */
using UnityEngine;

public class GuildSelfInviteListButtonAction : HelperButtonAction
{
    [SerializeField]
    private UILabel GuildName;
    [SerializeField]
    private UILabel GuildSummary;
    [SerializeField]
    private UILabel MemberCount;
    [SerializeField]
    private UILabel MasterName;
    [SerializeField]
    private GameObject UnitDollPos;
    [SerializeField]
    private GameObject BtnInviteCancel;
    [SerializeField]
    private GameObject BtnInviteOk;
    [SerializeField]
    private UILabel MemberCountExt;
    [SerializeField]
    private GameObject GuildJoinFree;
    [SerializeField]
    private GameObject GuildJoinApply;
    [SerializeField]
    private GameObject GuildJoinInviteOnly;
    [SerializeField]
    private UISprite EmblemIcon;
    [SerializeField]
    private UILabel CoreTimeType;
    [SerializeField]
    private UILabel MoodType;
    [SerializeField]
    private UILabel ActiveType;

    public GuildModel Guild = null;

    public static GameObject Create(GameObject parent, GuildModel data)
    {
        GameObject obj = GameView.CreateObject("UI/Guild/ButtonSelfInviteList", parent);
        GuildSelfInviteListButtonAction action = obj.AddComponentSafe<GuildSelfInviteListButtonAction>();
        // Guild must be assigned before UpdateAll runs, because UpdateAll dereferences it with no
        // null check.
        action.SetBaseView();
        action.Guild = data;
        action.UpdateAll();
        return obj;
    }

    public void UpdateAll()
    {
        GuildName.text = Guild.GuildName;
        GuildSummary.text = Guild.GuildSummary;
        MemberCount.text = Guild.memberCount.ToString();
        MasterName.text = Guild.masterUserName;
        // Only the fields below are null-checked, so they may be absent from the prefab; the four
        // labels above are required and throw if unset.
        if(MemberCountExt != null)
        {
            // The capacity shown is the literal 20, the same cap GuildTopPreAction uses when it
            // filters guilds by memberCount < 20.
            MemberCountExt.text = "/ {0}".Formats(20);
        }
        // isJoinFree is read as a three-way code: 0, 1 and 2 each turn on exactly one marker, and
        // any other value hides all three.
        if(GuildJoinFree != null)
        {
            GuildJoinFree.SetActive(Guild.isJoinFree == 0);
        }
        if(GuildJoinApply != null)
        {
            GuildJoinApply.SetActive(Guild.isJoinFree == 1);
        }
        if(GuildJoinInviteOnly != null)
        {
            GuildJoinInviteOnly.SetActive(Guild.isJoinFree == 2);
        }
        if(EmblemIcon != null)
        {
            INGUIAtlas atlas = MasterEmblemModel.EmblemAtlas(Guild.EmblemId);
            // If no atlas is found for the emblem id, the sprite keeps whatever the prefab showed.
            if (atlas != null)
            {
                EmblemIcon.atlas = atlas;
                EmblemIcon.spriteName = Guild.EmblemId.ToString();
            }
        }
        if(CoreTimeType != null)    CoreTimeType.text = GuildDefine.GetOptionCoreTimeTypeMap(Guild.coreTimeType);
        if(ActiveType != null)      ActiveType.text = GuildDefine.GetOptionActiveTypeMap(Guild.activeType);
        if(MoodType != null)        MoodType.text = GuildDefine.GetOptionMoodTypeMap(Guild.moodType); 
        if(UnitDollPos != null)     GameUnitDollAction.Create(UnitDollPos, Guild.gameUnit);

        // The closures read Guild when tapped, not when bound, so replacing Guild without calling
        // UpdateAll changes which guild the buttons act on.
        GameView.UpdateButtonAction(BtnInviteCancel, () =>
        {
            WarningAction.CreateOkAndNg(
                Localization.Get("CONFIRMATION"),
                Localization.Get("Warning_GuildSelfInviteDetail_Cancel"),
                () => { GameCore.instance.StartCoroutine(GameCore.instance.LoadC<GuildController>().RejectInvite(Guild.GuildId)); },
                () => { },
                1000
            );
        }
        );
        GameView.UpdateButtonAction(BtnInviteOk, () =>
        {
            WarningAction.CreateOkAndNg(
                Localization.Get("CONFIRMATION"),
                Guild.GuildName + Localization.Get("Warning_GuildSelfInviteDetail_Join"),
                () => { GameCore.instance.StartCoroutine(GameCore.instance.LoadC<GuildController>().AcceptInvite(Guild.GuildId, Guild.GuildName)); },
                () => { },
                1000
            );
        }
        );
    }
}
