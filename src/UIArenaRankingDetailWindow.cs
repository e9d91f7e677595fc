/*
 * Popup showing one ranked player's details: name, title, score or total power, arena rate, rank
 * icon and unit party. Create and CreateRank differ only in the show type they pass to SetShowType
 * before PlayWindow. The labels are filled only when OnStartAct fires, which calls Init and then
 * UpdateUI.
 */
using System;
using UnityEngine;
using UnityEngine.Events;

public class UIArenaRankingDetailWindow : CommonWindowAction {
	[Serializable]
	public class View {
		public UILabel rankingNum;
		public UISprite rankingIcon;
		public UILabel playerName;
		public GameObject unitStatusPos;
		public UILabel scoreNum;
		public UILabel unitTotalPower;
		public UILabel rankNum;
		public UILabel degreeName;
		public GameObject scoreObj;
		public GameObject unitTotalPowerObj;
		
	}

	[SerializeField]
	private View view;
	private ArenaRankingDataModel.UserRankingDatas userDatas;
	private int rankingNum;

	public static UIArenaRankingDetailWindow Create(GameObject parent, int depth, ArenaRankingDataModel.UserRankingDatas data, int rankingNum) {
		var obj = GameView.CreateObject("UI/Arena/ArenaRankingDetail", parent, depth);
		var act = obj.AddComponentSafe<UIArenaRankingDetailWindow>();
		// The window's main panel sits one depth above the depth given to the created object.
		act.MainPanel.GetComponent<UIPanel>().depth = depth + 1;
		act.userDatas = data;
		act.rankingNum = rankingNum;
		act.SetShowType(0);
		act.OnStartAct.AddListener(() => {
			act.Init();
			act.UpdateUI();
		});
		
		act.PlayWindow();
		
		return act;
	}
	
	public static UIArenaRankingDetailWindow CreateRank(GameObject parent, int depth, ArenaRankingDataModel.UserRankingDatas data, int rankingNum) {
		var obj = GameView.CreateObject("UI/Arena/ArenaRankingDetail", parent, depth);
		var act = obj.AddComponentSafe<UIArenaRankingDetailWindow>();
		act.MainPanel.GetComponent<UIPanel>().depth = depth + 1;
		act.userDatas = data;
		act.rankingNum = rankingNum;
		// Show type 1 hides the score block and shows the total power block, the reverse of
		// Create.
		act.SetShowType(1);
		act.OnStartAct.AddListener(() => {
			act.Init();
			act.UpdateUI();
		});
		
		act.PlayWindow();
		
		return act;
	}
	
	protected override string ButtonTextNG { get { return string.Empty; } }
	
	public void UpdateUI() {
		if (view.playerName != null) {
			view.playerName.text = userDatas.GetUserName();
		}
		if (view.degreeName != null) {
			view.degreeName.text = userDatas.GetTitleName();
		}
		if (view.scoreNum != null) {
			view.scoreNum.text = userDatas.EventPoint.ToString();
		}

		if (view.unitTotalPower != null) {
			view.unitTotalPower.text = userDatas.GetAllTotalPower().ToString();
		}

		// A negative rank leaves the number text empty but still asks RankingIconSpriteKey for an
		// icon. Rank 3, for example, gets the Rank01 text formatted with 3.
		if (rankingNum < 0) {
			view.rankingNum.text = string.Empty;
			view.rankingIcon.spriteName = GameUIDefine.RankingIconSpriteKey(rankingNum);
		} else {
			view.rankingNum.text = Localization.Get("ArenaRankingDetail_Rank01_Text").Formats(rankingNum);
			view.rankingIcon.spriteName = GameUIDefine.RankingIconSpriteKey(rankingNum);
		}

		if(view.rankNum != null)
		{
			view.rankNum.text = Localization.Get ("ArenaRankingDetail_Rank01_Rank").Formats (userDatas.NowArenaRate, userDatas.NowArenaName);
		}

		if (view.unitStatusPos != null) {
			ArenaUnitPartyStatusAction.Create(view.unitStatusPos, userDatas.GetUnitList(), userDatas.GetItemList());
		}

		// Sets 24-point text on the first child label of unitTotalPower and on the RankText label
		// beside rankNum. Unity's bool check skips either one when its component is missing.
		UILabel label = view.unitTotalPower.transform.GetChild(0).GetComponent<UILabel>();
		if(label){
			label.fontSize = 24;
		}
		label = view.rankNum.transform.parent.gameObject.FindChild("RankText").GetComponent<UILabel>();
		if(label){
			label.fontSize = 24;
		}

	}

	/// <summary>
	/// Type 0 shows the score block and hides total power. Any value other than 0 or 1 changes
	/// neither.
	/// </summary>
	private void SetShowType(int type)
	{
		if(type==0)
		{
			if(view.scoreObj!=null)
			{
				view.scoreObj.SetActive(true);
			}
			if(view.unitTotalPowerObj!=null)
			{
				view.unitTotalPowerObj.SetActive(false);
			}
		}
		else if(type==1)
		{
			if(view.scoreObj!=null)
			{
				view.scoreObj.SetActive(false);
			}
			if(view.unitTotalPowerObj!=null)
			{
				view.unitTotalPowerObj.SetActive(true);
			}
		}
	}

}
