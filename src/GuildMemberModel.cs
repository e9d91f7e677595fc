using System.Collections.Generic;

/// <summary>
/// One member of the player's guild: a guild user with a job; jobId 2 is the master, 1 a
/// sub-master, 0 a member.
/// </summary>
public class GuildMemberModel : GuildUserListModel
{
	public int jobId;

	public GuildMemberModel(object _o) : base(_o)
	{
		jobId = new JsonObject(_o).GetInt("job_id");
	}

	public static new List<GuildMemberModel> list = new List<GuildMemberModel>();

	public static new void Set(JsonObject jsonObject)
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
