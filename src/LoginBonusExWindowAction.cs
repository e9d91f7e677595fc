/*
 * Shows a login bonus calendar described by a master bonus record, with one icon slot per reward
 * day. Create finds the user's progress record for that bonus, and UpdateUI fills the slots from
 * its day count. Days already claimed show their stamp at once. Today's stamp is kept back and
 * animated in ActionOpenWindow, which then opens the reward popup. Closing is ignored until that
 * animation step has begun.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using UniRx;

public class LoginBonusExWindowAction : CommonWindowAction {
	[SerializeField] List<BonusIconView> bonusIconList;
	[SerializeField] UISprite bgSprite;
	[SerializeField] UIGrid[] gridList;
	[SerializeField] UISpriteSize windowSize;

	[System.Serializable]
	public class BonusIconView
	{
		public UILabel value;
		public GameObject iconPos;
		public GameObject stampObj;
		public TweenScale stampAnim;
		public GameObject baseObj;

		/// <summary>
		/// Toggles both the slot object and its parent, so the container that holds the slot is
		/// hidden or shown together with it.
		/// </summary>
		public void SetActive(bool active)
		{
			if (baseObj != null) {
				baseObj.SetActive (active);
			}

			GameObject parent = CustomGameObject.Parent (baseObj);
			if (parent != null) {
				parent.SetActive (active);
			}
		}
	}

	MasterLoginBonusModel masterLoginBonus;

	public static LoginBonusExWindowAction Create(
		int depth,
		MasterLoginBonusModel loginBonus
	) {
		// Returns null without building anything when there is no master record or the user has no
		// progress record with a matching id.
		if (loginBonus == null) {
			return null;
		}

		UserLoginBonusModel userLoginBonus = UserLoginBonusModels
			.Instance
			.Find(x => x.masterLoginBonusId == loginBonus.id);
		if (userLoginBonus == null) {
			return null;
		}

		GameObject window = GameView.CreateObject(loginBonus.UiPrefabName, GameCore.instance.Main, depth);
		LoginBonusExWindowAction act = window.AddComponentSafe <LoginBonusExWindowAction>();
		act.masterLoginBonus = loginBonus;
		act.userLoginBonus = userLoginBonus;
		act.MainPanel.GetComponent<UIPanel>().depth = depth + 1;

		act.OnStartAct.AddListener (() => {
			act.Init();
			act.UpdateUI();
		});
		act.PlayWindow ();

		return act;
	}

	int GetLoginDate()
	{
		return userLoginBonus.dayCount;
	}

	public void UpdateUI()
	{
		UpdateBonusIcon();
		UpdateBg();
	}

	void UpdateBg()
	{
		if (bgSprite != null) {
			bgSprite.atlas = masterLoginBonus.Atlas;
			bgSprite.spriteName = masterLoginBonus.spriteName;
		}
	}

	void UpdateBonusIcon()
	{
		if (bonusIconList == null) {
			return;
		}

		// Every slot is hidden first, so slots beyond the number of rewards stay hidden. Rewards
		// beyond the number of slots are skipped by the null check below.
		foreach (var view in bonusIconList)
		{
			view.SetActive(false);
		}

		var list = masterLoginBonus.RewardList;
		int nowDate = GetLoginDate();
		for (int count = list.Count, i = 0; i < count; ++i) {
			BonusIconView view = CustomList.GetAt (bonusIconList, i);
			if (view == null) {
				continue;
			}

			GameRewardModel reward = CustomList.GetAt (list, i).reward;
			// The day number passed is one-based (i + 1) so it can be compared with dayCount. For
			// example, with dayCount 3, days 1 and 2 get static stamps, day 3 becomes the animated
			// stamp, and day 4 onward gets none.
			SetItemIcon (reward, view, i + 1, nowDate);
			view.SetActive (true);
		}

		// Grids are repositioned only after all slots have been activated, and the window is then
		// fitted to the new layout.
		foreach (var grid in gridList)
		{
			if (grid == null) {
				continue;
			}
			grid.Reposition ();
		}

		if (windowSize != null) {
			windowSize.SetFit ();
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
		if (i <= nowDate) {
			var stampObj = obj.stampObj;
			if (stampObj != null) {
				if (i != nowDate) {
					var stampAnim = obj.stampAnim;
					if (stampAnim != null) {
						stampAnim.delay = 0;
						// Setting from equal to to makes the stamp tween start at its final scale,
						// so past days appear already stamped with no visible grow.
						stampAnim.from  = stampAnim.to;
						stampObj.SetActive(true);
					}
				} else {
					// Today's stamp and reward are only stored here; ActionOpenWindow activates
					// them later.
					openStamp = stampObj;
					openReward = reward;
				}
			}
		}
	}

	GameObject openStamp = null;
	GameRewardModel openReward;

	public override void ActionOpenWindow() {
		// スタンプアニメーション;
		if (openStamp != null) {
			openStamp.SetActive(true);

			//SE
			System.TimeSpan wait = System.TimeSpan.FromSeconds(1.1f);
			// The sound effect plays 1.1 s after the stamp appears. AddTo disposes the timer if
			// the window is destroyed first.
			Observable.Timer (wait).Subscribe (_ => {
				SoundManager.Instance.PlaySE(5, false);
			}).AddTo(this.gameObject);

			// アニメーション後にメッセージ
			TweenScale ts = openStamp.GetComponent<TweenScale>();
			if (ts != null) {
				ts.AddOnFinished(() => {
					// The reward popup is opened at a fixed depth of 7000 once the stamp tween
					// finishes.
					LoginBonusInfoWindowAction.Create(GameCore.instance.Main, 7000, openReward);
				});
			}
		}

		if (masterLoginBonus != null) {
			masterLoginBonus.PlayVoice ();
		}

		animEnd = true;
	}

	bool animEnd = false;
	public override void ActionNG()
	{
		// The close button does nothing until ActionOpenWindow has run.
		if(!animEnd) return;
		ActionClose();
	}

	UserLoginBonusModel userLoginBonus;

	protected override string ButtonTextNG { get { return string.Empty; } }

	/// <summary>
	/// Auto-fills serialized references. It finds the "Bg" sprite and the Window's "Detail" child,
	/// then builds one slot view for each grandchild of Detail from its "ItemIconPos", "Stamp" and
	/// "Value" children.
	/// </summary>
	protected void Reset()
	{
		base.Reset();
		if (bgSprite == null) {
			bgSprite = CustomGameObject.FindComponent <UISprite>(this.gameObject , "Bg");
		}

		if (Window == null) {
			return;
		}

		GameObject detail = CustomGameObject.FindChild(Window, "Detail");
		if (detail == null) {
			return;
		}

		if (windowSize == null) {
			windowSize = detail.GetComponent <UISpriteSize>();
		}

		GameObject [] list = CustomGameObject.GetChilds(detail);
		foreach (GameObject baseObj in list)
		{
			GameObject [] l = CustomGameObject.GetChilds(baseObj);
			foreach (GameObject b in l)
			{
				BonusIconView view = new BonusIconView ();
				view.baseObj = b;
				view.iconPos = CustomGameObject.FindChild(b, "ItemIconPos");
				view.stampAnim = CustomGameObject.FindComponent <TweenScale>(b, "Stamp");
				view.stampObj = CustomGameObject.FindChild(b, "Stamp");
				view.value = CustomGameObject.FindComponent <UILabel>(b, "Value");
				bonusIconList.Add (view);
			}
		}
	}
}
