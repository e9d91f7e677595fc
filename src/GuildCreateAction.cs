using UnityEngine;

/// <summary>
/// Guild creation screen: name, summary, message, emblem and options, sent when Submit is pressed.
/// Built as GuildSettingAction is.
/// </summary>
public class GuildCreateAction : CommonUIAction
{
    private static GuildCreateAction _instance = null;
    /// <summary>
    /// Returns the most recently started screen, or null before any has started.
    /// </summary>
    public static GuildCreateAction getInstance()
    {
        return _instance;
    }

    /// <summary>The first emblem (atlas emblem_1, id 0101).</summary>
    private const int DEFAULT_EMBLEM_ID = 101;

    [SerializeField]
    private UILabel IsJoinFree;
    [SerializeField]
    private UILabel ActiveType;
    [SerializeField]
    private UILabel MoodType;
    [SerializeField]
    private UILabel CoreTimeType;
    [SerializeField]
    private GameObject BtnSubmit;
    [SerializeField]
    private GameObject BtnEditOption;
    [SerializeField]
    private GameObject BtnGuildEmblem;
    [SerializeField]
    private UISprite GuildEmblem;
    [SerializeField]
    private UIInput GuildNameInput;
    [SerializeField]
    private UIInput GuildSummaryInput;
    [SerializeField]
    private UIInput GuildMessageInput;

    private int emblemId = DEFAULT_EMBLEM_ID;

    protected override void StartInit()
    {
        _instance = this;
        GuildOptionModel.Init();
        UpdateBg();
        UpdateAction();
        UpdateOption(GuildOptionModel.GetModeTypeData);
        UpdateEmblem(emblemId);
        base.StartInit();
        onHeaderBacked = () =>
        {
            GameCore.instance.StartCoroutine(GameCore.instance.LoadC<GuildController>().GuildTop());
        };
    }

    private void UpdateBg()
    {
        if (BgSprite != null)
        {
            BgSprite.atlas = GameCore.instance.CreateUIAtlas(GameUIDefine.BgGuildAtlasKey);
            BgSprite.spriteName = GameUIDefine.BgSpriteKey();
        }
    }

    public void UpdateAction()
    {
        GameView.UpdateButtonAction(BtnSubmit, () =>
        {
            GameCore.instance.StartCoroutine(GameCore.instance.LoadC<GuildController>().GuildCreate(
                GuildNameInput.value, GuildSummaryInput.value, GuildMessageInput.value, emblemId, GuildOptionModel.GetModeTypeData));
        });
        GameView.UpdateButtonAction(BtnEditOption, () =>
        {
            GuildOptionModel.Mode = GuildOptionModel.MODE.CREATE;
            GuildOptionWindowAction.Create(GameCore.instance.Main, 1000, GuildOptionModel.GetModeTypeData);
        });
        GameView.UpdateButtonAction(BtnGuildEmblem, () =>
        {
            GuildEmblemIconSelectWindowAction action = GuildEmblemIconSelectWindowAction.Create(GameCore.instance.Main);
            action.SetSelect(emblemId);
        });
    }

    /// <summary>
    /// Called back with chosen options; they are kept as the shared data that Submit sends.
    /// </summary>
    public void UpdateOption(GuildOptionModel.ModeTypeData data)
    {
        GuildOptionModel.GetModeTypeData = data;
        IsJoinFree.text = GuildDefine.GetOptionJoinMap(data.isJosinFree);
        ActiveType.text = GuildDefine.GetOptionActiveTypeMap(data.activeType);
        MoodType.text = GuildDefine.GetOptionMoodTypeMap(data.moodType);
        CoreTimeType.text = GuildDefine.GetOptionCoreTimeTypeMap(data.coreTimeType);
    }

    /// <summary>The chosen emblem, sent when Submit is pressed.</summary>
    public void UpdateEmblem(int id)
    {
        emblemId = id;
        if (GuildEmblem == null)
        {
            return;
        }
        INGUIAtlas atlas = MasterEmblemModel.EmblemAtlas(id);
        if (atlas != null)
        {
            GuildEmblem.atlas = atlas;
            GuildEmblem.spriteName = id.ToString();
        }
    }

    public override string GetTitleName()
    {
        return Localization.Get("GuildCreate_Header_Title");
    }
}
