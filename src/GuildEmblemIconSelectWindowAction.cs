using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The guild emblem picker: every emblem of the downloaded emblem atlases, in id order. A tap marks
/// one; OK hands it to the open guild create or setting screen, which keeps it until submitted.
/// </summary>
public class GuildEmblemIconSelectWindowAction : CommonWindowAction
{
	protected override string ButtonTextOK { get { return Localization.Get("YES"); } }
	protected override string ButtonTextNG { get { return Localization.Get("NO"); } }

	[SerializeField]
	private UIGrid grid;
	[SerializeField]
	private UIScrollView scrollView;

	private List<GuildStampIconAction> iconList = new List<GuildStampIconAction>();
	private int selectId;

	public static GuildEmblemIconSelectWindowAction Create(GameObject parent, int depth = 1000)
	{
		var obj = GameView.CreateObject("UI/Guild/GuildEmblemWindow", parent, depth);
		var act = obj.AddComponentSafe<GuildEmblemIconSelectWindowAction>();
		act.MainPanel.GetComponent<UIPanel>().depth = depth + 1;
		act.Init();
		act.UpdateEmblemList();
		act.PlayWindow();
		return act;
	}

	/// <summary>Emblem atlases are emblem_1.. (MasterEmblemModel); sprites are named by id.</summary>
	private void UpdateEmblemList()
	{
		var ids = new List<int>();
		int max = MasterEmblemModel.EmblemAtlasMax();
		for (int i = 1; i <= max; i++)
		{
			INGUIAtlas atlas = MasterEmblemModel.EmblemAtlas(CustomString.Formats("emblem_{0}", i));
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
			iconAct.SetIcon(id.ToString(), MasterEmblemModel.EmblemAtlas(id));
			GameView.UpdateButtonAction(iconAct.gameObject, () => SetSelect(iconAct.id), 1);
			iconList.Add(iconAct);
		}
		grid.Reposition();
		if (scrollView != null) scrollView.ResetPosition();
		SetSelect(selectId);
	}

	/// <summary>Marks the emblem with this id as the chosen one.</summary>
	public void SetSelect(int id)
	{
		selectId = id;
		foreach (var icon in iconList)
		{
			icon.SetSelect(icon.id == id);
		}
	}

	public override void ActionOK()
	{
		if (GuildSettingAction.getInstance() != null)
		{
			GuildSettingAction.getInstance().UpdateEmblem(selectId, true);
		}
		else if (GuildCreateAction.getInstance() != null)
		{
			GuildCreateAction.getInstance().UpdateEmblem(selectId);
		}
		ActionClose();
	}
}
