/*
 * Drives one mission row. Create instantiates the row prefab, and Load stores the mission and
 * fills the row through UpdateUI. A tap claims the reward through MissionController, but only when
 * the user's mission is cleared and not yet received. A long press opens the reward detail window.
 * The reward icon is created once and updated on later refreshes, so a row can be reused for
 * different missions.
 */
using UnityEngine;

public class OrderButtonAction : MonoBehaviour
{
	[SerializeField]
	private OrderButtonView view;

	/// <summary>
	/// Set only by Load; the tap and long-press callbacks read this field, not the argument passed
	/// to UpdateUI.
	/// </summary>
	private MasterMissionModel masterMission;

	private ItemIconAction iconAct;

	public static OrderButtonAction Create(GameObject parent)
	{
		GameObject gameObject = GameView.CreateObject("UI/Order/ButtonOrder", parent);
		OrderButtonAction result = CustomGameObject.AddComponentSafe<OrderButtonAction>(gameObject);
		return result;
	}

	public void Load(MasterMissionModel mission)
	{
		masterMission = mission;
		UpdateUI(masterMission);
	}

	public void UpdateUI(MasterMissionModel mission)
	{
		view.OrderName.text = mission.name;
		GameRewardModel rewardInfo = mission.rewardInfo;
		view.RewardLabel.text = rewardInfo.DisplayName;
		view.timeLabel.text = mission.GetTimeLeftText();
		// An empty time text hides the deadline label instead of leaving a blank line.
		if (string.IsNullOrEmpty(view.timeLabel.text))
		{
			view.timeLabel.gameObject.SetActive(false);
		}
		else
		{
			view.timeLabel.gameObject.SetActive(true);
		}
		GameView.UpdateSpriteSlider(view.BarSprite, mission.AchivementRate);
		view.BarNumLabel.text = mission.AchivementText;
		view.ReceiveLabel.text = Localization.Get("ButtonOrder_BtnClear_Label");
		// Cleared rows show the clear mark and hide the progress count; the receive label switches
		// to its end text only once the reward is received.
		if (mission.IsClear)
		{
			view.Clear.SetActive(true);
			UISprite component = CustomGameObject.FindChild(view.Clear, "Clear").GetComponent<UISprite>();
			component.spriteName = "text_clear3";
			if (mission.IsRecieve)
			{
				view.RecieveComplete.SetActive(true);
				view.ReceiveLabel.text = Localization.Get("ButtonOrder_BtnClear_Label_End");
			}
			else
			{
				view.RecieveComplete.SetActive(false);
			}
			view.BarNumLabel.gameObject.SetActive(false);
			view.NoClearObj.SetActive(false);
		}
		else
		{
			view.RecieveComplete.SetActive(false);
			view.Clear.SetActive(false);
			view.BarNumLabel.gameObject.SetActive(true);
			view.NoClearObj.SetActive(true);
		}
		if (view.iconPos != null)
		{
			// The first call creates the icon under iconPos, and later calls reuse it with the new
			// reward.
			if (iconAct == null)
			{
				iconAct = ItemIconAction.Create(view.iconPos, rewardInfo, true);
			}
			else
			{
				iconAct.UpdateUI(rewardInfo, true);
			}
		}
		GameView.UpdateButtonAction(view.Button, OnPush);
		// Long press reads masterMission at press time and shows its reward details at depth 1205.
		GameView.UpdateLongButtonAction(callback: delegate
		{
			if (!(masterMission == null))
			{
				GameRewardModel rewardInfo2 = masterMission.rewardInfo;
				if (rewardInfo2 != null)
				{
					rewardInfo2.ShowRewardDetailWindow(1205);
				}
			}
		}, gameObject: view.Button.gameObject);
	}

	public void OnPush()
	{
		if (!(masterMission == null))
		{
			UserMissionModel userMissionToId = masterMission.UserMissionToId;
			// Claims only a cleared, unreceived mission; for example, a mission that is cleared
			// and already received sends no request.
			if (userMissionToId != null && !(!userMissionToId.IsClear || userMissionToId.IsReceive))
			{
				GameCore.instance.StartCoroutine(GameCore.instance.LoadC<MissionController>().MissionRecieveReward(userMissionToId, 0));
			}
		}
	}
}
