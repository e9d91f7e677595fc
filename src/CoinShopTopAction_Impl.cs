/*
 * Drives the coin shop top screen. StartInit binds the menu buttons to controller coroutines,
 * fills the stone labels and background, then hides the stone, package and payment-bonus buttons
 * so that only the item shop entry stays visible. A pay-complete subscription, tied to the game
 * object's lifetime, refreshes the stone labels after each purchase. Banners are loaded lazily and
 * handed to the carousel only once the screen's opening transition ends.
 */
using System.Collections.Generic;
using UniRx;

public partial class CoinShopTopAction : CommonUIAction
{
	/// <summary>
	/// The UI is filled first, then the base start logic runs, then three buttons are hidden; those
	/// hidden buttons keep the actions that UpdateListUI bound to them.
	/// </summary>
	protected override void StartInit()
	{
		UpdateUI();
		
		base.StartInit();
		
		GameCore.instance.LoadC<CoinController>().OnPayComplete.AsObservable().Subscribe (x => {
			UpdateInfoUI();
		}).AddTo(gameObject);
		
		// Hidden after UpdateListUI has bound their actions, so enabling them again needs no new
		// binding.
		view.stoneBuyBtn.SetActive(false);
		view.paymentBonusBtn.SetActive(false);
		view.packageBuyBtn.SetActive(false);
	}		

	protected override void StartTrasitionEnd()
	{
		// The carousel is optional in the prefab and is skipped when not assigned.
		if (view.bannerAction != null)
		{
			view.bannerAction.Init(banners);
		}
		
		base.StartTrasitionEnd();
	}
	/// <summary>
	/// UI更新
	/// </summary>
	public void UpdateUI()
	{
		UpdateListUI();
		UpdateInfoUI();
		UpdateBg();
	}
	/// <summary>
	/// ListUIの更新
	/// </summary>
	private void UpdateListUI()
	{
		// Each button is bound only if it is assigned in the inspector; its click starts a
		// controller coroutine.
		if (view.stoneBuyBtn != null)
		{
			GameView.UpdateButtonAction(view.stoneBuyBtn, 
			                            () => {
				GameCore.instance.StartCoroutine(GameCore.instance.LoadC<CoinController>().LoadAndList());
			},
			                            1
			                            );
		}
		
		if (view.itemShopBtn != null) 
		{
			GameView.UpdateButtonAction(view.itemShopBtn,
			                            () => {
				GameCore.instance.StartCoroutine(GameCore.instance.LoadC<CoinShopController>().LoadAndList());
			}, 
			                            1
			                            );
		}
		
		if (view.packageBuyBtn != null) 
		{
			GameView.UpdateButtonAction(view.packageBuyBtn,
			                            () => {
				// Runs on this component rather than on GameCore, so it stops if this screen's
				// object is disabled or destroyed.
				StartCoroutine(GameCore.instance.LoadC<CoinController>().ShowPackageWindow());

			}, 
			                            1
			                            );
		}

		if (view.paymentBonusBtn != null) 
		{
			GameView.UpdateButtonAction(view.paymentBonusBtn,
			                            () => {
				GameCore.instance.StartCoroutine(GameCore.instance.LoadC<CoinController>().PaymentBonusWindow());
				
			}, 
			                            1
			                            );
		}

		// After binding, the grid is repositioned if present and the scroll settings are
		// refreshed.
		var grid = ScrollGrid;
		
		if (grid != null) 
		{
			grid.Reposition();
		}
		
		SettingScroll();
	}
	/// <summary>
	/// InfoUIの変更
	/// </summary>
	public void UpdateInfoUI()
	{
		// Shows the current user's total, paid and free stone counts; it runs again on each
		// pay-complete event.
		if (view.infoStoneAllLabel != null) 
		{
			view.infoStoneAllLabel.text = UserModel.myUser.totalStone.ToString();
		}
		
		if (view.infoStonePayLabel != null) 
		{
			view.infoStonePayLabel.text = UserModel.myUser.payStone.ToString();
		}
		
		if (view.infoStoneBonusLabel != null) 
		{
			view.infoStoneBonusLabel.text = UserModel.myUser.freeStone.ToString();
		}
	}
	
	private void UpdateBg()
	{
		// The background changes only when the shop atlas could be created; otherwise the current
		// sprite stays.
		var atlas = GameCore.instance.CreateUIAtlas(GameUIDefine.BgShopAtlasKey);
		
		if (atlas != null) 
		{
			BgSprite.atlas = atlas;
			BgSprite.spriteName = GameUIDefine.BgSpriteKey();
		}
	}
	
	private System.Collections.Generic.List<InfoHomeBannerModel> banners
	{
		get
		{
			// Opens(2) is fetched on the first access only; later reads return the same list even
			// if the open banners change.
			if (banners_ == null) 
			{
				banners_ = InfoHomeBannerModels.Instance.Opens(2);
			}
			
			return banners_;
		}
	}
}
