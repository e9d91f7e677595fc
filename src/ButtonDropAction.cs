/*
 * Builds a drop-button prefab under a parent and fills its ItemDropButtonView from either a
 * GameRewardModel or a colon-separated string. Every public factory goes through the private
 * Create, which instantiates the prefab and attaches this component, then calls one UpdateUI
 * overload. The item icon is created on the first update and reused on later ones.
 */
using UnityEngine;

public class ButtonDropAction : MonoBehaviour {

	[SerializeField]
	ItemDropButtonView view;

	static ButtonDropAction Create(GameObject parent) {
		GameObject go = GameView.CreateObject("UI/Item/ButtonDrop", parent);
		ButtonDropAction act = CustomGameObject.AddComponentSafe<ButtonDropAction>(go);
		return act;
	}

	public static ButtonDropAction Create(GameObject parent, GameRewardModel reward, bool isClear) {
		ButtonDropAction act = Create(parent);
		// Passing isUnit as true makes unit rewards show their unit sprite instead of the item
		// icon.
		act.UpdateUI(reward, isClear, true);

		return act;
	}

	public static ButtonDropAction Create(GameObject parent, GameRewardModel reward) {
		ButtonDropAction act = Create(parent);
		// With both flags false there is no clear suffix, and unit rewards use the item icon
		// sprite.
		act.UpdateUI(reward, false, false);
		return act;
	}

	public void UpdateUI(GameRewardModel reward)
	{
		view.SetUI(reward);
	}

	public static ButtonDropAction CreateUnit(GameObject parent, GameRewardModel reward) {
		ButtonDropAction act = Create(parent);
		act.UpdateUI(reward, false, true);
		return act;
	}

	/// <summary>
	/// When isClear is set, the name gets a localized suffix after a full-width space; the count
	/// label is disabled on this path.
	/// </summary>
	public void UpdateUI(GameRewardModel reward, bool isClear, bool isUnit)
	{
		if(view.itemIcon == null)
			view.itemIcon = ItemIconAction.Create(view.itemIconPos, reward, isUnit);
		else
			view.itemIcon.UpdateUI(reward, isUnit);
		
		if (view.nameLabel != null){
			string itemName = reward.DisplayName;
			if(isClear)
				itemName = CustomString.Formats("{0}　{1}", itemName, Localization.Get("ButtonDrop_Name_Clear"));
			view.nameLabel.text = itemName;
		}
			
		if (view.valueLabel != null){
			view.valueLabel.enabled = false;
		}
	}

	public static ButtonDropAction CreateQuestResult(GameObject parent, string data)
	{
		ButtonDropAction act = Create(parent);
		act.UpdateUI(data);

		return act;
	}

	/// <summary>
	/// For "5:10" the fields 5 and 10 are parsed as integers and passed as the second and third
	/// constructor arguments. A string without a colon, or with non-numeric fields, makes the index
	/// or int.Parse throw.
	/// </summary>
	public void UpdateUI(string data)
	{
		GameRewardModel reward = new GameRewardModel(1, int.Parse(data.Split(':')[0]), int.Parse(data.Split(':')[1]), 0);

		view.nameLabel.text = reward.DisplayNormalName;
		view.valueLabel.text = reward.DisplayCount;

		if (view.itemIcon == null)
			view.itemIcon = ItemIconAction.Create(view.itemIconPos, reward);
		else
			view.itemIcon.UpdateUI(reward);
	}
}
