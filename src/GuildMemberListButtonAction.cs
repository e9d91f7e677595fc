/*
 * Fills one member row from a GuildMemberModel: name, time since last login, level, title, one job
 * badge, a marker on the viewer's own row and a doll of the leader unit. It also wires a
 * job-change button only when the viewer may use it. Create instantiates the prefab, attaches this
 * component, calls SetBaseView and then runs UpdateUI once with the given model.
 */
using UnityEngine;

public class GuildMemberListButtonAction : HelperButtonAction
{
	[SerializeField]
	private UILabel				LabelUserName;
	[SerializeField]
	private UILabel				LabelLastLogin;
	[SerializeField]
	private GameObject			BtnUpdateJob;
	[SerializeField]
	private GameObject			UnitDollPos;

	[SerializeField]
	private GameObject			SubMasterJob;
	[SerializeField]
	private GameObject			MasterJob;
	[SerializeField]
	private GameObject			MemberJob;
	[SerializeField]
	private UILabel			PlayerLavel;

	[SerializeField]
	private GameObject Marker;

	[SerializeField]
	private UILabel DegreeName;

	public static GameObject Create(GameObject parent, GuildMemberModel data)
	{
		var obj = GameView.CreateObject("UI/Guild/ButtonGuildMember", parent);
		var act = obj.AddComponentSafe<GuildMemberListButtonAction>();
		act.SetBaseView();
		act.UpdateUI(data);

		return obj;
	}

	public void UpdateUI(GuildMemberModel m)
	{
		LabelUserName.text = m.userName;
		LabelLastLogin.text = XDate.GetTimeAgoString(m.lastLogin);

		// All three badges are hidden first so exactly one ends up visible: jobId 2 shows
		// MasterJob, 1 shows SubMasterJob, and any other value shows MemberJob.
		MemberJob.SetActive(false);
		MasterJob.SetActive(false);
		SubMasterJob.SetActive(false);

		if (m.jobId == 2)
		{
			MasterJob.SetActive(true);
			CustomGameObject.FindChild(MasterJob.gameObject, "Label").GetComponent<UILabel>().fontSize = 17;
		}
		else if (m.jobId == 1)
		{
			SubMasterJob.SetActive(true);
			CustomGameObject.FindChild(SubMasterJob.gameObject, "Label").GetComponent<UILabel>().fontSize = 17;
		}
		else
		{
			MemberJob.SetActive(true);
			CustomGameObject.FindChild(MemberJob.gameObject, "Label").GetComponent<UILabel>().fontSize = 17;
		}

		if (PlayerLavel != null)
		{
			PlayerLavel.text = m.userLv.ToString();
		}

		if (DegreeName != null)
		{
			DegreeName.text = m.TitleName;
		}

		// The marker is shown for the row whose userId matches the signed-in user.
		if (Marker != null && m.userId == UserModel.myUser.userId)
		{
			Marker.SetActive(true);
		}

		// The button is wired only when the first GuildSelfModel entry has jobId 2 and the row
		// belongs to someone else; in every other case it is hidden. The lambda captures m, so the
		// job window opens with this row's id, job and name.
		if (GuildSelfModel.list[0].jobId == 2 && m.userId != UserModel.myUser.userId)
		{
			GameView.UpdateButtonAction(BtnUpdateJob,
			() => GuildMemberJobWindowAction.Create(GameCore.instance.Main, m.userId, m.jobId, m.userName));
		}
		else
		{
			BtnUpdateJob.SetActive(false);
		}

		if (UnitDollPos != null)
		{
			GameObject obj = GameUnitDollAction.Create(UnitDollPos, m.leaderUnit);
			GameUnitDollAction action = obj.GetComponent<GameUnitDollAction>();
			if (action != null)
				action.OnDragScrollView();
		}
	}
}
