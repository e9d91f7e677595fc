/*
 * Shows the user's current payment-bonus rank, the stones still needed for the next rank, progress
 * within the current rank, and each bonus value of the rank. UpdateUI reads the current bonus from
 * the user model and passes it to SetInfo, then enables a detail button only when a VIP detail URL
 * is defined. Texts pairs a note label with a value label, and TextsType gives each bonus its
 * index into textList.
 */
using UnityEngine;
using System.Collections.Generic;

public class CoinShopPaymentBonusWindowAction : CommonWindowAction
{
	[SerializeField] private View view;

	[System.Serializable]
	public class View
	{
		public GameObject	nonBonus;
		public UISprite		vipBar;
		public UILabel		nowRankName;
		public UILabel		nextRankLabel;
		public UIButton		btnURL;
		public List<Texts>	textList;
	}
	public class TextsType
	{
		/// <summary>
		/// These indices are used directly on textList, so the list needs at least seven entries in
		/// this order.
		/// </summary>
		public const int GOLD			= 0;
		public const int UNIT_EXP		= 1;
		public const int UNIT_DROP		= 2;
		public const int ITEM_DROP		= 3;
		public const int EQUIP_COST		= 4;
		public const int AP				= 5;
		public const int LOGIN_STONE	= 6;
	}
	[System.Serializable]
	public class Texts
	{
		public UILabel	noteLabel;
		public UILabel	valueLabel;
		public void SetActive(bool isActive)
		{
			if (noteLabel != null)
			{
				noteLabel.gameObject.SetActive(isActive);
			}
			if (valueLabel != null)
			{
				valueLabel.gameObject.SetActive(isActive);
			}
		}

		/// <summary>
		/// Type 0 writes the raw number and type 2 adds 100 and appends a percent sign, so a rate
		/// of 20 shows "120%". Any other type leaves the label unchanged.
		/// </summary>
		public void SetValue(int value, int type = 0)
		{
			if (valueLabel != null)
			{
				if (type == 0)
				{
					valueLabel.text = value.ToString();
				}
				else if (type == 2)
				{
					value += 100;
					valueLabel.text = "{0}%".Formats(value);
				}
			}
		}
	}

	public static CoinShopPaymentBonusWindowAction Create(int depth)
	{
		var obj = GameView.CreateObject("UI/CoinShop/CoinShopPaymentBonusWindow", GameCore.instance.Main);
		var act = obj.AddComponentSafe<CoinShopPaymentBonusWindowAction>();
		GameView.SetUIPanelDepthAll(obj, depth);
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

		SetInfo(UserModel.myUser.GetNowPaymentBonus);

		if (view.btnURL != null)
		{
			var url = MasterDefineModel.GetVipDetailURL();
			view.btnURL.isEnabled = !url.IsNullOrEmpty();
			GameView.UpdateButtonAction(view.btnURL.gameObject, () =>
			{
				// The URL template is formatted with the login token and game key at click time
				// rather than when the button is set up.
				var tempURL = url.Formats(UserModel.myUser.LoginToken, UserModel.myUser.gameKey);
				WebViewWindowAction.Create(GameCore.instance.Main, Localization.Get("CoinShopPaymentBonusWindow_ButtonDetail_Label"), tempURL, 30000);
			}, 1);
		}
	}

	private void SetInfo(MasterPaymentBonusModel paymentBonus)
	{
		if (paymentBonus == null) { return; }
		var nextBonus = paymentBonus.FindNextPaymentBonus;

		if (view.nowRankName != null)
		{
			view.nowRankName.text = paymentBonus.name;
		}
		if (view.nextRankLabel != null)
		{
			// The label shows MAX when there is no next rank or the user's total is already past
			// its threshold. Otherwise it shows the remaining amount, for example 5000 - 3200 =
			// "1800".
			if (nextBonus == null || nextBonus.totalPayStone < UserModel.myUser.UserStatus.totalPayStone)
			{
				view.nextRankLabel.text = Localization.Get("MAX");
			}
			else
			{
				view.nextRankLabel.text = (nextBonus.totalPayStone - UserModel.myUser.UserStatus.totalPayStone).ToString();
			}
		}
		if (view.vipBar != null)
		{
			if (nextBonus != null)
			{
				// Progress is measured within the current rank. With a current threshold of 1000,
				// a next threshold of 5000 and a total of 3200, the bar gets 2200 out of 4000. At
				// the top rank the bar is filled.
				int nextMinStone = nextBonus.totalPayStone - paymentBonus.totalPayStone;
				int nowStone = UserModel.myUser.UserStatus.totalPayStone - paymentBonus.totalPayStone;
				GameView.UpdateSpriteSlider(view.vipBar, nowStone, nextMinStone);
			}
			else
			{
				GameView.UpdateSpriteSlider(view.vipBar, 1f);
			}
		}

		// A rank with no bonus hides every row, shows the no-bonus object and stops there.
		if (paymentBonus.IsNone)
		{
			foreach (var text in view.textList)
			{
				text.SetActive (false);
			}
			view.nonBonus.SetActive(true);
			return;
		}

		// Each row is visible only when its value is nonzero. Battle rates use the percent format,
		// while equip cost, AP and login stone show raw numbers.
		int bonusVal = paymentBonus.battleMoneyRate;
		view.textList[TextsType.GOLD].SetActive (bonusVal != 0);
		view.textList[TextsType.GOLD].SetValue (bonusVal, 2);

		bonusVal = paymentBonus.battleUnitExpRate;
		view.textList[TextsType.UNIT_EXP].SetActive (bonusVal != 0);
		view.textList[TextsType.UNIT_EXP].SetValue (bonusVal, 2);

		bonusVal = paymentBonus.battleUnitDropRate;
		view.textList[TextsType.UNIT_DROP].SetActive (bonusVal != 0);
		view.textList[TextsType.UNIT_DROP].SetValue (bonusVal, 2);

		bonusVal = paymentBonus.battleItemDropRate;
		view.textList[TextsType.ITEM_DROP].SetActive (bonusVal != 0);
		view.textList[TextsType.ITEM_DROP].SetValue (bonusVal, 2);

		bonusVal = paymentBonus.equipCost;
		view.textList[TextsType.EQUIP_COST].SetActive (bonusVal != 0);
		view.textList[TextsType.EQUIP_COST].SetValue (bonusVal);

		bonusVal = paymentBonus.addAp;
		view.textList[TextsType.AP].SetActive (bonusVal != 0);
		view.textList[TextsType.AP].SetValue (bonusVal);

		bonusVal = paymentBonus.loginStone;
		view.textList[TextsType.LOGIN_STONE].SetActive (bonusVal != 0);
		view.textList[TextsType.LOGIN_STONE].SetValue (bonusVal);
	}
}
