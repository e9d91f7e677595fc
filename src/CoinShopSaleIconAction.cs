/*
 * Draws a coin-shop stone's sale icon. UpdateUI looks up the stone's first reward once and passes
 * it to both setters. SetMainIcon shows the stone's sprite in one of two slots depending on
 * whether a reward exists. SetSubIcon then shows the reward in either the unit slot or the item
 * slot, or shows nothing.
 */
using UnityEngine;

public class CoinShopSaleIconAction : MonoBehaviour
{
	[SerializeField] private View view;

	[System.Serializable]
	public class View
	{
		public GameObject	button;
		public UISprite		iconMain1;
		public UISprite		iconMain2;
		public UISprite		iconSubItem;
		public UISprite		iconSubUnit;
		public UISprite		iconSubUnitFrame;
	}

	public static CoinShopSaleIconAction Create(GameObject parent, MasterStoneModel stone)
	{
		var obj = GameView.CreateObject("UI/CoinShop/ButtonCoinShopSaleIcon", parent);
		var act = obj.AddComponentSafe<CoinShopSaleIconAction>();
		act.UpdateUI(stone);
		return act;
	}

	public void UpdateUI(MasterStoneModel stone)
	{
		if (stone == null) { return; }

		var firstReward = stone.GetFirstReward();
		SetMainIcon(stone, firstReward);
		SetSubIcon (stone, firstReward);
	}

	private void SetMainIcon(MasterStoneModel stone, GameRewardModel firstReward)
	{
		if (view.iconMain1 != null)
		{
			view.iconMain1.gameObject.SetActive(false);
		}
		if (view.iconMain2 != null)
		{
			view.iconMain2.gameObject.SetActive(false);
		}
		// With a first reward the stone uses iconMain1 and leaves room for the sub icon. Without
		// one it uses iconMain2.
		UISprite targetIcon = firstReward == null ? view.iconMain2 : view.iconMain1;
		if (targetIcon != null)
		{
			targetIcon.atlas = stone.IconAtlas;
			targetIcon.spriteName = stone.spriteName;
			targetIcon.gameObject.SetActive(true);
		}
	}

	private void SetSubIcon(MasterStoneModel stone, GameRewardModel firstReward)
	{
		// Both sub slots are hidden first, so only the slot that matches the current reward stays
		// visible when UpdateUI runs again.
		if (view.iconSubItem != null)
		{
			view.iconSubItem.gameObject.SetActive(false);
		}
		if (view.iconSubUnit != null)
		{
			view.iconSubUnit.gameObject.SetActive(false);
		}
		if (firstReward == null)
		{
			return;
		}

		var unit = firstReward.Unit;
		// A reward with a unit gets the unit slot and its frame sprite. Any other reward is drawn
		// in the item slot.
		if (unit != null)
		{
			if (view.iconSubUnit != null)
			{
				firstReward.ChangeIconSprite2(view.iconSubUnit);
				view.iconSubUnit.gameObject.SetActive(true);
			}
			if (view.iconSubUnitFrame != null)
			{
				view.iconSubUnitFrame.spriteName = firstReward.UnitFrameName;
			}
		}
		else
		{
			if (view.iconSubItem != null)
			{
				firstReward.ChangeIconSprite2(view.iconSubItem);
				view.iconSubItem.gameObject.SetActive(true);
			}
		}
	}
}
