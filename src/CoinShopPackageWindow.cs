/*
 * Window that shows the purchasable packages as centered cards with one matching tab per card.
 * Cards and tabs share their index with MasterPackageModels.ShowList. Centering a card selects its
 * tab, and clicking a tab centers its card. UpdateUI builds the list, tabs and receive-all button,
 * and then subscribes to payment completion for as long as the window's game object exists. When a
 * payment completes, the window lists any rewards in a warning, may schedule a package
 * notification, starts the payment rank coroutine, and closes itself through ActionNG.
 */
using UnityEngine;
using System.Collections.Generic;
using UniRx;

public class CoinShopPackageWindow : CommonWindowAction
{
	[SerializeField] private UIGrid grid;
	[SerializeField] private UIScrollView _scrollView;
	[SerializeField] private UIButton allReceiveBtn;
	[SerializeField] private UILabel allReceiveLabel;
	[SerializeField] private UICenterOnChild	centerOnChild;
	[SerializeField] private GameObject arrowR;
	[SerializeField] private GameObject arrowL;
	[SerializeField] private UILabel detailBtnLabel;
	private bool isReview;
	[SerializeField] private TabView[]	tabViewList;

	[System.Serializable]
	public class TabView
	{
		public UIToggle	toggle;
		public UIButton	button;
		public UILabel	name;
		public GameObject buyObj;
	}

	public static CoinShopPackageWindow Create(int depth, bool isReview)
	{
		var obj = GameView.CreateObject("UI/CoinShop/CoinShopPackageWindow", GameCore.instance.Main);
		var act = obj.AddComponentSafe<CoinShopPackageWindow>();
		GameView.SetUIPanelDepthAll(obj, depth);
		act.isReview = isReview;
		act.OnStartAct.AddListener (()=>
		{
			act.Init ();
			act.UpdateUI ();
		});

		act.PlayWindow();
		return act;
	}

	protected override string ButtonTextNG { get { return string.Empty; } }

	public void UpdateUI()
	{
		SingleMode();

		SetList();

		SetTab();

		SetButton();

		if (detailBtnLabel != null)
		{
			if (UserPackageModels.Instance.IsReceiveAnyPackage())
			{
				detailBtnLabel.text = Localization.Get("CoinShopPackageWindow_Window_Detail1");
			}
			else
			{
				detailBtnLabel.text = Localization.Get("CoinShopPackageWindow_Window_Detail2");
			}
		}

		// 決済でレベルアップしたときのアクション
		GameCore.instance.LoadC<CoinController>().OnPayComplete.AsObservable().Subscribe(prev =>
		{
			// The tuple carries the user status in Item1, the reward list in Item2, and a value in
			// Item3 that is passed on to PaymentRankWindow.
			var rewardList = prev.Item2;
			if (!CustomList.IsEmpty(rewardList))
			{
				var tempText = string.Empty;
				foreach (var item in rewardList)
				{
					// Each reward name goes on its own line inside the formatted warning text.
					tempText += item.DisplayName + "\n";
				}

				WarningAction.CreateFitSingle(
					Localization.Get("Warning_PackageRewardTitle"),
					Localization.Get("Warning_PackageRewardDetail").Formats(tempText),
					Localization.Get("CLOSE"),
					() => {}, 2000);

				// 次の日だけ配信する
				if (UserPackageModels.Instance.IsNextNortice(XDate.NowDate.AddDays(1)))
				{
					var delay = 86400;
					GameManager.Instance.SetPackageNotification(delay);
				}
			}

			var userStatus = prev.Item1;
			GameCore.instance.StartCoroutine(GameCore.instance.LoadC<CoinController>().PaymentRankWindow(userStatus, prev.Item3));
			ActionNG();
		}).AddTo(gameObject);
	}

