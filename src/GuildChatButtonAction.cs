using UnityEngine;

/// <summary>
/// One message of the guild chat: the sender, the text or stamp and when it was sent. The player's
/// own messages use the "Self" side of the prefab, others the "Other" side.
/// </summary>
public class GuildChatButtonAction : MonoBehaviour
{
	[System.Serializable]
	public class View
	{
		public GameObject baseObj;
		public UILabel userName;
		public UILabel message;
		public UISprite stamp;
		public UILabel date;
	}
	[SerializeField] View selfView;
	[SerializeField] View otherView;

	public GuildChatModel Chat;

	/// <summary>
	/// The row is named after its message id, which GuildChatAction's grid sorts on, so it lands
	/// after prevObject, the row made before it (null for the first).
	/// </summary>
	public static GameObject Create(GameObject parent, GuildChatModel data, GameObject prevObject)
	{
		GameObject obj = GameView.CreateObject("UI/Guild/ButtonGuildChat", parent);
		obj.name = data.messageId.ToString();
		var act = obj.AddComponentSafe<GuildChatButtonAction>();
		act.Chat = data;
		act.UpdateUI();
		return obj;
	}

	public void UpdateUI()
	{
		bool isSelf = Chat.userId == UserModel.myUser.userId;
		if (selfView.baseObj != null) selfView.baseObj.SetActive(isSelf);
		if (otherView.baseObj != null) otherView.baseObj.SetActive(!isSelf);
		View view = isSelf ? selfView : otherView;

		if (view.userName != null) view.userName.text = Chat.userName;
		if (view.date != null) view.date.text = XDate.GetTimeAgoString(Chat.date);
		if (view.message != null)
		{
			view.message.gameObject.SetActive(!Chat.IsStamp);
			view.message.text = Chat.IsStamp ? string.Empty : Chat.message;
		}
		if (view.stamp != null)
		{
			view.stamp.gameObject.SetActive(Chat.IsStamp);
			if (Chat.IsStamp)
			{
				int stampId = int.Parse(Chat.message);
				view.stamp.atlas = MasterStampModel.StampAtlas(stampId);
				view.stamp.spriteName = Chat.message;
			}
		}
	}
}
