/*
 * Builds the guild member screen: on start it fills a scrolling grid with one
 * GuildMemberListButtonAction per entry of GuildMemberModel.list, added over several frames by a
 * coroutine. It also sets the guild background sprite and makes the header back action run
 * GuildController.GuildTop.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class GuildMemberListAction : CommonUIAction
{
	[SerializeField]
	private UILabel memberCountLabel;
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

		if (memberCountLabel != null)
		{
			// Shows the entry count over a fixed 20, so 7 entries read "7/20".
			memberCountLabel.text = CustomString.Formats("{0}/{1}", GuildMemberModel.list.Count, 20);
		}
	}
	public IEnumerator AsyncUpdateList()
	{
		GameObject parent = this.Objects;
		UIGrid grid = this.Objects.GetComponent<UIGrid>();
		// Iterates a copy because the loop yields between frames, and changing the shared list
		// mid-loop would make the enumerator throw.
		var list = new List<GuildMemberModel>(GuildMemberModel.list);
		foreach (GuildMemberModel user in list)
		{
			var obj = GuildMemberListButtonAction.Create(parent, user);
			if (grid != null)
			{
				grid.Reposition();
			}
			// Adds one row per frame, and the grid is repositioned after each row so the partial
			// list stays laid out.
			yield return null;
		}
	}
	private void UpdateBg()
	{
		BgSprite.atlas = GameCore.instance.CreateUIAtlas(GameUIDefine.BgGuildAtlasKey, false);
		BgSprite.spriteName = GameUIDefine.BgSpriteKey();
	}

	public override string GetTitleName()
	{
		return Localization.Get("GuildMemberList_Header_Title", true);
	}

}
