/*
 * Holds a drop button's icon anchor, icon, labels and button. SetUI fills them from a reward,
 * creating the icon on first use and updating it afterwards.
 */
using UnityEngine;

public class ItemDropButtonView : MonoBehaviour {
	public GameObject itemIconPos = null;
	public ItemIconAction itemIcon = null;
	public UILabel nameLabel = null;
	public UILabel valueLabel = null;
	public GameObject button = null;
	
	public void SetUI(GameRewardModel reward)
	{
		if (itemIcon == null)
			itemIcon = ItemIconAction.Create(itemIconPos, reward);
		else
			itemIcon.UpdateUI(reward);
		
		if (nameLabel != null){
			nameLabel.text = reward.DisplayNormalName;
		}
			
		if (valueLabel != null){
			valueLabel.text = reward.DisplayCount;
		}
	}
}
