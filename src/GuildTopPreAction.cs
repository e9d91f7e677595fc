/*
 * Guild entry screen with search, create, received-invite and sent-apply buttons. UpdateUI resets
 * the shared GuildOptionModel, binds those buttons, then runs a default search and features one
 * random guild with room under BtnGuildPos. After that search returns, it quietly fetches the
 * invite list and shows SelfInviteBatch when GuildModel.list is not empty.
 */
using UnityEngine;
using System.Collections.Generic;
using UniRx;

public class GuildTopPreAction : CommonUIAction
{
    [SerializeField]
    private GameObject BtnSearch;
    [SerializeField]
    private GameObject BtnCreate;
    [SerializeField]
    private GameObject BtnSelfInvite;
    [SerializeField]
    private GameObject BtnSelfApply;
    [SerializeField]
    private GameObject BtnGuildPos;
    [SerializeField]
    private GameObject SelfInviteBatch;

    protected override void StartInit()
    {
        UpdateUI();
        base.StartInit();
        onHeaderBacked = () =>
        {
            GameCore.instance.StartCoroutine(GameCore.instance.LoadC<HomeController>().MainFromNonTitle());
        };
    }

    public void UpdateUI()
    {
        UpdateBg();
        // Reset before binding, so windows opened from here start from the default options.
        GuildOptionModel.Init();
        GameView.UpdateButtonAction(BtnSearch, () =>
        {
            // Mode and InitSearch must both run before CreateSearch, which receives the freshly
            // reset data.
            GuildOptionModel.Mode = GuildOptionModel.MODE.SEARCH;
            GuildOptionModel.InitSearch();
            GuildOptionWindowAction.CreateSearch(GameCore.instance.Main, 1000, GuildOptionModel.GetModeTypeData);
        }
        );
        GameView.UpdateButtonAction(BtnCreate, () =>
        {
            GameCore.instance.StartCoroutine(GameCore.instance.LoadC<GuildController>().CreateGuildCreate());
        }
        );
        GameView.UpdateButtonAction(BtnSelfInvite, () =>
        {
            GameCore.instance.StartCoroutine(GameCore.instance.LoadC<GuildController>().SelfInviteList(true, true));
        }
        );
        GameView.UpdateButtonAction(BtnSelfApply, () =>
        {
            GameCore.instance.StartCoroutine(GameCore.instance.LoadC<GuildController>().SelfApplyList());
        }
        );

        // 検索結果リストを取得.
        Observable.FromCoroutineValue<int>(() => GameCore.instance.LoadC<GuildController>().SearchGuild(0, -1, -1, -1, false, false), true).Subscribe(num =>
        {
            // The featured guild depends on success, but the invite fetch below runs whatever the
            // search returned.
            if (num == (int)GameDefine.iCONST.SUCCESS)
            {
                GuildSet();
            }
            if (SelfInviteBatch != null)
            {
                Observable.FromCoroutineValue<int>(x => GameCore.instance.LoadC<GuildController>().SelfInviteList(false, false), true).Where(x => x == (int)GameDefine.iCONST.SUCCESS).Subscribe(x =>
                {
                    // Checks GuildModel.list, the list GuildSet drew from, as it stands after the
                    // invite fetch.
                    if (!CustomList.IsEmpty(GuildModel.list))
                    {
                        SetShowBatch(true);
                    }
                }).AddTo(gameObject);
            }
        }).AddTo(gameObject);
    }

    private void UpdateBg()
    {
        // Unlike the other guild screens, this one does not null-check BgSprite.
        BgSprite.atlas = GameCore.instance.CreateUIAtlas(GameUIDefine.BgGuildAtlasKey);
        BgSprite.spriteName = GameUIDefine.BgSpriteKey();
    }

    private void GuildSet()
    {
        if (BtnGuildPos == null)
        {
            return;
        }
        List<GuildModel> listGuild = GuildModel.list;
        if (CustomList.IsEmpty(listGuild))
        {
            return;
        }
        // Guilds at 20 members or more are dropped; for example, a guild with 19 members stays and
        // one with 20 is excluded.
        listGuild = listGuild.FindAll(x => x.memberCount < 20);
        SearchGuildResultButtonAction.Create(BtnGuildPos, CustomList.GetRandom(listGuild));
    }

    /// <summary>
    /// Null-safe, since the badge is optional in the prefab.
    /// </summary>
    public void SetShowBatch(bool show)
    {
        if (SelfInviteBatch != null)
        {
            SelfInviteBatch.SetActive(show);
        }
    }

    public override string GetTitleName()
    {
        return Localization.Get("GuildTop_Header_Title");
    }
}
