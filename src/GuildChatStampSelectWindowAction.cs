using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The guild chat's stamp picker: every stamp of the downloaded stamp atlases, in id order. A tap
/// sends that stamp through the chat screen and closes the window.
/// </summary>
public class GuildChatStampSelectWindowAction : CommonWindowAction
{
	protected override string ButtonTextOK { get { return string.Empty; } }
	protected override string ButtonTextNG { get { return Localization.Get("CLOSE"); } }

	[SerializeField]
	private UIGrid grid;
	[SerializeField]
	private UIScrollView scrollView;

	private GuildChatAction chat;

	public static GameObject Create(GameObject parent, GuildChatAction chat, int depth = 1000)
	{
		var obj = GameView.CreateObject("UI/Guild/GuildChatStampWindow", parent, depth);
		var act = obj.AddComponentSafe<GuildChatStampSelectWindowAction>();
		act.MainPanel.GetComponent<UIPanel>().depth = depth + 1;
		act.chat = chat;
		act.OnStartAct.AddListener(() => {
			act.Init();
			act.SingleMode();
			act.UpdateStampList();
		});
		act.PlayWindow();
		return obj;
	}

	/// <summary>As CoopStampSelectWindow: atlases stamp_1.. until one is missing.</summary>
	private void UpdateStampList()
	{
		var ids = new List<int>();
		int max = MasterStampModel.EmblemAtlasMax();
		for (int i = 1; i <= max; i++)
		{
			INGUIAtlas atlas = MasterStampModel.StampAtlasLoad(i);
			if (atlas == null)
			{
				break;
			}
			foreach (UISpriteData data in atlas.spriteList)
			{
				ids.Add(int.Parse(data.name));
			}
		}
		ids.Sort((x, y) => x - y);
		foreach (int id in ids)
		{
			GuildStampIconAction iconAct = GuildStampIconAction.Create(grid.gameObject);
			iconAct.SetIcon(id.ToString(), MasterStampModel.StampAtlas(id));
			GameView.UpdateButtonAction(iconAct.gameObject, () => OnSelect(iconAct), 1);
		}
		grid.Reposition();
		if (scrollView != null) scrollView.ResetPosition();
	}

	private void OnSelect(GuildStampIconAction act)
	{
		if (chat != null)
		{
			chat.OnSendChatStamp(act);
		}
		ActionClose();
	}
}
