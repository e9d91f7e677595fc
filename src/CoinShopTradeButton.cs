/*
 * Shows one shop item as a tappable entry: name, stock detail, reward icon, price, owned count,
 * price currency icon and an end-of-sale notice when fewer than 30 days remain. Create loads the
 * prefab under a parent and fills it, and the list screen later calls UpdateUI(model) to reuse the
 * same entry for another item. A tap opens the purchase confirmation when CheckConsume is true and
 * the item is either infinite or passes CheckEnableSell. A long press opens the reward detail
 * window, and the entry is tinted gray whenever a tap would do nothing.
 */
using UnityEngine;

/// <summary>
/// コインショップ交換ボタン
/// </summary>
public class CoinShopTradeButton : MonoBehaviour
{
	[SerializeField]
	private ArenaButtonTradeItemView view;
	
	/// <summary>
	/// The item currently shown; it is replaced on each UpdateItemUI and read by the tap,
	/// long-press, icon and color code.
	/// </summary>
	private MasterItemShopModel shop;	
	/// <summary>
	/// Tap and long-press handlers. UpdateItemUI overwrites them on each refresh, so handlers set
	/// from outside through SetPush last only until the next update.
	/// </summary>
	private System.Action<MasterItemShopModel> onPush;
	private System.Action<MasterItemShopModel> onLongPush;
	
	private ItemIconAction iconAct;

	public static GameObject Create(GameObject parent, MasterItemShopModel shop)
	{
		var newObj = GameView.CreateObject("UI/CoinShop/ButtonTradeItem",
		                                   parent);
		var newAct = CustomGameObject.AddComponentSafe<CoinShopTradeButton>(newObj);

		// Falls back to a component on the prefab root when the serialized view reference is
		// empty.
		if (newAct.view == null) 
		{
			newAct.view = newAct.GetComponent<ArenaButtonTradeItemView>();
		}
		
		newAct.enabled = true;
		
		newAct.UpdateUI(shop);
		
		return newObj;
	}
	
	public void SetPush(System.Action<MasterItemShopModel> push, System.Action<MasterItemShopModel> longPush)
	{
		this.onPush = push;
		this.onLongPush = longPush;
	}
	
	/// <summary>
	/// Redraws from the stored model, so a prior Create or UpdateUI(model) is needed because
	/// UpdateItemUI dereferences the model.
	/// </summary>
	public void UpdateUI()
	{
		UpdateItemUI (shop);
	}
	
	public void UpdateUI(MasterItemShopModel model)
	{
		UpdateItemUI (model);
	}
	
	private void UpdateItemUI(MasterItemShopModel model)
	{
		shop = model;

		// The tap handler ignores its argument and acts on the stored shop; the long press passes
		// the stored shop to ActionLong.
		SetPush(x => {
			Action();
		}, y => {
			ActionLong(shop);
		});	
		
		view.NameLabel.text = shop.detail;
		
		// The detail is cleared first so that an infinite item shows empty text instead of the
		// previous item's text.
		view.DetailLabel.text = string.Empty;
		
		if (!shop.IsInfinite) 
		{
			view.DetailLabel.text = shop.SellDetailLabel;
		}

		// Reuses the icon made on the first update; this must run after shop is assigned, because
		// CreateIcon reads it.
		iconAct = CreateIcon (view.iconPos, iconAct);

		view.GoldLabel.text = shop.sellValue.ToString();
		
		// The price turns red when CheckConsume fails.
		if (!shop.CheckConsume) 
		{
			view.GoldLabel.text = CustomString.ToRed(view.GoldLabel.text);
		}
		
		view.CountLabel.text = 
			CustomString.Formats(Localization.Get("ButtonTradeItem_Count"), shop.reward.NowHaveCount);
		
		MasterItemModel.ChangeSprite(view.GoldIconSprite, shop.consumeReward.ConsumeItemId);
		
		// An empty text hides the end notice; any other text shows the notice object with that
		// text.
		var endDateTxt = GetEndDateText(shop.endDateUnixTime);
				
		if (endDateTxt != string.Empty) 
		{
			view.EndInfoObj.SetActive(true);
			view.EndInfoLabel.text = endDateTxt;
		}
		else
		{
			view.EndInfoObj.SetActive(false);
		}
		
		// These closures read onPush and onLongPush at press time, so later SetPush calls take
		// effect without rebinding.
		GameView.UpdateButtonAction(gameObject,
                            () => {
				if (this.onPush != null)
				{
                    this.onPush(shop);
				}
			}
		                            
		                            );
		
		GameView.UpdateLongButtonAction (gameObject,
		                                 (_) => {
			if (this.onLongPush != null)
			{
				this.onLongPush(shop);
			}
		});
		
		// The paid-stone marker shows only when the price is paid in paid stones; it is optional
		// in the prefab.
		if (view.payStoneObj != null) 
		{
			view.payStoneObj.SetActive(shop.consumeReward.IsPayStone);
		}
		
		SetColor(gameObject);
	}
	
