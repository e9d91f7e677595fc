using System.Collections.Generic;

/// <summary>
/// One user in a guild's user list: the players found for an invite, or those applying to join.
/// </summary>
public class GuildUserListModel
{
	public int userId;
	public string userName;
	public int userLv;
	/// <summary>Last login date text, as XDate reads it.</summary>
	public string lastLogin;
	public GameUnitModel leaderUnit;
	int frontTitleId;
	int backTitleId;

	public GuildUserListModel(object _o)
	{
		var jsonObject = new JsonObject(_o);
		userId = jsonObject.GetInt("user_id");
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

	public static List<GuildUserListModel> list = new List<GuildUserListModel>();

	public static void Set(JsonObject jsonObject)
	{
		list.Clear();
		if (jsonObject == null)
		{
			return;
		}
		foreach (object o in jsonObject.GetList("user_list"))
		{
			list.Add(new GuildUserListModel(o));
		}
	}
}
