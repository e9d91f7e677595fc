using System.Collections.Generic;

/// <summary>
/// One member of the player's guild; jobId 2 is the master, 1 a sub-master, 0 a member.
/// </summary>
public class GuildMemberModel
{
	public int userId;
	public int jobId;
	public string userName;
	public int userLv;
	/// <summary>Last login date text, as XDate reads it.</summary>
	public string lastLogin;
	public GameUnitModel leaderUnit;
	int frontTitleId;
	int backTitleId;

	public GuildMemberModel(object _o)
	{
		var jsonObject = new JsonObject(_o);
		userId = jsonObject.GetInt("user_id");
		jobId = jsonObject.GetInt("job_id");
		userName = jsonObject.GetString("user_name");
		userLv = jsonObject.GetInt("user_lv");
		lastLogin = jsonObject.GetString("last_login");
		frontTitleId = jsonObject.GetInt("front_master_title_id");
		backTitleId = jsonObject.GetInt("back_master_title_id");
		object unitData = jsonObject.GetObject("unit");
		if (unitData != null)
		{
			leaderUnit = new GameUnitModel(unitData);
		}
	}

	public string TitleName { get { return MasterTitleModels.Instance.FindTitleName(frontTitleId, backTitleId); } }

	public static List<GuildMemberModel> list = new List<GuildMemberModel>();

	public static void Set(JsonObject jsonObject)
	{
		list.Clear();
		if (jsonObject == null)
		{
			return;
		}
		foreach (object o in jsonObject.GetList("member_list"))
		{
			list.Add(new GuildMemberModel(o));
		}
	}
}
