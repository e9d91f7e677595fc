/*
 * Small popup that shows one reward's display name and item icon. It is opened after a login bonus
 * stamp animation finishes. Create returns null for a null reward and defers Init and UpdateUI to
 * OnStartAct.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class LoginBonusInfoWindowAction : CommonWindowAction
{
	[System.Serializable]
	public class View
	{
		public UILabel itemName;
		public GameObject iconPos;
	}
	[SerializeField] View view;

	public static GameObject Create(
		GameObject parent,
		int depth,
		GameRewardModel reward) {
		if (reward == null) {
			return null;
		}

		GameObject window = GameView.CreateObject("UI/Window/LoginBonusPopWindow", parent, depth);
		var act = window.AddComponentSafe <LoginBonusInfoWindowAction>();
		act.MainPanel.GetComponent<UIPanel>().depth = depth + 1;

		act.OnStartAct.AddListener (() => {
			act.Init();
			act.UpdateUI(reward);
		});
		act.PlayWindow();

		return window;
	}
		
	protected override string ButtonTextNG      { get { return string.Empty; } }

	public void UpdateUI(GameRewardModel reward)
	{
		// UpdateUI reads the serialized view without a null check, so the prefab must assign it.
		if(view.itemName != null) view.itemName.text = reward.DisplayName; 

		if (view.iconPos != null) {
			ItemIconAction.Create (view.iconPos, reward, false);
		}
	}
}
