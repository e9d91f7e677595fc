using System.Collections.Generic;

/// <summary>
/// One guild chat message. chatType 0 is text, 2 a stamp whose id is the message text.
/// list holds the messages already shown; newList those received since, until SetEnd.
/// </summary>
public class GuildChatModel
{
	public int messageId;
	public int userId;
	public string userName;
	public string message;
	public int chatType;
	/// <summary>Date text of the message, as XDate reads it.</summary>
	public string date;

	public GuildChatModel(object _o)
	{
		var jsonObject = new JsonObject(_o);
		messageId = jsonObject.GetInt("id");
		userId = jsonObject.GetInt("user_id");
		userName = jsonObject.GetString("user_name");
		message = jsonObject.GetString("message");
		chatType = jsonObject.GetInt("chat_type");
		date = jsonObject.GetString("date");
	}

	public bool IsStamp { get { return chatType == 2; } }

	public static List<GuildChatModel> list = new List<GuildChatModel>();
	public static List<GuildChatModel> newList = new List<GuildChatModel>();

	/// <summary>
	/// Adds the reply's "chat_list" messages that are not held yet to newList, oldest first.
	/// </summary>
	public static void Set(JsonObject jsonObject)
	{
		if (jsonObject == null)
		{
			return;
		}
		foreach (object o in jsonObject.GetList("chat_list"))
		{
			var model = new GuildChatModel(o);
			if (list.Exists(x => x.messageId == model.messageId) || newList.Exists(x => x.messageId == model.messageId))
			{
				continue;
			}
			newList.Add(model);
		}
		newList.Sort((a, b) => a.messageId - b.messageId);
	}

	/// <summary>The new messages have been shown: they join list.</summary>
	public static void SetEnd()
	{
		list.AddRange(newList);
		newList.Clear();
	}

	/// <summary>The newest message id held, or -1 when none.</summary>
	public static int GetLastMessageId()
	{
		int last = -1;
		foreach (var m in list) if (m.messageId > last) last = m.messageId;
		foreach (var m in newList) if (m.messageId > last) last = m.messageId;
		return last;
	}
}
