/*
 * Builds one row of a package's reward table. UpdateUI writes the day number, places an icon for
 * only the first reward, and joins every reward's display name into the detail label. ShowNext is
 * called separately to flag the row for the next receive day.
 */
using UnityEngine;

public class CoinShopPackageRewardButtonAction : MonoBehaviour
{
	[SerializeField] private View view;

	[System.Serializable]
	public class View
	{
		public UILabel		day;
		public UILabel		detail;
		public GameObject	iconPos;
		public GameObject	nextObj;
	}

	public static CoinShopPackageRewardButtonAction Create(GameObject parent, MasterPackageRewardModel packageReward)
	{
		var obj = GameView.CreateObject("UI/CoinShop/ButtonCoinShopPackageReward", parent);
		var act = obj.AddComponentSafe<CoinShopPackageRewardButtonAction>();
		act.UpdateUI(packageReward);
		return act;
	}

	public void UpdateUI(MasterPackageRewardModel packageReward)
	{
		if (packageReward == null){ return; }

		if (view.day != null)
		{
			view.day.text = packageReward.dayNumber.ToString();
		}
		bool isFirstIcon = false;
		string rewardText = string.Empty;

		var rewardList = packageReward.RewardList;
		// For rewards A, B and C this produces one icon for A and the detail text "A / B / C". An
		// empty list gives no icon and an empty detail.
		foreach (var reward in rewardList)
		{
			if (isFirstIcon == false)
			{
				ItemIconAction.Create (view.iconPos, reward, true);
				isFirstIcon = true;
			}
			if (!rewardText.IsNullOrEmpty())
			{
				rewardText += " / ";
			}
			rewardText += reward.DisplayName;
		}

		if (view.detail != null)
		{
			view.detail.text = rewardText;
		}
	}

	public void ShowNext(bool show)
	{
		if (view.nextObj != null)
		{
			view.nextObj.SetActive(show);
		}
	}
}
