/*
 * Lists the guilds the user has applied to. On start it shows noListObj when GuildModel.list is
 * empty and adds one GuildSelfApplyListButtonAction per entry, one per frame, repositioning the
 * grid after each. It sets the guild background when BgSprite exists and makes the header back
 * action run GuildController.GuildTop.
 */
using UnityEngine;

public class GuildSelfApplyListAction : CommonUIAction
{
	[SerializeField]
	private GameObject			noListObj;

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
			var obj = GuildSelfApplyListButtonAction.Create(parent, user);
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
		return Localization.Get("GuildSelfApplyList_Header_Title", true);
	}
}
