/*
 * Lists guild invitations. On start it shows noListObj when GuildModel.list is empty and adds one
 * GuildSelfInviteListButtonAction per entry, one per frame, repositioning the grid after each. It
 * sets the guild background when BgSprite exists and makes the header back action run
 * GuildController.GuildTop. It reads the same static GuildModel.list as the apply list screen.
 */
using UnityEngine;

public class GuildSelfInviteListAction : CommonUIAction
{
	[SerializeField]
	private GameObject noListObj;

	protected override void StartInit()
	{
		UpdateUI();
		base.StartInit();
		onHeaderBacked = () => GameCore.instance.StartCoroutine(GameCore.instance.LoadC<GuildController>().GuildTop());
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
	public System.Collections.IEnumerator AsyncUpdateList()
	{
		GameObject parent = this.Objects;
		UIGrid grid = this.Objects.GetComponent<UIGrid>();

		if (noListObj != null)
		{
			noListObj.SetActive(GuildModel.list.IsEmpty());
		}

		foreach (var user in GuildModel.list)
		{
			var obj = GuildSelfInviteListButtonAction.Create(parent, user);
			if (grid != null)
			{
				grid.Reposition();
			}
			yield return null;
		}
	}

	private void UpdateBg()
	{
		if (BgSprite != null)
		{
			BgSprite.atlas = GameCore.instance.CreateUIAtlas(GameUIDefine.BgGuildAtlasKey, false);
			BgSprite.spriteName = GameUIDefine.BgSpriteKey();
		}
	}

	public override string GetTitleName()
	{
		return Localization.Get("GuildSelfInviteList_Header_Title", true);
	}
}
