/*
 * Builds one guild search result row: Create instantiates the prefab, attaches this component,
 * assigns GuildData and then calls UpdateUI and UpdateAction in that order, both of which read
 * GuildData. UpdateUI fills labels, emblem, doll and the join-mode marks; UpdateAction wires the
 * join or apply button according to the guild's join mode. Join mode decides which of the join and
 * apply buttons stays visible.
 */
using UnityEngine;
using UniRx;

public class SearchGuildResultButtonAction : HelperButtonAction {

	[SerializeField] UILabel				GuildName;
	[SerializeField] UILabel				GuildSummary;
	[SerializeField] UILabel				MemberCount;
	[SerializeField] UILabel				MasterName;
	[SerializeField] GameObject				UnitDollPos;
	[SerializeField] GameObject				BtnApply;
	[SerializeField] GameObject				BtnJoin;
	[SerializeField] UISprite				Emblem;			// ギルドエンブレム
	[SerializeField] GameObject				JoinFree;		// 自由加入マーク
	[SerializeField] GameObject				JoinApply;		// 加入申請マーク
	[SerializeField] GameObject				JoinInviteOnly;	// 招待制マーク
	[SerializeField] UILabel				MemberCountExt;
	[SerializeField] UILabel 				CoreTimeType;
	[SerializeField] UILabel 				MoodType;
	[SerializeField] UILabel 				ActiveType;

	/// <summary>
	/// Must be set before UpdateUI or UpdateAction runs; BtnApply and BtnJoin are also used without
	/// null checks.
	/// </summary>
	public GuildModel GuildData;

	public static GameObject Create(GameObject parent, GuildModel data) {
		GameObject obj = GameView.CreateObject("UI/Guild/ButtonSearchGuildResult", parent);
		SearchGuildResultButtonAction act = obj.AddComponentSafe<SearchGuildResultButtonAction>();
		act.SetBaseView();
		act.GuildData = data;

		act.UpdateUI();
		act.UpdateAction();
		
		return obj;
	}

	public override void UpdateUI() {
		GuildName.text = GuildData.GuildName;
		GuildSummary.text = GuildData.GuildSummary;
		MemberCount.text = GuildData.memberCount.ToString();
		MasterName.text = GuildData.masterUserName;

		// Shown only for guilds that need an application; UpdateAction may hide it again.
		BtnApply.SetActive( (GuildData.isJoinFree == FixJoinFree.NEED_APPLY) );
		
		if(UnitDollPos != null){
			GameUnitDollAction.Create(UnitDollPos, GuildData.gameUnit);
		}

		if( Emblem != null ) {
			// The emblem is changed only when an atlas exists for the id; the sprite name is the
			// emblem id as text.
			var atlas = MasterEmblemModel.EmblemAtlas( GuildData.EmblemId );
			if(atlas != null){
			    Emblem.atlas = atlas;
				Emblem.spriteName = GuildData.EmblemId.ToString();
			}
		}
		if( MemberCountExt != null ) {
			// Always the fixed text "/ 20", independent of the guild data.
			MemberCountExt.text = CustomString.Formats("/ {0}", 20);
		}
		
		// At most one mark is active, matching the guild's join mode.
		if ( JoinFree != null )  	JoinFree.SetActive( (GuildData.isJoinFree == FixJoinFree.OPEN_JOIN ) );				// 自由加入
		if ( JoinApply != null ) 	JoinApply.SetActive( (GuildData.isJoinFree == FixJoinFree.NEED_APPLY) );		// 加入申請
		if ( JoinInviteOnly != null )  JoinInviteOnly.SetActive( (GuildData.isJoinFree == FixJoinFree.INVITED_ONLY) );			// 招待制

		if ( CoreTimeType != null ) {
			CoreTimeType.text = GuildDefine.GetOptionCoreTimeTypeMap(GuildData.coreTimeType);
		}
		
		if ( ActiveType != null ) {
			ActiveType.text = GuildDefine.GetOptionActiveTypeMap(GuildData.activeType);
		}
		
		if ( MoodType != null ) {
			MoodType.text = GuildDefine.GetOptionMoodTypeMap(GuildData.moodType);
		}
	}

	/// <summary>
	/// Open guilds get a join button, apply-only guilds an apply button, and any other mode such as
	/// invite-only hides both.
	/// </summary>
	public void UpdateAction() {
		if( GuildData.isJoinFree == FixJoinFree.OPEN_JOIN ) {	// 自由加入
			BtnApply.SetActive(false);
			GameView.UpdateButtonAction(BtnJoin, delegate() {
				GameCore.instance.StartCoroutine(GameCore.instance.LoadC<GuildController>().Join(GuildData.GuildId, GuildData.GuildName));
			}, 1);
		} else if( GuildData.isJoinFree == FixJoinFree.NEED_APPLY ) {	// 加入申請
			BtnJoin.SetActive(false);
			GameView.UpdateButtonAction(BtnApply, delegate() {
				// The apply request runs as a coroutine; only a result of 1 disables the apply
				// button, so any other result leaves it clickable for another try. The
				// subscription is dropped if the row is destroyed.
				Observable.FromCoroutineValue<int>(() => GameCore.instance.LoadC<GuildController>()
					.SendApply(GuildData.GuildId, GuildData.GuildName))
						.Where(x => x == 1)
							.Subscribe(_ => {
								UIButton button = BtnApply.GetComponent<UIButton>();
								if(button != null){
									button.isEnabled = false;
								}
							})
							.AddTo(this.gameObject);
			}, 1);
		}else{
			BtnApply.SetActive(false);
			BtnJoin.SetActive(false);
		}
	}
}
