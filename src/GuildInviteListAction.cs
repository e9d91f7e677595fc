using UnityEngine;

/// <summary>
/// The players the guild has invited (scene GuildInviteList; GuildController.InviteList fills
/// GuildUserListModel.list): one row each with the name, level and last login, and a button that
/// cancels the invitation. Built as GuildSelfInviteListAction is.
/// </summary>
public class GuildInviteListAction : CommonUIAction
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
		SettingScroll();
		StartCoroutine(AsyncUpdateList());
		if (BgSprite != null)
		{
			BgSprite.atlas = GameCore.instance.CreateUIAtlas(GameUIDefine.BgGuildAtlasKey, false);
			BgSprite.spriteName = GameUIDefine.BgSpriteKey();
		}
	}

	public System.Collections.IEnumerator AsyncUpdateList()
	{
		GameObject parent = this.Objects;
		UIGrid grid = parent.GetComponent<UIGrid>();
		if (noListObj != null)
		{
			noListObj.SetActive(GuildUserListModel.list.IsEmpty());
		}
		var list = new System.Collections.Generic.List<GuildUserListModel>(GuildUserListModel.list);
		foreach (var user in list)
		{
			CreateRow(parent, user);
			if (grid != null)
			{
				grid.Reposition();
			}
			yield return null;
		}
	}

	private void CreateRow(GameObject parent, GuildUserListModel user)
	{
		GameObject obj = GameView.CreateObject("UI/Guild/ButtonInviteList", parent);
		CustomGameObject.FindChild(obj, "UserName").GetComponent<UILabel>().text = user.userName;
		CustomGameObject.FindChild(obj, "UserLevel").GetComponent<UILabel>().text = user.userLv.ToString();
		CustomGameObject.FindChild(obj, "LastLogin").GetComponent<UILabel>().text = XDate.GetTimeAgoString(user.lastLogin);
		var userId = user.userId;
		GameView.UpdateButtonAction(CustomGameObject.FindChild(obj, "BtnInviteCancel"), () =>
		{
			WarningAction.CreateOkAndNg(Localization.Get("CONFIRMATION"), Localization.Get("Warning_GuildInviteDetail_Cancel"), () =>
			{
				GameCore.instance.StartCoroutine(GameCore.instance.LoadC<GuildController>().CancelInvite(userId));
			}, () => { }, 1000);
		});
	}

	public override string GetTitleName()
	{
		return Localization.Get("GuildInviteList_Header_Title", true);
	}
}
