using System;
using UnityEngine;
using UniRx;

/// <summary>
/// The home screen (scene Home): the party leader's card (member 1), the quest entrances (normal, event,
/// tower, arena, co-op, guild), missions, mail, the menu and the daily stamina take, and the co-op
/// help and guild chat badges the server reports (HomeController.AsyncGetActiveData2). During the
/// tutorial it starts the tutorial's guidance for the current step each time Home is reached.
/// </summary>
public class HomeMainAction : CommonUIAction
{
	[Serializable]
	public class View
	{
		public HomeUnitInfo unitInfo;
		public GameObject btnQuest;
		public GameObject btnEvent;
		public GameObject btnTower;
		public GameObject btnArena;
		public GameObject btnCoop;
		public GameObject btnGuild;
		public GameObject btnMission;
		public GameObject btnMail;
		public GameObject btnMenu;
		public GameObject btnStrengthTake;
		public GameObject coopHelpBadge;
		public GameObject guildChatBadge;
		public GameObject strengthTakeBadge;
	}
	[SerializeField]
	private View view;

	protected override void StartInit()
	{
		base.StartInit();
		var home = GameCore.instance.LoadC<HomeController>();
		home.OnActiveData.AsObservable().Subscribe(UpdateActiveData).AddTo(gameObject);

		UpdateUI();
	}

	protected override void StartTrasitionEnd()
	{
		base.StartTrasitionEnd();
		var home = GameCore.instance.LoadC<HomeController>();
		GameCore.instance.StartCoroutine(home.AsyncGetActiveData2());

		// The tutorial's guidance on Home (the gacha, unit, quest, mission and convert steps).
		if (UserModel.myUser.IsTutorial)
		{
			GameCore.instance.StartCoroutine(GameCore.instance.LoadC<TutorialController>().ExecuteMajorTutorial());
		}
	}

	public void UpdateUI()
	{
		if (view.coopHelpBadge != null) view.coopHelpBadge.SetActive(false);
		if (view.guildChatBadge != null) view.guildChatBadge.SetActive(UserModel.myUser.GetSaveDataTable<bool>("IS_GUILD_CHAT", false));
		UpdateStrengthTakeBadge();

		GameView.UpdateButtonAction(view.btnQuest, () => GameCore.instance.StartCoroutine(GameCore.instance.LoadC<WorldController>().NormalWorld()));
		GameView.UpdateButtonAction(view.btnEvent, () => GameCore.instance.StartCoroutine(GameCore.instance.LoadC<WorldController>().EventWorld()));
		GameView.UpdateButtonAction(view.btnTower, () => GameCore.instance.StartCoroutine(GameCore.instance.LoadC<WorldController>().DungeonTower()));
		GameView.UpdateButtonAction(view.btnArena, () => GameCore.instance.StartCoroutine(GameCore.instance.LoadC<ArenaController>().Top()));
		GameView.UpdateButtonAction(view.btnCoop, () => GameCore.instance.StartCoroutine(GameCore.instance.LoadC<CoopController>().DataLoadAndTop()));
		GameView.UpdateButtonAction(view.btnGuild, () => GameCore.instance.StartCoroutine(GameCore.instance.LoadC<GuildController>().GuildTop()));
		GameView.UpdateButtonAction(view.btnMission, () => GameCore.instance.StartCoroutine(GameCore.instance.LoadC<MissionController>().MissionDataLoad()));
		GameView.UpdateButtonAction(view.btnMail, () => GameCore.instance.StartCoroutine(GameCore.instance.LoadC<MailController>().List()));
		GameView.UpdateButtonAction(view.btnMenu, () => GameCore.instance.StartCoroutine(GameCore.instance.LoadC<MenuController>().List()));
		GameView.UpdateButtonAction(view.btnStrengthTake, () => StrengthTakeWindow.Create(1000, UpdateStrengthTakeBadge));

		if (view.unitInfo != null)
		{
			view.unitInfo.UpdateUnitInfo(1);
		}
	}

	/// <summary>The daily stamina take's badge: shown while a take is open and not yet taken today.</summary>
	private void UpdateStrengthTakeBadge()
	{
		if (view.strengthTakeBadge != null) view.strengthTakeBadge.SetActive(UserStrengthTakeModels.Instance.HasNowCanTake());
	}

	private void UpdateActiveData(HomeController.HomeActiveData data)
	{
		if (view.coopHelpBadge != null) view.coopHelpBadge.SetActive(data.IsCoopHelp);
		if (view.guildChatBadge != null) view.guildChatBadge.SetActive(data.IsGuildChatUnread);
	}

	public override string GetTitleName()
	{
		return string.Empty;
	}

	public override int GetFooterType()
	{
		return FooterType.Home;
	}
}
