using UnityEngine;

/// <summary>
/// The guild master's window for one member: make them master (job 2), sub-master (job 1) or a
/// plain member (job 0), or remove them from the guild. Each asks for confirmation first.
/// </summary>
public class GuildMemberJobWindowAction : CommonWindowAction
{
	protected override string ButtonTextOK { get { return string.Empty; } }
	protected override string ButtonTextNG { get { return Localization.Get("CLOSE"); } }

	[SerializeField]
	private UILabel UserName;
	[SerializeField]
	private GameObject BtnMaster;
	[SerializeField]
	private GameObject BtnSubMaster;
	[SerializeField]
	private GameObject BtnMember;
	[SerializeField]
	private GameObject BtnRemove;

	private int userId;
	private int jobId;
	private string userName;

	public static GameObject Create(GameObject parent, int userId, int jobId, string userName, int depth = 1000)
	{
		var obj = GameView.CreateObject("UI/Guild/GuildMemberJobWindow", parent, depth);
		var act = obj.AddComponentSafe<GuildMemberJobWindowAction>();
		act.MainPanel.GetComponent<UIPanel>().depth = depth + 1;
		act.userId = userId;
		act.jobId = jobId;
		act.userName = userName;
		act.OnStartAct.AddListener(() => {
			act.Init();
			act.SingleMode();
			act.UpdateUI();
		});
		act.PlayWindow();
		return obj;
	}

	public void UpdateUI()
	{
		if (UserName != null) UserName.text = userName;

		// The member's current job is shown on and cannot be chosen again.
		UpdateJobButton(BtnMaster, 2, "Warning_GuildJobDetail_Master");
		UpdateJobButton(BtnSubMaster, 1, "Warning_GuildJobDetail_SubMaster");
		UpdateJobButton(BtnMember, 0, "Warning_GuildJobDetail_Member");

		GameView.UpdateButtonAction(BtnRemove, () =>
		{
			WarningAction.CreateOkAndNg(Localization.Get("CONFIRMATION"), userName + Localization.Get("Warning_GuildJobLeaveDetail"), () =>
			{
				ActionClose();
				GameCore.instance.StartCoroutine(GameCore.instance.LoadC<GuildController>().RemoveGuildMember(userId));
			}, () => { }, 1100);
		});
	}

	private void UpdateJobButton(GameObject button, int job, string detailKey)
	{
		if (button == null) return;
		GameView.UpdateAllSprite(button, jobId == job ? "btn_01_on" : "btn_01_off");
		if (jobId == job) return;
		GameView.UpdateButtonAction(button, () =>
		{
			WarningAction.CreateOkAndNg(Localization.Get("CONFIRMATION"), userName + Localization.Get(detailKey), () =>
			{
				ActionClose();
				GameCore.instance.StartCoroutine(GameCore.instance.LoadC<GuildController>().UpdateMemberJob(userId, job));
			}, () => { }, 1100);
		});
	}
}
