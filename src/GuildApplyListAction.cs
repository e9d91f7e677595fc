/*
 * Lists pending guild applications. It shows the empty-list marker when GuildUserListModel.list
 * has no entries. It then creates one apply-list button per applicant under Objects, one per
 * frame, repositioning the grid after each. Back from the header returns to the guild top.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


public class GuildApplyListAction : CommonUIAction {

    [SerializeField] GameObject noListObj;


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
        var grid = Objects.GetComponent<UIGrid>();
        if(noListObj != null)
        {
            noListObj.SetActive(GuildUserListModel.list.IsEmpty());
        }
        // Loops over a copy, so changes to GuildUserListModel.list while the coroutine runs don't
        // disturb the iteration.
        List<GuildUserListModel> userList = new List<GuildUserListModel>(GuildUserListModel.list);
        foreach(GuildUserListModel user in userList)
        {

            GuildApplyListButtonAction.Create(parent, user);
            if(grid != null)
            {
                grid.Reposition();
            }
            // Yielding after each row spreads creation across frames.
            yield return null;
        }

    }
    void UpdateBg()
    {
        if (BgSprite != null)
        {
            UIAtlas atlas = GameCore.instance.CreateUIAtlas(GameUIDefine.BgGuildAtlasKey);
            BgSprite.atlas = atlas;
            BgSprite.spriteName = GameUIDefine.BgSpriteKey();
        }
    }

    public override string GetTitleName()
    {
        return Localization.Get("GuildApplyList_Header_Title");
    }
}
