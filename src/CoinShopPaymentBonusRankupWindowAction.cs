/*
 * Rank-up popup that shows a given detail text. Create passes the depth to the prefab and runs
 * Init, SettingDetail and SingleMode in that order once the window starts.
 */
using UnityEngine;

public class CoinShopPaymentBonusRankupWindowAction : CommonWindowAction
{
	public static CoinShopPaymentBonusRankupWindowAction Create(string detail, int depth)
	{
		var obj = GameView.CreateObject("UI/CoinShop/CoinShopPaymentBonusRankUpWindow", GameCore.instance.Main, depth);
		var act = obj.AddComponentSafe<CoinShopPaymentBonusRankupWindowAction>();
		act.OnStartAct.AddListener (()=>
		{
			act.Init ();
			act.SettingDetail(detail);
			act.SingleMode();
		});

		act.PlayWindow();
		return act;
	}

	public override void Init()
	{
		// Init overrides the base version. It puts the main panel one above the window depth and
		// binds the OK and NG buttons to their actions.
		MainPanel.GetComponent<UIPanel>().depth = Depth + 1;

		GameView.UpdateButtonAction (ButtonOK, ActionOK, 1);
		GameView.UpdateButtonAction (ButtonNG, ActionNG, 1);
	}

	protected override string ButtonTextNG { get { return string.Empty; } }
}
