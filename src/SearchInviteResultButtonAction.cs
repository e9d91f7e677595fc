/*
 * Builds one row of the guild invite list, either from a GuildUserListModel or from a
 * UserFriendModel. Each Create overload instantiates the prefab, attaches this component, sets
 * exactly one of User or friend and calls UpdateAll, which fills the row from whichever is set.
 * The invite button asks for confirmation, sends the invite and disables itself through Complete
 * when the server result is 1.
 */
using UnityEngine;
using UniRx;

public class SearchInviteResultButtonAction : HelperButtonAction {
	[SerializeField] UILabel				UserName;
	[SerializeField] UILabel				UserLevel;
	[SerializeField] GameObject 			UnitDollPos;
	[SerializeField] GameObject				BtnInvite;
	[SerializeField] UILabel				LabelLastLogin;
	[SerializeField] UILabel				DegreeName;

	/// <summary>
	/// Only one of User and friend is set per row, by the matching Create overload.
	/// </summary>
	GuildUserListModel User;
	UserFriendModel friend;

	public static GameObject Create(GameObject parent, GuildUserListModel data) {
		GameObject obj = GameView.CreateObject("UI/Guild/ButtonSearchInviteResult", parent);
		SearchInviteResultButtonAction act = obj.AddComponentSafe<SearchInviteResultButtonAction>();
		act.SetBaseView();
		act.User = data;
		act.UpdateAll();
		
		return obj;
	}

	public static GameObject Create(GameObject parent, UserFriendModel friend) {
		GameObject obj = GameView.CreateObject("UI/Guild/ButtonSearchInviteResult", parent);
		SearchInviteResultButtonAction act = obj.AddComponentSafe<SearchInviteResultButtonAction>();
		act.SetBaseView();
		act.friend = friend;
		act.UpdateAll();
		
		return obj;
	}

	/// <summary>
	/// User takes priority; with neither set the row is left unfilled and the invite button
	/// unwired.
	/// </summary>
	public void UpdateAll() {
		if(User != null){
			UpdateInfo(User);
		}else if(friend != null){
			UpdateInfo(friend);
		}
	}

	void UpdateInfo(GuildUserListModel model) {
		UserName.text = model.userName;
		UserLevel.text = model.userLv.ToString();
		if( DegreeName != null ) {
			DegreeName.text = model.TitleName;
		}
		if( LabelLastLogin != null ) {
			LabelLastLogin.text = XDate.GetTimeAgoString(model.lastLogin);
		}
		
		if( UnitDollPos != null ){
			// The doll's drag is passed on to the scroll view when it has a GameUnitDollAction.
			var unit = GameUnitDollAction.Create(UnitDollPos, model.leaderUnit);
			var unitAct = unit.GetComponent<GameUnitDollAction>();
			if(unitAct != null){
				unitAct.OnDragScrollView();
			}
		}

		// Confirming sends the invite for this user id; declining does nothing. The request is
		// dropped if the row is destroyed first.
		GameView.UpdateButtonAction(BtnInvite, delegate() {
			WarningAction.CreateOkAndNg(Localization.Get("CONFIRMATION"), Localization.Get("Warning_GuildInviteDetail"),
				() => {
					Observable.FromCoroutineValue<int>(_ => GameCore.instance.LoadC<GuildController>()
						.SendInvite(model.userId))
							.Where(x => x == 1)
								.Subscribe(x => {
									Complete();
								}).AddTo(this.gameObject);
				},
				() => {
					//何もしない
				},
				1000
			);
		}, 1);
	}
	
	/// <summary>
	/// Same layout as the guild user version, using the friend's name, rank and last login date.
	/// </summary>
	void UpdateInfo(UserFriendModel model) {
		UserName.text = model.name;
		UserLevel.text = model.rank.ToString();
		if( DegreeName != null ) {
			DegreeName.text = model.TitleName;
		}
		if( LabelLastLogin != null ) {
			LabelLastLogin.text = XDate.GetTimeAgoString(model.lastLoginDate);
		}
		if(UnitDollPos != null){
			var unit = GameUnitDollAction.Create(UnitDollPos, model.gameUnit);
			var unitAct = unit.GetComponent<GameUnitDollAction>();
			if(unitAct != null){
				unitAct.OnDragScrollView();
			}
		}

		// Same confirmation and invite flow, but the invite targets friendUserId.
		GameView.UpdateButtonAction(BtnInvite, delegate() {
			WarningAction.CreateOkAndNg(Localization.Get("CONFIRMATION"), Localization.Get("Warning_GuildInviteDetail"),
				() => {
					Observable.FromCoroutineValue<int>(() => GameCore.instance.LoadC<GuildController>()
						.SendInvite(model.friendUserId))
							.Where(x => x == 1)
								.Subscribe(x => {
									Complete();
								}).AddTo(this.gameObject);
				},
				() => {
					//何もしない
				},
				1000
			);
		}, 1);
	}
	
	/// <summary>
	/// Disables the invite button so the same user cannot be invited twice from this row.
	/// </summary>
	public void Complete() {
		if(BtnInvite != null){
			UIButton button = BtnInvite.GetComponent<UIButton>();
			if(button != null){
				button.isEnabled = false;
			}
		}
	}
}
