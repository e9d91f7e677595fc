/*
 * Shows the standard login bonus calendar from a list of rewards, one per cycle day. It stamps
 * past days, animates today's stamp when the window opens, then opens a reward popup. A label
 * counts the days left until the next highlighted reward. The current day is derived from the
 * user's total login count, wrapped by the bonus interval.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System;
using UniRx;

public class LoginBonusWindowAction : CommonWindowAction
{
	List<InfoLoginBonus> rewardList;

	[System.Serializable]
	public class BonusIconView
	{
		public UILabel value;
		public GameObject iconPos;
		public GameObject stampObj;
		public TweenScale stampAnim;
	}
	[SerializeField] BonusIconView [] bonusIcons;
	[SerializeField] UILabel detailLabel;
	[SerializeField] BonusIconView special;
	[SerializeField] UISprite _bgSprite;

	[SerializeField] UILabel totalLoginDate;

	public static GameObject Create(
		int depth,
		List<InfoLoginBonus> rewardList
	)
	{
		GameObject window = GameView.CreateObject("UI/Window/LoginBonusWindow", GameCore.instance.Main, depth);
		var act = window.AddComponentSafe <LoginBonusWindowAction>();
		act.rewardList = rewardList;
		act.MainPanel.GetComponent<UIPanel>().depth = depth + 1;

		act.OnStartAct.AddListener (() => {
			act.Init();
			act.UpdateUI();
		});
		act.PlayWindow();

		return window;
	}

	int GetLoginDate()
	{
		// Returns a zero-based day within the bonus cycle. For example, with 8 total logins and an
		// interval of 7, (8 - 1) % 7 = 0, which is the first slot.
		int loginCount = UserModel.myUser.UserLogin.loginTotalCount - 1;

		int dayCount = loginCount % MasterDefineModel.GetLoginBonusIntervalCount();
		return dayCount;
	}

	public void UpdateUI()
	{
		if (totalLoginDate != null) {
			totalLoginDate.text = CustomString.Formats (Localization.Get ("LoginBonusWindow_Window_LoginTotal"), UserModel.myUser.UserLogin.loginReadCount);
		}
		UpdateBonusIcon ();
		UpdateBonusLabel ();
		UpdateBg();
	}

	void UpdateBg()
	{
		if (_bgSprite != null) {
			_bgSprite.atlas = GameCore.instance.CreateUIAtlas (GameUIDefine.BgLoginBonusAtlasKey, false);
			_bgSprite.spriteName = GameUIDefine.BgSpriteKey();
		}
	}

	void UpdateBonusIcon()
	{
		if (bonusIcons == null) {
			return;
		}

		int nowDate = GetLoginDate();
		for (int count = bonusIcons.Length, i = 0; i < count; ++i) {
			var obj = bonusIcons [i];
			// rewardList is indexed by slot position, so it must have at least as many entries as
			// bonusIcons.
			GameRewardModel reward = rewardList [i].Reward;
			SetItemIcon (reward, obj, i, nowDate);
		}
	}

	void SetItemIcon(
		GameRewardModel reward,
		BonusIconView obj,
		int i, 
		int nowDate
	) {
		if (obj == null || reward == null) {
			return;
		}
		if (obj.value != null) {
			obj.value.text = CustomString.Formats ("x{0}", reward.value);
		}
		var itemObj = ItemIconAction.Create (obj.iconPos, reward, false);
		// Here i and nowDate are both zero-based. With nowDate 2, slots 0 and 1 get static stamps
		// and slot 2 is kept for the opening animation.
		if (i <= nowDate) {
			var stampObj = obj.stampObj;
			if (stampObj != null) {
				if (i != nowDate) {
					var stampAnim = obj.stampAnim;
					if (stampAnim != null) {
						stampAnim.from  = stampAnim.to;
						stampObj.SetActive(true);
					}
				} else {
					openStamp = stampObj;
					openReward = reward;
				}
			}
		}
	}

	int GetNextBonus(int nowDate)
	{
		// The list of one-based target days is built once and cached. It holds each IsForcus
		// entry's day plus the final day, rewardList.Count. For example, focus at indices 2 and 6
		// with 10 rewards gives [3, 7, 10].
		if (nextBonusDay == null)
		{
			nextBonusDay = new List<int>();
			for (int count = rewardList.Count, i = 0; i < count; ++ i)
			{
				if(rewardList[i].IsForcus) nextBonusDay.Add(i + 1);
			}

			nextBonusDay.Add(rewardList.Count);
		}

		foreach (int day in nextBonusDay)
		{
			if (nowDate < day)
			{
				// Returns the first target day strictly after nowDate. With [3, 7, 10] and nowDate
				// 3 the result is 7. When no day is later, the last one is returned.
				return day;
			}
		}

		return nextBonusDay.GetLast ();

	}

	void UpdateBonusLabel()
	{
		if (detailLabel == null) {
			return;
		}

		string detailText = string.Empty;

		// A one-based day, to match the target days from GetNextBonus.
		int nowDate = GetLoginDate() + 1;
		int nextBonus = GetNextBonus (nowDate);
		// This is 0 only on the fallback path, when today is the last target day. For example,
		// nowDate 10 with [3, 7, 10] gives 0 and the "Detail_1" text.
		int lastBonus = nextBonus - nowDate;

		string rewardName = string.Empty;
		if (rewardList != null) {
			var info = rewardList.GetAt(nextBonus - 1);
			if( info== null )
			{
				// When GetAt yields null for the target day, the last reward is named instead.
				info = rewardList.GetLast();
			}
			rewardName = info.Reward.DisplayName;
			if (special != null) {
 				// Passing 1 and 0 skips the stamp branch, so openStamp and openReward keep
 				// today's values set by UpdateBonusIcon.
 				SetItemIcon (info.Reward, special, 1, 0);
			}
		}

		if (lastBonus == 0) {
			detailText += Localization.Get ("LoginBonusWindow_Window_Detail_1");
		} else {
			detailText += CustomString.Formats(Localization.Get ("LoginBonusWindow_Window_Detail_2"), lastBonus);
		}

		detailLabel.text = detailText + rewardName;
	}

	List<int> nextBonusDay;

	public override void ActionOpenWindow() {
		// スタンプアニメーション;
		if (openStamp != null) {
			openStamp.SetActive(true);

			//SE
			System.TimeSpan wait = System.TimeSpan.FromSeconds(1.1f);
			Observable.Timer (wait).Subscribe (_ => {
				SoundManager.Instance.PlaySE(5, false);
			}).AddTo(this.gameObject);

			// アニメーション後にメッセージ
			TweenScale ts = openStamp.GetComponent<TweenScale>();
			if (ts != null) {
				ts.AddOnFinished(() => {
					LoginBonusInfoWindowAction.Create(GameCore.instance.Main, 7000, openReward);
				});
			}
		}

		// A voice plays only when the master data defines a non-empty name.
		string voiceName = MasterDefineModel.GetLoginBonusVoiceName ();
		if (!CustomString.IsNullOrEmpty (voiceName)) {
			SoundManager.Instance.PlayUnitBattleVoice (voiceName);
		}

		animEnd = true;
	}

	GameObject openStamp = null;
	GameRewardModel openReward;

	bool animEnd = false;
	public override void ActionNG()
	{
		if(!animEnd) return;
		ActionClose();
	}

	protected override string ButtonTextNG { get { return string.Empty; } }
}
