/*
 * Keeps the player's own guild entry, read from the "self_info" object, as the only element of a
 * static list. Set replaces that entry and Clear empties the list.
 */
using System.Collections.Generic;


public class GuildSelfModel
{

	public int jobId;

    public GuildSelfModel(object _o)
    {
        var jsonObject = new JsonObject (_o);
        jobId = jsonObject.GetInt ("job_id");
    }

    public static List<GuildSelfModel> list = new List<GuildSelfModel>();

    public static void Clear()
    {
        GuildSelfModel.list.Clear();
    }

    public static void Set(JsonObject jsonObject)
    {

        // Clearing first means a null response leaves the list empty and never keeps a stale
        // entry.
        GuildSelfModel.Clear();

        if (jsonObject == null)
        {
            return;
        }

        var data = new GuildSelfModel(jsonObject.GetObject("self_info"));
        GuildSelfModel.list.Add (data);
    }

}
