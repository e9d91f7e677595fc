/*
 * Shows one guild the user has applied to. Create stores the GuildModel in Guild and then calls
 * UpdateAll, which copies the guild's name, summary, master, member count, option labels,
 * join-mode marker, emblem and unit doll into the row. The cancel button opens an OK/NG
 * confirmation whose OK starts the CancelApply coroutine for this guild's id.
 */
using UnityEngine;

public class GuildSelfApplyListButtonAction : HelperButtonAction
{
	[SerializeField]
	private UILabel				GuildName;
	[SerializeField]
	private UILabel				GuildSummary;
	[SerializeField]
	private GameObject			UnitDollPos;
	[SerializeField]
	private GameObject			BtnApplyCancel;
	[SerializeField]
	private UISprite			EmblemIcon;

	[SerializeField]
	private GameObject          GuildJoinFree;
	[SerializeField]
	private GameObject          GuildJoinApply;
	[SerializeField]
	private GameObject          GuildJoinInviteOnly;

	[SerializeField]
	private UILabel MemberCount;
	[SerializeField]
	private UILabel MemberCountExt;

	[SerializeField]
	private UILabel MasterName;
	[SerializeField]
	private UILabel CoreTimeType;
	[SerializeField]
	private UILabel MoodType;
	[SerializeField]
	private UILabel ActiveType;
	/// <summary>
	/// Must be set before UpdateAll, which reads it without a null check; Create does this in that
	/// order.
	/// </summary>
	public GuildModel Guild;

	public static GameObject Create(GameObject parent, GuildModel data)
	{
		var obj = GameView.CreateObject("UI/Guild/ButtonSelfApplyList", parent);
		var act = obj.AddComponentSafe<GuildSelfApplyListButtonAction>();
		act.SetBaseView();
		act.Guild = data;
		act.UpdateAll();
		return obj;
	}

	public void UpdateAll()
	{
		GuildName.text = Guild.GuildName;
		GuildSummary.text = Guild.GuildSummary;
		
		// isJoinFree picks one marker: 0 for free, 1 for apply, 2 for invite only; any other value
		// hides all three.
		if(GuildJoinFree != null)
			GuildJoinFree.SetActive(Guild.isJoinFree == 0);
		if(GuildJoinApply != null)
			GuildJoinApply.SetActive(Guild.isJoinFree == 1);
		if(GuildJoinInviteOnly != null)
			GuildJoinInviteOnly.SetActive(Guild.isJoinFree == 2);

		if (MemberCount != null)
			MemberCount.text = Guild.memberCount.ToString();
		if (MemberCountExt != null)
			MemberCountExt.text = CustomString.Formats("/ {0}", 20);

		if (MasterName != null)
			MasterName.text = Guild.masterUserName;
		if (EmblemIcon != null)
		{
			// When no atlas is returned the icon keeps its prefab sprite; otherwise the sprite
			// name is the emblem id as text.
			var atlas = MasterEmblemModel.EmblemAtlas(Guild.EmblemId);
			if (atlas != null)
			{
				EmblemIcon.atlas    = atlas;
				EmblemIcon.spriteName = Guild.EmblemId.ToString();
			}
		}

		if (CoreTimeType != null)
			CoreTimeType.text = GuildDefine.GetOptionCoreTimeTypeMap(Guild.coreTimeType);
		if (ActiveType != null)
			ActiveType.text = GuildDefine.GetOptionActiveTypeMap(Guild.activeType);
		if (MoodType != null)
			MoodType.text = GuildDefine.GetOptionMoodTypeMap(Guild.moodType);

		if (UnitDollPos != null)
		{
			GameUnitDollAction.Create(UnitDollPos, Guild.gameUnit);
		}
		// The NG handler is empty, so declining sends nothing.
		GameView.UpdateButtonAction(BtnApplyCancel,
		() => WarningAction.CreateOkAndNg(Localization.Get("CONFIRMATION", true), Localization.Get("Warning_GuildSelfApplyDetail_Cancel", true), () =>
		{
			GameCore.instance.StartCoroutine(GameCore.instance.LoadC<GuildController>().CancelApply(Guild.GuildId));
		}, () => { }));
	}
}
