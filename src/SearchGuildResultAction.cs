/*
 * Shows guild search results. UpdateList prepares the scroll and starts a coroutine that adds one
 * SearchGuildResultButtonAction per entry in GuildModel.list, one per frame, repositioning the
 * grid after each. The header back action returns to the guild top screen.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;
using UniRx;

public class SearchGuildResultAction : CommonUIAction
{
    [SerializeField] private GameObject noListObj;

    protected override void StartInit()
    {
        UpdateUI();
        base.StartInit();
        onHeaderBacked = () =>
        {
            GameCore.instance.StartCoroutine(GameCore.instance.LoadC<GuildController>().GuildTop());
        };
    }

    public void UpdateUI()
    {
        UpdateList();
        UpdateBg();
    }

    public void UpdateList()
    {
        SettingScroll();
        StartCoroutine(AsyncUpdateList());
    }

    public IEnumerator AsyncUpdateList()
    {
        GameObject parent = Objects;
        UIGrid grid = Objects.GetComponent<UIGrid>();

        if(noListObj != null)
        {
            // The empty marker is shown only when the list is empty at the start, and each item
            // added hides it again.
            noListObj.SetActive(CustomList.IsEmpty(GuildModel.list));
        }

        // Looping over a copy keeps the frame-by-frame build from failing if GuildModel.list is
        // changed meanwhile.
        var list = new List<GuildModel>(GuildModel.list);
        foreach (GuildModel user in list)
        {
            if (noListObj != null)
            {
                noListObj.SetActive(false);
            }
            SearchGuildResultButtonAction.Create(parent, user);
            if (grid != null)
                grid.Reposition();
            // Yielding spreads the row creation over frames, one row per frame.
            yield return null;
        }
    }

    private void UpdateBg()
    {
        if (BgSprite != null)
        {
            BgSprite.atlas = GameCore.instance.CreateUIAtlas(GameUIDefine.BgGuildAtlasKey);
            BgSprite.spriteName = GameUIDefine.BgSpriteKey();
        }
    }

    public override string GetTitleName()
    {
        return Localization.Get("GuildSearchResult_Header_Title");
    }
}
