/*
 * Screen for editing the player's own guild. StartInit registers it as the static instance, clones
 * GuildModel.selfGuild into a working copy, and shows the background, option labels and emblem. It
 * then binds the buttons. Submit copies the three inputs into the clone and sends it, together
 * with GuildOptionModel.GetModeTypeData, to GuildController.EditGuildSetting. UpdateOption(data)
 * and UpdateEmblem(id, true) are public entry points that write a chosen option set or emblem into
 * the shared option data or the clone. The header back action returns to the guild top screen.
 */
using UnityEngine;
using UniRx;

public class GuildSettingAction : CommonUIAction
{
    /// <summary>
    /// Set in StartInit and not cleared anywhere in this class.
    /// </summary>
    private static GuildSettingAction _instance = null;
    public static GuildSettingAction getInstance()
    {
        return _instance;
    }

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

    private GuildModel guildModel;

    protected override void StartInit()
    {
        _instance = this;
        UpdateUI();
        UpdateAction();
        UpdateOption();
        base.StartInit();
        onHeaderBacked = () =>
        {
            GameCore.instance.StartCoroutine(GameCore.instance.LoadC<GuildController>().GuildTop());
        };
    }

    public void UpdateUI()
    {
        // Edits go into the copy returned by Clone rather than into selfGuild, and that copy is
        // what submit sends.
        guildModel = GuildModel.selfGuild.Clone();
        UpdateBg();
        UpdateOption();
        UpdateEmblem(guildModel.EmblemId);
        // The inputs are filled three frames later, not immediately. AddTo ties the timer to this
        // GameObject, so the timer is dropped if the screen is destroyed before it fires.
        Observable.TimerFrame(3).Subscribe(_ =>
        {
            GuildNameInput.value = guildModel.GuildName;
            GuildSummaryInput.value = guildModel.GuildSummary;
            GuildMessageInput.value = guildModel.GuildMessage;
        }).AddTo(gameObject);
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
            // Reads the inputs' values rather than label.text, so a placeholder shown for an
            // empty input is not sent.
            guildModel.GuildName = GuildNameInput.value;
            guildModel.GuildSummary = GuildSummaryInput.value;
            guildModel.GuildMessage = GuildMessageInput.value;
            // Option values are not copied into guildModel; they are sent separately, taken from
            // the shared GuildOptionModel.GetModeTypeData.
            GameCore.instance.StartCoroutine(GameCore.instance.LoadC<GuildController>().EditGuildSetting(guildModel, GuildOptionModel.GetModeTypeData));
        }
        );
        GameView.UpdateButtonAction(BtnEditOption, () =>
        {
            // Mode is set before the window is created, so the shared option model is in SETTING
            // mode rather than SEARCH mode.
            GuildOptionModel.Mode = GuildOptionModel.MODE.SETTING;
            GuildOptionWindowAction.Create(GameCore.instance.Main, 1000, GuildOptionModel.GetModeTypeData);
        }
        );
        GameView.UpdateButtonAction(BtnGuildEmblem, () =>
        {
            GuildEmblemIconSelectWindowAction action = GuildEmblemIconSelectWindowAction.Create(GameCore.instance.Main);
            // Preselects the emblem held in the clone, which may be an unsubmitted choice.
            action.SetSelect(guildModel.EmblemId);
        }
        );
    }

    public void UpdateOption()
    {
        // This overload reads GuildOptionModel's static fields, not GetModeTypeData.
        IsJoinFree.text = GuildDefine.GetOptionJoinMap(GuildOptionModel.IsJoinFree);
        ActiveType.text = GuildDefine.GetOptionActiveTypeMap(GuildOptionModel.ActiveType);
        MoodType.text = GuildDefine.GetOptionMoodTypeMap(GuildOptionModel.MoodType);
        CoreTimeType.text = GuildDefine.GetOptionCoreTimeTypeMap(GuildOptionModel.CoreTimeType);
    }

    public void UpdateOption(GuildOptionModel.ModeTypeData data)
    {
        // Storing data as the shared selection means the next submit sends these values.
        GuildOptionModel.GetModeTypeData = data;
        IsJoinFree.text = GuildDefine.GetOptionJoinMap(data.isJosinFree);
        ActiveType.text = GuildDefine.GetOptionActiveTypeMap(data.activeType);
        MoodType.text = GuildDefine.GetOptionMoodTypeMap(data.moodType);
        CoreTimeType.text = GuildDefine.GetOptionCoreTimeTypeMap(data.coreTimeType);
    }

    public void UpdateEmblem(int id, bool setData = false)
    {
        // Without the sprite the method returns before setData is applied, so the clone's EmblemId
        // is not updated either.
        if(GuildEmblem == null)
        {
            return;
        }
        INGUIAtlas atlas = MasterEmblemModel.EmblemAtlas(id);
        if (atlas != null)
        {
            GuildEmblem.atlas = atlas;
            GuildEmblem.spriteName = id.ToString();
        }
        // With setData false only the image changes; with true the id is also recorded in the
        // clone, so submit sends it.
        if(setData && guildModel != null)
        {
            guildModel.EmblemId = id;
        }
    }

    public override string GetTitleName()
    {
        return Localization.Get("GuildSetting_Header_Title");
    }
}
