/*
 * Shows the purchase-complete window for a stone product: its name, its icon and a grid of what
 * the purchase granted. Create returns null for a null product; otherwise it loads the prefab
 * under GameCore's main object, sets the panel depth, stores the product and plays the window.
 * Init runs from OnStartAct, after the product is stored, and ListUI lists the paid-stone reward,
 * the stone reward, then each extra reward.
 */
using UnityEngine;

public class PayCompleteWindowAction : CommonWindowAction
{
	[SerializeField]
	private GameObject itemIconPos;
	[SerializeField]
	private UILabel nameLabel;
	[SerializeField]
	private UIGrid grid;
	
	private MasterStoneModel masterStone;

	public static GameObject Create(int depth, MasterStoneModel masterStone)
	{
		if (masterStone == null) {
			return null;
		}
		
		// シーンのセット
		var newObj = GameView.CreateObject(
			"UI/CoinShop/CoinShopCompleteWindow",
			GameCore.instance.Main);
		
		// アクティブ化
		var newAct = CustomGameObject.AddComponentSafe<PayCompleteWindowAction>(newObj);
		
		// 深度の変更
		GameView.SetUIPanelDepthAll(newObj, depth);
		
		// Set before PlayWindow, so it is in place when OnStartAct fires Init.
		newAct.masterStone = masterStone;
		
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
			return string.Empty;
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
			ItemIconAction.Create(itemIconPos, masterStone);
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
		
		// Either stone reward may be null and is then left out; extra rewards follow both, and the
		// grid is repositioned once at the end.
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
		
		foreach (GameRewardModel reward in rewards) 
		{
			ButtonDropAction.Create(objs, reward);
		}
		
		grid.Reposition();
	}
}
