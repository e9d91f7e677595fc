/*
 * Fills one category row of the profile window: the factory instantiates the prefab under the
 * given parent and immediately writes the category name, right-answer count and right rate.
 */
using UnityEngine;

public class UserInfoAchievement : MonoBehaviour 
{
	[SerializeField]
	UILabel categoryName;
	[SerializeField]
	UILabel rightCount;
	[SerializeField]
	UILabel rightRate;
	[SerializeField]
	Color strongPointColor = Color.blue;
	[SerializeField]
	Color weakPointColor = Color.red;

	public static UserInfoAchievement Create(GameObject parent, UserQuestionMajorCategoryAggregateModel model, int type = 0)
	{
		GameObject obj = GameView.CreateObject("UI/UserInfo/UserInfoPartsAchievement", parent);
		UserInfoAchievement script = obj.AddComponentSafe<UserInfoAchievement>();
		script.UpdateUI(model, type);
		return script;
	}

	/// <summary>
	/// Type 1 tints the name with the strong colour and type 2 with the weak one, but only when
	/// rightCount is above 0; otherwise the prefab colour stays. RightRate is printed with two
	/// decimals, e.g. 75 as 75.00%.
	/// </summary>
	void UpdateUI(UserQuestionMajorCategoryAggregateModel model, int type)
	{
		if(model == null) return;

		if(categoryName != null)
		{
			categoryName.text = model.CategoryName;
			if(model.rightCount > 0)
			{
				if(type == 1)
				{
					categoryName.color = strongPointColor;
				}
				else if(type == 2)
				{
					categoryName.color = weakPointColor;
				}
			}
		}

		if(rightCount != null)
		{
			rightCount.text = model.rightCount.ToString();
		}

		if(rightRate != null)
		{
			rightRate.text = CustomString.Formats("{0:0.00}%", model.RightRate);
		}

	}
}