	/// <summary>
	/// Text is produced when less than 2,592,000 seconds (30 days) remain. Example: an end 10 days
	/// ahead leaves 864,000 seconds and gives a notice, while 40 days ahead leaves 3,456,000 and
	/// gives an empty string; an end time already passed gives a negative value and also a notice.
	/// </summary>
	protected string GetEndDateText(int end_time)
	{
		string txt = string.Empty;
		int time_left = end_time - XDate.NowUnixTime;
		
		if (time_left < 60 * 60 * 24 * 30) 
		{
			txt = CustomString.Formats(Localization.Get("ButtonTradeItem_EndInfo_Text"), 
			                           XDate.GetTimeLeftText(end_time));
		}
		
		return txt;
	}
	
	/// <summary>
	/// Updates the given icon with the current reward and returns it, or creates a new icon under
	/// parent when none exists yet.
	/// </summary>
	public ItemIconAction CreateIcon(GameObject parent,ItemIconAction act)
	{
		var newAct = act;

		if (newAct == null) 
		{
			newAct = ItemIconAction.Create (parent, shop.reward, true);		 
		}
		else
		{
			newAct.UpdateUI(shop.reward, true);
		}
		
		return newAct;
	}
	
	public void Action()
	{
		// Confirmation opens only when the price can be paid and the item is either infinite or
		// CheckEnableSell holds; in every other case the tap does nothing.
		if (shop.CheckConsume) 
		{
			if (!shop.IsInfinite)
			{
				if (shop.CheckEnableSell) 
				{
					GameCore.instance.StartCoroutine(GameCore.instance.LoadC<CoinShopController>().Confirm(shop));
				}
				else
				{
					
				}
			}
			else
			{
				GameCore.instance.StartCoroutine(GameCore.instance.LoadC<CoinShopController>().Confirm(shop));
			}
		}
		else
		{
			
		}
	}
	
	public void ActionLong(object param)
	{
		// Guards against a long press before any model is set.
		if (shop == null || shop.reward == null) 
		{
			return;
		}
		
		shop.reward.ShowRewardDetailWindow(1000);
	}
	
	private void SetColor(GameObject obj)
	{
		// Uses the same branches as Action: white when a tap would open the confirmation, gray
		// otherwise.
		if (shop.CheckConsume) 
		{
			if (!shop.IsInfinite)
			{
				if (shop.CheckEnableSell) 
				{
					GameView.UpdateAllColor(obj, Color.white, true);
				}
				else
				{
					GameView.UpdateAllColor(obj, Color.gray, true);
				}
			}
			else
			{
				GameView.UpdateAllColor(obj, Color.white, true);
			}
		}
		else
		{
			GameView.UpdateAllColor(obj, Color.gray, true);
		}
	}
}
