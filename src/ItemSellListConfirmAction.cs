using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// "Sell all these items for this much gold?": OK sells every item of the list (TownController
/// .SellListExecute).
/// </summary>
public class ItemSellListConfirmAction : CommonWindowAction
{
	int totalSell;
	List<UserItemModel> itemList;

	public static GameObject Create(int depth, int totalSell, List<UserItemModel> list)
	{
		GameObject obj = GameView.CreateObject("UI/Window/Warning", GameCore.instance.Main, depth);
		var act = CustomGameObject.AddComponentSafe<ItemSellListConfirmAction>(obj);
		act.MainPanel.GetComponent<UIPanel>().depth = depth + 1;
		act.totalSell = totalSell;
		act.itemList = list;
		act.Init();
		act.PlayWindow();
		return obj;
	}

	protected override string Title { get { return Localization.Get("CONFIRMATION"); } }
	protected override string Detail
	{
		get { return CustomString.Formats(Localization.Get("Warning_ItemSellListConfirmDetail"), itemList.Count, totalSell); }
	}
	protected override string ButtonTextOK { get { return Localization.Get("YES"); } }
	protected override string ButtonTextNG { get { return Localization.Get("NO"); } }

	public override void ActionOK()
	{
		GameCore.instance.StartCoroutine(GameCore.instance.LoadC<TownController>().SellListExecute(itemList));
		Destroy(gameObject);
	}
}