	void SetButton()
	{
		if (allReceiveBtn != null)
		{
			// There are three outcomes. With no received package the button is disabled and shows
			// the normal label. With a received package and daily receiving allowed it is enabled.
			// Otherwise it is disabled and shows the end label.
			bool bBtnEnable = false;
			bool isEnd = false;
			if (UserPackageModels.Instance.IsReceiveAnyPackage())
			{
				if (UserPackageModels.Instance.IsReceiveDaily())
				{
					bBtnEnable = true;
				}
				else
				{
					isEnd = true;
				}
			}

			if (bBtnEnable)
			{
				GameView.UpdateButtonAction (allReceiveBtn.gameObject, x =>
				{
					// The receive coroutine runs on GameCore, so destroying this window right
					// after does not stop it.
					GameCore.instance.StartCoroutine(GameCore.instance.LoadC<CoinController>().ReceivePackageReward());
					Destroy (gameObject);
				}, 1, 1);
			}
			allReceiveBtn.isEnabled = bBtnEnable;

			if (allReceiveLabel != null)
			{
				allReceiveLabel.text = isEnd ? Localization.Get("CoinShopPackageWindow_ButtonReceive_Label_End") : Localization.Get("CoinShopPackageWindow_ButtonReceive_Label");
			}
		}
	}

	public void SetList()
	{
		if (centerOnChild != null)
		{
			centerOnChild.onCenter = (obj) =>
			{
				if (obj == null) {return;}
				// This finds the index of the centered card among the grid children and falls back
				// to 0 when no child matches.
				var childList = grid.GetChildList();
				var scrollTrans = obj.transform;
				var cnt = childList.Count;
				int targetIndex = 0;
				for (int i=0; i<cnt; i++)
				{
					var tempTrans = childList[i].transform;
					if (tempTrans == scrollTrans)
					{
						targetIndex = i;
						break;
					}
				}
				var tab = tabViewList[targetIndex];
				if (tab != null) 
				{
					tab.toggle.value = true;
				}

				if (arrowL != null && arrowR != null)
				{
					arrowL.SetActive(targetIndex>=(cnt - 1));
					arrowR.SetActive(targetIndex<=0);
				}
			};
		}
		StartCoroutine(CorSetList());
	}

	public System.Collections.IEnumerator CorSetList()
	{
		var list = MasterPackageModels.Instance.ShowList();
		CoinShopPackageButtonAction tempObj = null;
		// Waits one frame before the first card is created, and each card after that gets its own
		// frame.
		yield return null;

		foreach (var pack in list)
		{
			var data = pack;
			var act = CoinShopPackageButtonAction.Create(grid.gameObject, pack);

			act.OnPushBuy.AsObservable().Subscribe(x =>
			{
				WarningAction.CreateForPayConfirm (data);
			}).AddTo(act);

			act.OnPushBuyTable.AsObservable().Subscribe(x =>
			{
				CoinShopPackageRewardWindow.Create (2000, data);
			}).AddTo(act);

			// Because this keeps being overwritten, the last listed package with addMaxReviewCount
			// above zero is the one centered in review mode.
			if (isReview && data.addMaxReviewCount > 0)
			{
				tempObj = act;
			}

			_scrollView.ResetPosition();
			grid.Reposition();
			yield return null;
		}
		if (centerOnChild != null)
		{
			// This runs only after every card exists, so the centering sees the finished grid.
			centerOnChild.Recenter ();

			if (isReview && tempObj != null)
			{
				centerOnChild.CenterOn(tempObj.transform);
			}
		}
	}

	void SetTab()
	{
		int idx = 0;
		var list = MasterPackageModels.Instance.ShowList();
		foreach (var tab in tabViewList)
		{
			if (tab != null)
			{
				// Tabs are paired with packages by position. A tab whose position yields no
				// package has its button hidden.
				var masterModel = list.GetAt(idx);
				if (masterModel != null)
				{
					if (idx == 0)
					{
						tab.toggle.value = true;
					}
					tab.name.text = masterModel.name;

					// Copying the index keeps each click handler's own value, because idx is
					// shared by the whole loop and ends at the tab count.
					int targetIdx = idx;
					GameView.UpdateButtonAction (tab.button.gameObject, () =>
					{
						var child = grid.GetChild(targetIdx);
						if (child != null)
						{
							centerOnChild.CenterOn(child);
						}
					}, 1);

					var userPack = masterModel.UserPackage;
					if (userPack != null)
					{
						if (tab.buyObj != null)
						{
							// The tab's badge uses the same condition as a card's follow-up
							// purchase area.
							tab.buyObj.SetActive(userPack.IsEnableBuyAfterBuy() && userPack.IsReceiveDate);
						}
					}
				}
				else
				{
					tab.button.gameObject.SetActive(false);
				}
			}
			idx ++;
		}
	}
}
