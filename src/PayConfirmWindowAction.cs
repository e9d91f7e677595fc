/*
 * Asks the player to confirm buying a stone product, showing its name, its icon, the price on the
 * OK button, and the stones and extra rewards it grants. The optional closeCb reports the outcome
 * as a code and a tag: -1 when the product is null, 1 after OK starts the payment, and 0 on
 * cancel. ActionOK passes the payment type and product id to WarningAction.ActionPay and then
 * closes the window.
 */
using UnityEngine;
using UniRx;

public class PayConfirmWindowAction : CommonWindowAction {	
	[SerializeField]
	private GameObject itemIconPos;
	[SerializeField]
	private UILabel nameLabel;
	[SerializeField]
	private UIGrid grid;
	
	private MasterStoneModel masterStone;
		
	/// <summary>
	/// Also passed on to WarningAction.ActionPay.
	/// </summary>
	private System.Action<int, string> closeCb;
	
	/// <summary>
	/// Forwarded unchanged to WarningAction.ActionPay; PayWindowAction.PaymentType lists the
	/// values.
	/// </summary>
	private int paymentType;
	
	public static GameObject Create(int depth, MasterStoneModel masterStone, int paymentType, System.Action<int, string> closecb = null)
	{
		// With no product, no window is made: the callback receives -1 and Create returns null.
		if (masterStone == null) {
			
			if (closecb != null) {
				closecb(-1, "MasterStoneIsNull");
			}
			
			return null;
		}
		
		// シーンのセット
		var newObj = GameView.CreateObject(
			"UI/CoinShop/CoinShopConfirmWindow",
			GameCore.instance.Main);
		
		// アクティブ化
		var newAct = CustomGameObject.AddComponentSafe<PayConfirmWindowAction>(newObj);
		
		// 深度の変更
		GameView.SetUIPanelDepthAll(newObj, depth);
		
		newAct.masterStone = masterStone;
		
		newAct.paymentType = paymentType;
		
		newAct.closeCb = closecb;
		
		newAct.OnStartAct.AddListener(
			() => {
			newAct.Init();
		}
		);
		
		newAct.PlayWindow();
		
		return newObj;
	}	
	
	protected override string ButtonTextOK
	{
		get
		{
			// The price from masterStone.sell is formatted into the localized OK text.
			return CustomString.Formats(Localization.Get("ButtonCoinShop_Detail"), masterStone.sell);
		}
	}
	
	protected override string ButtonTextNG
	{
		get
		{
			return string.Empty;
		}
	}
	
	public override void Init()
	{
		base.Init();
		
		if (nameLabel != null) 
		{
			nameLabel.text = masterStone.name;
		}
		if (itemIconPos != null) 
		{
			var act = ItemIconAction.Create(itemIconPos, masterStone);
			
			// The icon frame switches to the rarity 5 frame when the product carries extra
			// rewards.
			if (act != null && act.IconFrame != null && !CustomList.IsEmpty(masterStone.GetRewardList()))	//レアリティ表示
			{
				act.IconFrame.spriteName = GameUIDefine.GetFrameNameForRare(5);
			}
		}
		
		ListUI();
	}
	
	private void ListUI()
	{
		if (grid == null) 
		{
			return;
		}
				
		var objs = grid.gameObject;
		
		// Label1 heads the stone rows; Label2 is added only when extra rewards exist and heads
		// those rows.
		GameView.CreateObject("UI/CoinShop/CoinShopConfirmLabel1", objs);

		var payReward = masterStone.GetPayStoneReward();
		
		if (payReward != null) 
		{
			ButtonDropAction.Create(objs, payReward);
		}
		
		var stoneReward = masterStone.GetStoneReward();
		
		if (stoneReward != null) 
		{
			ButtonDropAction.Create(objs, stoneReward);
		}
		
		var rewards = masterStone.GetRewardList();
		
		if (!CustomList.IsEmpty(rewards)) 
		{
			GameView.CreateObject("UI/CoinShop/CoinShopConfirmLabel2", objs);
		}
		
		foreach (GameRewardModel reward in rewards) 
		{
			var act = ButtonDropAction.CreateUnit(objs, reward);
			
			if (act != null) 
			{
				// The copy is captured per iteration, so each button opens the detail window for
				// its own reward.
				var tReward = reward;
				
				GameView.UpdateButtonAction(act.gameObject,
				                            () => {
					if (tReward == null) {
						return;
					}
					
					tReward.ShowRewardDetailWindow(3000);
				},
				                            1
				                            );
			}
		}
		
		grid.Reposition();
	}
	
	//button_ok から呼ばれる
	public override void ActionOK()
	{		
		Debug.Log(GameDefine.OSId);
		Debug.Log(masterStone.storeCode);
	
		// Payment starts before the window closes, and the confirmed code 1 goes to the callback
		// after both.
		WarningAction.ActionPay(paymentType, masterStone.id, closeCb);
		
		ActionClose();
		
		if (closeCb != null) {
			closeCb(1, "PayConfirmOK");
		}
	}
	
	//button_cancel から呼ばれる
	public override void ActionNG()
	{
		base.ActionNG ();
		
		if (closeCb != null) {
			closeCb(0, "PayConfirmClose");
		}
	}
}
