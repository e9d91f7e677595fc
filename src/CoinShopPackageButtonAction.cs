/*
 * Renders one coin-shop package card from a MasterPackageModel and turns its button presses into
 * two events. Create instantiates the prefab and calls UpdateUI, which fills the price, detail,
 * sprite, buy state and remaining time, and then calls SetNext to fill the follow-up purchase
 * area. The main buy button sends the order through CoinController on GameCore and raises
 * OnPushBuy only from that callback. The next-buy button raises OnPushBuy directly, and the table
 * button raises OnPushBuyTable.
 */
using UnityEngine;
using UnityEngine.Events;

public class CoinShopPackageButtonAction : MonoBehaviour
{
	[SerializeField] private View view;

	[System.Serializable]
	public class View
	{
		public UIButton		buyButton;
		public UIButton		buyTableButton;
		public UILabel		sellNum;
		public UILabel		detail;
		public UISprite		sprite;
		public UILabel		endDate;
		public UILabel		nexeEndDate;
		public UIButton		nextBuyButton;
		public UILabel		nextSellNum;
		public GameObject	nextObj;
		public GameObject	buyEndObj;
	}

	public UnityEvent OnPushBuy			= new UnityEvent();
	public UnityEvent OnPushBuyTable	= new UnityEvent();

	public static CoinShopPackageButtonAction Create(GameObject parent, MasterPackageModel package)
	{
		var obj = GameView.CreateObject("UI/CoinShop/ButtonCoinShopPackage", parent);
		var act = obj.AddComponentSafe<CoinShopPackageButtonAction>();
		act.UpdateUI(package);
		return act;
	}

	public void UpdateUI(MasterPackageModel masterPackage)
	{
		// A null package leaves the card unchanged.
		if (masterPackage == null){ return; }

		if (view.sellNum != null)
		{
			view.sellNum.text = Localization.Get("ButtonCoinShopPackage_Btn_Sell").Formats(masterPackage.sell);
		}
		if (view.detail != null)
		{
			view.detail.text = masterPackage.detail;
		}
		if (view.sprite != null)
		{
			var atlas = masterPackage.UiAtlas;
			if (atlas != null)
			{
				view.sprite.atlas = masterPackage.UiAtlas;
				view.sprite.spriteName = masterPackage.spriteName;
			}
		}
		if (view.buyButton != null)
		{
			view.buyButton.isEnabled = masterPackage.IsEnableBuyNormalPackage;
			GameView.UpdateButtonAction (view.buyButton.gameObject, () =>
			{
				// The order coroutine runs on GameCore rather than on this card, so it keeps
				// running if the card is destroyed.
				GameCore.instance.StartCoroutine(
					GameCore.instance.LoadC<CoinController>().GetOrderPackage(masterPackage, () =>
					{
						OnPushBuy.Invoke ();
					})
				);
			}, 1);
			// This has to come after isEnabled is set: when buying is not allowed, it replaces the
			// price text set above with the sell-end label.
			if (view.sellNum != null && !view.buyButton.isEnabled)
			{
				view.sellNum.text = Localization.Get("ButtonCoinShopPackage_Btn_Sell_End");
			}
		}

		if (view.buyTableButton != null)
		{
			GameView.UpdateButtonAction (view.buyTableButton.gameObject, () =>
			{
				OnPushBuyTable.Invoke ();
			}, 1);
		}

		// The end time comes from the user's copy of the package. The label is hidden when there
		// is no user package or when the time-left text is empty.
		var userPack = masterPackage.UserPackage;
		if (userPack != null)
		{
			if (view.endDate != null)
			{
				var timeLeft = XDate.GetTimeLeftText(userPack.EndReceiveDateTime);
				if (!timeLeft.IsNullOrEmpty())
				{
					view.endDate.text = Localization.Get("CoopBattleEnemyUnit_Status_TurnLabel") + timeLeft;
				}
				else
				{
					view.endDate.gameObject.SetActive(false);
				}
			}
		}
		else
		{
			if (view.endDate != null)
			{
				view.endDate.gameObject.SetActive(false);
			}
		}

		if (view.buyEndObj != null)
		{
			view.buyEndObj.SetActive(!masterPackage.IsOpen);
		}

		SetNext(masterPackage, userPack);
	}

	void SetNext(MasterPackageModel masterPackage, UserPackageModel userPack)
	{
		if (view.nextObj == null) { return; }
		if (userPack == null)
		{
			view.nextObj.SetActive(false);
			return;
		}

		// The follow-up area is visible only when buying again after a purchase is allowed and the
		// receive period is active, but its labels and button are still filled when it is hidden.
		var bShow = userPack.IsEnableBuyAfterBuy() && userPack.IsReceiveDate;
		view.nextObj.SetActive(bShow);
		if (view.nextSellNum != null)
		{
			view.nextSellNum.text = Localization.Get("ButtonCoinShopPackage_Btn_Sell").Formats(masterPackage.sell);
		}
		if (view.nextBuyButton != null)
		{
			GameView.UpdateButtonAction (view.nextBuyButton.gameObject, () =>
			{
				OnPushBuy.Invoke ();
			}, 1);
		}
		if (view.nexeEndDate != null)
		{
			view.nexeEndDate.text = Localization.Get("ButtonCoinShopPackage_Balloon_Label").Formats(XDate.GetTimeLeftText(userPack.EndReceiveDateTime));
		}
	}
}
