/*
 * Shows a paged notice after login, with up to three pages: friend points gained, pending friend
 * requests, and arena status reset. Init appends each page to four parallel lists in the same
 * order, so one index selects a page's title, two detail lines and icon. The NG button moves to
 * the next page and destroys the window after the last one.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System;

public class LoginInfoWindowAction : CommonWindowAction
{
	protected int index;

	[SerializeField] UILabel _detail;
	[SerializeField] UILabel _detail2;
	[SerializeField] UISprite _icon;

	protected List <string> titles = new List <string>();
	protected List <string> details = new List <string>();
	protected List <string> details2 = new List <string>();
	protected List <int> iconId = new List <int>();

	public static GameObject Create(GameObject parent, int depth)
	{
		GameObject window = GameView.CreateObject ("UI/Window/FriendPointWindow", parent, depth);
		var act = window.AddComponentSafe<LoginInfoWindowAction>();
		act.MainPanel.GetComponent<UIPanel>().depth = depth + 1;

		act.OnStartAct.AddListener (() => {
			act.Init();
			act.UpdateUI();
		});
		act.PlayWindow();

		return window;
	}

	protected override string Detail { get { return string.Empty; } }

	public override void Init()
	{
		base.Init();
		// Counts as having requests only when GetRequest returns a non-null list with at least one
		// entry.
		bool hasRequest = UserMailModels.Instance.GetRequest () != null ? UserMailModels.Instance.GetRequest().Count > 0 : false;

		// When gameLoginInfo is null or none of its conditions hold, no pages are added. UpdateUI
		// still indexes the lists at index 0, so callers must only open this window when there is
		// a page.
		if (GameLogin.gameLoginInfo != null) {
			if (GameLogin.gameLoginInfo.addFrindPoint > 0) {
				string s = CustomString.Formats (Localization.Get("FriendPointWindow_Window_Detail_FP1"), GameLogin.gameLoginInfo.friendCount);
				details.Add (s);

				s = CustomString.Formats (Localization.Get("FriendPointWindow_Window_Detail2_FP1"), GameLogin.gameLoginInfo.addFrindPoint);
				if (UserModel.myUser.IsMaxFriendPoint) {
					s += Localization.Get ("FriendPointWindow_Window_Detail2_FP2");
				} 
				details2.Add (s);
				iconId.Add (45);
				titles.Add (Localization.Get ("FriendPointWindow_Window_Title_FP"));
			}

			if (hasRequest) {
				string s = string.Empty;
				s += CustomString.Formats (Localization.Get("FriendPointWindow_Window_Detail_FR1"), UserMailModels.Instance.GetRequest().Count);
				details.Add (s);
				details2.Add (string.Empty);
				// -1 marks a page with no icon; UpdateUI hides the sprite for any id that is not
				// positive.
				iconId.Add (-1);
				titles.Add (Localization.Get ("FriendPointWindow_Window_Title_FR"));
			}

			if (GameLogin.gameLoginInfo.isResetArenaStatus) {
				string s = string.Empty;
				s = CustomString.Formats (Localization.Get("FriendPointWindow_Window_Detail_Arena"), UserModel.myUser.UserArenaStatus.GetArenaRankName);
				details.Add (s);
				details2.Add (string.Empty);
				iconId.Add (-1);
				titles.Add (Localization.Get ("FriendPointWindow_Window_Title_Arena"));
			}
		}

		SingleMode();
	}

	public void UpdateUI ()
	{
		if (_detail != null) {
			_detail.text = details [index];
		}

		if (_detail2 != null) {
			_detail2.text = details2 [index];
		}

		UISprite icon = _icon;
		if (icon != null) {
			int id = iconId [index];
			if (id > 0) {
				icon.gameObject.SetActive (true);
				var atlas = GameUIDefine.CreateAtlas (id);
				icon.atlas = atlas;
				icon.spriteName = GameUIDefine.ItemSpriteKey (id);

			}
			else {
				icon.gameObject.SetActive (false);
			}
		}


		SettingTitle (titles [index]);
		// The button reads NEXT while another page follows. With two pages, index 0 shows NEXT and
		// index 1 shows CLOSE.
		if (details.Count > index + 1) {
			ButtonNgLabel.text = Localization.Get ("NEXT");
		} 
		else {
			ButtonNgLabel.text = Localization.Get ("CLOSE");
		}
	}

	public override void ActionNG ()
	{
		// The index advances before the check. From the last page it goes past the end, and the
		// window is destroyed instead of redrawn.
		index++;
		if (details.Count > index) {
			UpdateUI ();
		} else {
			GameObject.Destroy(this.gameObject);
		}
	}
}
