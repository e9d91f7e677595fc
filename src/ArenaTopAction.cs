/*
 * Builds the arena top screen. StartInit reads the open arena event, the player's arena rank and
 * points, and the rank to challenge, then calls UpdateUI. UpdateUI wires the buttons and fills the
 * labels, progress bar and season rewards. It then fills either the current-event panels (View2
 * individual, View4 group) or the previous-season panel (View5). It also starts a one-second timer
 * that refreshes the time left and leaves to the home screen once the event or arena closes. The
 * static challengeArenaRankId keeps the chosen rank between visits, and -1 marks "not chosen yet".
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Transition;
using UniRx;

/// <summary>
/// Arena top action.
/// </summary>
public class ArenaTopAction : CommonUIAction
{
	/// <summary>
	/// Widgets of the main screen; any field left unassigned is skipped, because each use is
	/// guarded by a null check.
	/// </summary>
	[Serializable]
	public class View
	{
		public UIButton battleBtn;
		public UIButton changeChallngeBtn;
		public UIButton infoWebViewBtn;
		public UIButton itemShopBtn;
		public UIButton rankerBtn;

		public UILabel challengeLabel;
		public UILabel seazonEndDate;

		public UILabel arenaRankLabel;
		public UILabel arenaPointLabel;
		public UISlider arenaPointBar;
		public UIGrid itemGrid;
		public UILabel countText;

		public GameObject tabParent;

		public GameObject campaignUnitBase;
		public UIGrid campaignUnitGrid;
	}

	/// <summary>
	/// Individual event panel, filled by InitEvent only while the event is running.
	/// </summary>
	[Serializable]
	public class View2
	{
		public GameObject parent;
		public UIButton rankingBtn;
		public UILabel rankingNum;
		public UILabel totalPoint;
		public UILabel nextPoint;
		public ItemIconAction itemIcon;
	}

	/// <summary>
	/// Group event panel, filled by InitGuildEvent; noGuildJoin is shown only to players who have
	/// not joined a group.
	/// </summary>
	[Serializable]
	public class View4
	{
		public GameObject parent;
		public UIButton rankingBtn;
		public UILabel rankingNum;
		public UILabel totalPoint;
		public UILabel nextPoint;
		public ItemIconAction itemIcon;

		public GameObject noGuildJoin; //グループ未参加時の説明
	}

	/// <summary>
	/// Previous-season summary panel, filled by InitGuildNonEvent when no event is running.
	/// </summary>
	[Serializable]
	public class View5
	{
		public GameObject parent;

		public UILabel prevSeason;

		public UIButton rankingBtn;
		public UILabel rankingNum;
		public UILabel eventPoint;

		public UIButton guildRankingBtn;
		public UILabel guildRankingNum;
		public UILabel guildEventPoint;
	}

	[SerializeField] View view;
	/// <summary>
	/// Set once in StartInit and read by every fill method and by the button callbacks at click
	/// time.
	/// </summary>
	MasterArenaEventModel nowEvent;
	MasterArenaRankModel nowArenaRank;
	MasterArenaRankModel nextArenaRank;
	MasterArenaRewardModel seazonArenaReward;
	int nowRankPoint;
	int nowEventPoint; //エリアイベントポイント
	int nowGuildEventPoint; //グループイベントポイント
	/// <summary>
	/// Handle to the one-second timer so the callback can stop it once it raises the closing
	/// warning; it is also tied to the game object's lifetime.
	/// </summary>
	IDisposable timerDisposable;

	[SerializeField]
	View2 view2;

	[SerializeField]
	View4 view4;

	[SerializeField]
	View5 view5;

	/// <summary>
	/// Static, so the chosen challenge rank survives leaving and reopening this screen; -1 means no
	/// choice, and StartInit then substitutes the player's own rank.
	/// </summary>
	public static int challengeArenaRankId = -1;

	/// <summary>
	/// Loads the player's state first, because UpdateUI reads every one of these fields;
	/// base.StartInit runs only after the UI is filled.
	/// </summary>
	protected override void StartInit()
	{
		HelperUnitModels.Instance.SelectHelper = -1;

		nowEvent = MasterArenaEventModels.Instance.FindOpen ();
		nowArenaRank = nowEvent.GetMasterArenaRank (UserModel.myUser.UserArenaStatus.rank);
		nextArenaRank = nowArenaRank.NextArenaRank;
		nowRankPoint = UserModel.myUser.UserArenaStatus.rankPoint;
		nowEventPoint = UserModel.myUser.UserArenaStatus.eventPoint;
		nowGuildEventPoint = UserModel.myUser.UserArenaStatus.totalGuildEventPoint;
		seazonArenaReward = nowArenaRank.SeazonArenaReward;

		// On a first visit, or after a reset to -1, the default challenge is the player's own
		// rank.
		if (challengeArenaRankId < 0 && nowArenaRank != null)
		{
			challengeArenaRankId = nowArenaRank.id; 
		}

		MasterArenaRankModel targetRank = MasterArenaRankModels.Instance.Find (x => x.id == challengeArenaRankId);
		// An id that matches no rank also falls back to the player's own rank.
		if (targetRank == null || targetRank.needRankPoint > nowRankPoint) 
		{
			challengeArenaRankId = nowArenaRank.id; 
		}
		UpdateUI ();

		base.StartInit ();
	}

	protected override void StartTrasitionEnd()
	{
		base.StartTrasitionEnd ();//スーパー
		// When the stored last-term reward is stale, the challenge choice is cleared and a warning
		// is shown whose only way out is back to the title.
		if (UserModel.myUser.UserArenaStatus.IsOldLastTermReward ()) 
		{
			challengeArenaRankId = -1;
			WarningAction.CreateForTitleBackOnly (Localization.Get ("Warning_ArenaTopUpdateDetail"));
			//CALL_ワーニング（イベントランク初期化）
		}
	}

	/// <summary>
	/// Order matters here: buttons and the challenge label come first, then the timer and the
	/// panels. The event branch decides whether View2/View4 or View5 is shown.
	/// </summary>
	public void UpdateUI()
	{
		UpdateButtons ();
		//対戦相手のランクボタン
		SetChallengeBtn();
		//背景
		UpdateBg ();
		//シーズン終わりまであと XX日
		SetEndDate();
		//１秒ごとに更新（シーズン終わりまでの時間）
		timerDisposable = Observable.Interval (TimeSpan.FromSeconds (1)).Subscribe (_ => 
		{
			// Each tick refreshes the countdown, but the closing checks run only while the UI
			// accepts clicks.
			SetEndDate();
			if(GameCore.instance.IsActiveClick())
			{
				// Two separate triggers lead to the same result: the current event closing, or the
				// arena as a whole closing.
				if (!nowEvent.IsOepn)
				{
					// Stops the timer so later ticks cannot raise the same warning again.
					if (timerDisposable != null)
					{
						timerDisposable.Dispose ();
					}
					WarningAction.CreateSingle (Localization.Get ("CONFIRMATION"), Localization.Get ("Warning_ArenaTopEventEndDetail"), Localization.Get ("YES"), () =>
					{
						// Clears the choice so the next visit starts from the player's own rank,
						// then loads the home main screen.
						challengeArenaRankId = -1;
						GameCore.instance.StartCoroutine(GameCore.instance.LoadC<HomeController>().MainFromTitle());
					}, 220);
				}
				else if (!MasterArenaEventModels.Instance.IsArenaOpen())
				{
						if (timerDisposable != null)
						{
						    timerDisposable.Dispose ();
						}
						WarningAction.CreateSingle (Localization.Get ("CONFIRMATION"), Localization.Get ("Warning_ArenaTopEventEndDetail"), Localization.Get ("YES"), () =>
                        {
                                challengeArenaRankId = -1;
								GameCore.instance.StartCoroutine(GameCore.instance.LoadC<HomeController>().MainFromTitle());
                        }, 220);
				}
			}
		}).AddTo (gameObject);

		//自分のエリアランク
		if (view.arenaRankLabel != null) 
		{
			view.arenaRankLabel.text = nowArenaRank.name;
		}

		//自分のエリアランク進捗状況
		float rate = GameValue.CalcRate (nowRankPoint, nowArenaRank.needRankPoint, nextArenaRank.needRankPoint);
		if (view.arenaPointLabel != null) 
		{ 
			view.arenaPointLabel.text = CustomString.Formats("{0}%", (int)(rate * 100));
		}
		if (view.arenaPointBar != null) 
		{
			GameView.UpdateSlider (view.arenaPointBar, rate);
		}

		//初回ボーナスカウント
		if (view.countText != null) 
		{
			view.countText.text = ArenaBattleCountText ();
			// ArenaBattleCountText returns an empty string once the required battle count is
			// reached; the whole counter, through its parent object, is then hidden.
			if(CustomString.IsNullOrEmpty(view.countText.text))
			{
				GameObject parent = CustomGameObject.Parent(view.countText.gameObject);
				if(parent != null)
				{
					parent.SetActive(false);
				}
			}
		}

		//シーズン累積報酬
		if (view.itemGrid != null && seazonArenaReward != null && seazonArenaReward.IsReward) {
			GameObject parent = view.itemGrid.gameObject;

			// Adds one icon per season reward with its quantity, then repositions the grid once
			// after all of them are added.
			foreach (GameRewardModel item in seazonArenaReward.rewardList) 
			{
				//アイテムアイコン作成
				ItemIconAction itemIcon = ItemIconAction.Create (parent, item, true);
				//個数表示
				itemIcon.SetCount (item.value);
			}
			view.itemGrid.Reposition ();
		}

		//イベント開催時はタブを表示する
		if (view.tabParent != null) 
		{
			view.tabParent.SetActive (nowEvent.IsEvent);
		}
		// While an event runs, both event panels are filled. Otherwise the individual panel is
		// hidden and the previous-season panel is shown.
		if (nowEvent.IsEvent) 
		{
			InitEvent ();
			InitGuildEvent ();
		} 
		else 
		{
			if (view2.parent != null) 
			{
				view2.parent.SetActive (false);
			}
			InitGuildNonEvent ();
		}
		
		//キャンペーン中のユニット
		SetCampaignUnit ();
	}

	/// <summary>
	/// キャンペーンユニットの登場
	/// </summary>
	private void SetCampaignUnit()
	{
		// Without an event there is nothing to look up, so the campaign area is left as it is.
		if (nowEvent == null)
		{
			return;
		}

		List<InfoCampaignUnitModel> campaignUnitList = InfoCampaignUnitModels.Instance.GetFindOpenArena (nowEvent);

		if (view.campaignUnitBase != null) 
		{
			// The campaign area is visible only when the open arena has at least one campaign
			// unit.
			view.campaignUnitBase.SetActive (!CustomList.IsEmpty (campaignUnitList));
		}
		if (view.campaignUnitGrid != null) 
		{
			GameObject parent = view.campaignUnitGrid.gameObject;

			foreach (InfoCampaignUnitModel campaignUnit in campaignUnitList)
			{
				MasterUnitModel unit = campaignUnit.MasterUnit;
				// Entries whose master unit cannot be resolved get no doll.
				if (unit == null)
				{
					continue;
				}

				MasterUnitDollAction.Create (parent, unit,false);
			}
			view.campaignUnitGrid.Reposition ();
		}
	}

	/// <summary>
	/// Only assigned buttons get actions. Every handler reads state at click time, not when it is
	/// wired.
	/// </summary>
	private void UpdateButtons()
	{
		if (view.battleBtn != null) 
		{
			GameView.UpdateButtonAction (view.battleBtn.gameObject,() => 
			{
				// The battle confirmation opens only if CheckShowBp returns false and
				// CheckUserStatusMax returns true; it receives the current challengeArenaRankId.
				if (GameCore.instance.LoadC<ArenaBattleController>().CheckShowBp())
				{
					return;
				}
				if (!GameCore.instance.LoadC<UserController>().CheckUserStatusMax())
				{
					return;
				}
				ArenaConfirmAction.Create (GameCore.instance.Main, 1000, challengeArenaRankId);
				//対戦相手選択ポップアップ（決定ボタン）
			});
		}

		if (view.changeChallngeBtn != null)
		{
			GameView.UpdateButtonAction (view.changeChallngeBtn.gameObject,() => 
			{
				// Opens the rank picker with the event's rank list, the player's current points
				// and the current choice. A pick stores the new id in the static field and
				// relabels the challenge button.
				List<MasterArenaRankModel> list = nowEvent.MasterArenRankList;
				int rankPoint = UserModel.myUser.UserArenaStatus.rankPoint;
				UIArenaSelectWindow uiArenaSelectW = UIArenaSelectWindow.Create (GameCore.instance.Main, list, rankPoint, challengeArenaRankId);

				uiArenaSelectW.OnSelectBtn = (MasterArenaRankModel rank) => 
				{
					challengeArenaRankId = rank.id;
					SetChallengeBtn ();
				};
				//対戦相手選択ポップアップ（あいて選択ボタン）
			});
		}

		if (view.infoWebViewBtn != null) 
		{
			GameView.UpdateButtonAction (view.infoWebViewBtn.gameObject,() => 
			{
				GameCore.instance.StartCoroutine(GameCore.instance.LoadC<ArenaController>().ArenaWebView());
				//初回ボーナスをもらえますwebview画面
			});
		}

		if (view.itemShopBtn != null) 
		{
			GameView.UpdateButtonAction (view.itemShopBtn.gameObject,() => 
			{
				GameCore.instance.StartCoroutine(GameCore.instance.LoadC<CoinShopController>().LoadAndList(1));
				//コインショップ画面
			});
		}

		if (view.rankerBtn != null) 
		{
			GameView.UpdateButtonAction (view.rankerBtn.gameObject,() => 
			{
				GameCore.instance.StartCoroutine(GameCore.instance.LoadC<ArenaController>().LoadAndArenaRankRanking());
			});
		}
	}

	//対戦相手の選択ボタン
	private void SetChallengeBtn ()
	{
		if (view.challengeLabel != null) 
		{	
			// Resolves the stored id to a rank and puts its name into the localized button text.
			MasterArenaRankModel rankModel = MasterArenaRankModels.Instance.Find(rank => rank.id == challengeArenaRankId);
			view.challengeLabel.text = CustomString.Formats(Localization.Get("ArenaTop_ButtonStart_Label"), rankModel.name);
		}
	}

	//シーズン終わりまでの時間
	private void SetEndDate()
	{
		if (view.seazonEndDate != null && nowEvent != null) 
		{
			view.seazonEndDate.text = nowEvent.TimeLeftText;
		}
	}

	//バナー
	private void UpdateBg()
	{
		// The background atlas and sprite come from the open event.
		if (BgSprite != null && nowEvent != null)
		{
			BgSprite.atlas = nowEvent.Atlas;
			BgSprite.spriteName = nowEvent.spriteName;
		}
		//  MasterArenaEventから、アトラスと画像を取得
	}

	public override string GetTitleName ()
	{
		return Localization.Get ("ArenaTop_ArenaHeader_Title");
	}
	public override int GetFooterType ()
	{
		return 6;
	}

	private string ArenaBattleCountText()
	{
		// Shows how many battles are still needed this term. For example, 10 required with 3
		// fought gives 7; 10 or more fought gives an empty string, which hides the counter.
		int count = UserModel.myUser.UserArenaStatus.battleCount;
		// 1ターンの必要戦闘回数を減らす
		count = MasterDefineModel.GetArenaRequiredTermBattleCount() - count;

		// マイナスにはならない
		if (count > 0)
		{
			return CustomString.Formats(Localization.Get("ArenaTop_Off_Text_Reward"), count);
		}
		else
		{
			return string.Empty;
		}
	}

	/// <summary>
	/// 初期化：個人イベント閲覧時
	/// </summary>
	private void InitEvent()
	{
		// Shows the individual event panel, which UpdateUI hides when no event is running.
		if (view2.parent != null) 
		{
			view2.parent.SetActive (true);;
		}

		//ランキングボタン
		if (view2.rankingBtn != null)
		{
			// Sets the shared ranking settings before loading page 1. isOld is IsEvent, which is
			// true here, so the load is told false.
			GameView.UpdateButtonAction (view2.rankingBtn.gameObject,() => 
			{
				UIArenaRankingAction.GetRankingConfigData.ShowRankingNumList = nowEvent.showRankingList;
				UIArenaRankingAction.GetRankingConfigData.RankingGetCount = MasterDefineModel.GetArenaRankingGetCount();
				bool isOld = nowEvent.IsEvent;
				GameCore.instance.StartCoroutine(GameCore.instance.LoadC<ArenaController>().LoadAndRanking(1, !isOld));
			});
		}

        //Rewardが13は個人エリア限定
        List<MasterArenaRewardModel> arenaRewardList = MasterArenaRewardModels.Instance.FindRewardList(MasterArenaRewardModel.RewardType.INDIVIDUAL_EVENT, nowEvent.id);

        //rewardのValue低い順にソート
        arenaRewardList.Sort ((MasterArenaRewardModel x, MasterArenaRewardModel y) =>
        {
            // Orders the individual event rewards by ascending point threshold, so Find below
            // returns the nearest one not yet reached.
            return x.value - y.value;
        });

        // The next goal is the first threshold strictly above the player's points. For example,
        // with thresholds 100, 300 and 500 and 300 points, the goal is 500 and "next" shows 200.
        // Above 500 points the result is null, the icon hides and "next" shows "0".
        MasterArenaRewardModel masterArenaReward = arenaRewardList.Find(x => x.value > nowEventPoint);
			
        if (view2.itemIcon != null) 
		{
            if (masterArenaReward == null || !masterArenaReward.IsReward) 
			{
				view2.itemIcon.gameObject.SetActive (false);
            }
			else 
			{
				// Only the first item of the reward is shown, with its quantity.
				view2.itemIcon.UpdateUI (masterArenaReward.rewardList [0]);
                view2.itemIcon.SetCount(masterArenaReward.rewardList[0].value);
			}
		}

		//自分のランキングデータ
		UserRankingModel myEventRanking = MyUserRankingModels.Instance.GetNowRankingData;
   
		//現在のランキング順位
		if (view2.rankingNum != null) 
		{
			// An inactive ranking entry shows the "not ranked" text instead of a number.
			if (!myEventRanking.isActive) 
			{
				view2.rankingNum.text = Localization.Get ("NOT_RANKING");
			} 
			else 
			{
				view2.rankingNum.text = CustomString.Formats (Localization.Get ("ArenaRankingDetail_Rank01_Text"), myEventRanking.rank);
			}
		}

		//現在のイベントポイント
		if (view2.totalPoint != null) 
		{
			view2.totalPoint.text = nowEventPoint.ToString();
		}

		//次の報酬まであと
		if (view2.nextPoint != null) 
		{
			if (masterArenaReward != null) 
			{
				view2.nextPoint.text = (masterArenaReward.value - nowEventPoint).ToString ();
			} 
			else 
			{
				view2.nextPoint.text = "0";
			}
		}
		//画面表示上の計算(rewardのvalue - nowEventPoint)
        
    }

	/// <summary>
	/// 初期化：グループイベント開催時
	/// </summary>
	private void InitGuildEvent()
	{
		//ランキングボタン
		if (view4.rankingBtn != null)
		{
			// Same flow as the individual ranking button, but with the group ranking list and
			// group fetch count.
			GameView.UpdateButtonAction (view4.rankingBtn.gameObject,() => 
			{
				UIArenaRankingAction.GetRankingConfigData.ShowRankingNumList = nowEvent.showGuildRankingList;
				UIArenaRankingAction.GetRankingConfigData.RankingGetCount = MasterDefineModel.GetArenaGuildRankingGetCount();
				bool isOld = nowEvent.IsEvent;
				GameCore.instance.StartCoroutine(GameCore.instance.LoadC<ArenaController>().LoadAndGuildRanking(1, !isOld));
			});
		}

		//グループ参加時と未参加時
		if (view4.noGuildJoin != null) 
		{
			view4.noGuildJoin.SetActive (!UserModel.myUser.UserArenaStatus.IsJoinGuild);
		}

        //Rewardが3はグループ限定
        List<MasterArenaRewardModel> arenaRewardList = MasterArenaRewardModels.Instance.FindRewardList(MasterArenaRewardModel.RewardType.GUILD_EVENT, nowEvent.id);

        //rewardのValue低い順にソート
        arenaRewardList.Sort ((MasterArenaRewardModel x, MasterArenaRewardModel y) =>
        {
            return x.value - y.value;
        });

        // Same next-threshold rule as InitEvent, applied to the group event points.
        MasterArenaRewardModel masterArenaReward = arenaRewardList.Find(x => x.value > nowGuildEventPoint);

		if (view4.itemIcon != null) 
		{
            if (masterArenaReward == null || !masterArenaReward.IsReward) 
			{
				view4.itemIcon.gameObject.SetActive (false);
            }
			else 
			{
				view4.itemIcon.UpdateUI (masterArenaReward.rewardList [0]);
                view4.itemIcon.SetCount(masterArenaReward.rewardList[0].value);
			}
		}

		//自分のグループランキングデータ
		GuildRankingModel myGuildRanking = MyGuildRankingModels.Instance.GetNowRankingData;

		//現在のランキング順位
		if (view4.rankingNum != null) 
		{
			if (!myGuildRanking.isActive) 
			{
				view4.rankingNum.text = Localization.Get ("NOT_RANKING");
			} 
			else 
			{
				view4.rankingNum.text = CustomString.Formats (Localization.Get ("ArenaRankingDetail_Rank01_Text"), myGuildRanking.rank);
			}
		}

		//現在のイベントポイント
		if (view4.totalPoint != null) 
		{
			// A player outside any group is shown 0 points.
			if (UserModel.myUser.UserArenaStatus.IsJoinGuild) 
			{
				view4.totalPoint.text = nowGuildEventPoint.ToString ();
			}
			else 
			{
				view4.totalPoint.text = "0";
			}
		}

		//次の報酬まであと
		if (view4.nextPoint != null) 
		{
			if (masterArenaReward != null) 
			{
				view4.nextPoint.text = (masterArenaReward.value - nowGuildEventPoint).ToString ();
			} 
			else 
			{
				view4.nextPoint.text = "0";
			}
		}
		//画面表示上の計算(rewardのvalue - nowGuildEventPoint)

	}

	/// <summary>
	/// 初期化：イベント閲覧外時
	/// </summary>
	private void InitGuildNonEvent()
	{
		// Fills the summary of the previous season: rank and points for both the individual and
		// the group ranking.
		if (view5.parent != null) 
		{
			view5.parent.SetActive (true);
		}

		//個人エリア
		UserRankingModel prevModel = MyUserRankingModels.Instance.GetPrevRankingData;

		//個人エリア前回ランキング順位
		if (view5.rankingNum != null) 
		{
			if (!prevModel.isActive) 
			{
				view5.rankingNum.text = Localization.Get ("NOT_RANKING");
			} 
			else 
			{
				view5.rankingNum.text = CustomString.Formats (Localization.Get ("ArenaRankingDetail_Rank01_Text"), prevModel.rank);
			}
		}

		//個人エリアイベントポイント
		if (view5.eventPoint != null) 
		{
			view5.eventPoint.text = prevModel.value.ToString ();
		}

		//グループエリア
		GuildRankingModel prevModel2 = MyGuildRankingModels.Instance.GetPrevRankingData;

		//グループエリア前回ランキング順位
		if (view5.guildRankingNum != null) 
		{
			if (!prevModel2.isActive) 
			{
				view5.guildRankingNum.text = Localization.Get ("NOT_RANKING");
			} 
			else 
			{
				view5.guildRankingNum.text = CustomString.Formats (Localization.Get ("ArenaRankingDetail_Rank01_Text"), prevModel2.rank);
			}
		}

		//グループエリアイベントポイント
		if (view5.guildEventPoint != null) 
		{
			view5.guildEventPoint.text = prevModel2.value.ToString ();
		}

		//前回のイベントシーズン
		if (view5.prevSeason != null)
		{
			MasterArenaEventModel masterEvent = MasterArenaEventModels.Instance.FindPrevEvent ();
			// Shows an empty text when there is no previous event.
			string treasureSeasonText = masterEvent != null ? masterEvent.SeasonDateText : string.Empty;
		    view5.prevSeason.text = treasureSeasonText;
		}

		//ランキングボタン
		if (view5.rankingBtn != null)
		{
			GameView.UpdateButtonAction (view5.rankingBtn.gameObject,() => 
			{
				// IsEvent is false whenever this panel is built, so both ranking loads here are
				// told true.
				UIArenaRankingAction.GetRankingConfigData.ShowRankingNumList = nowEvent.showRankingList;
				UIArenaRankingAction.GetRankingConfigData.RankingGetCount = MasterDefineModel.GetArenaRankingGetCount();
				bool isOld = nowEvent.IsEvent;
				GameCore.instance.StartCoroutine(GameCore.instance.LoadC<ArenaController>().LoadAndRanking(1, !isOld));
			});
		}

		//グループランキングボタン
		if (view5.guildRankingBtn != null) 
		{
			GameView.UpdateButtonAction (view5.guildRankingBtn.gameObject, () => 
			{
				UIArenaRankingAction.GetRankingConfigData.ShowRankingNumList = nowEvent.showGuildRankingList;
				UIArenaRankingAction.GetRankingConfigData.RankingGetCount = MasterDefineModel.GetArenaGuildRankingGetCount();
				bool isOld = nowEvent.IsEvent;
				GameCore.instance.StartCoroutine(GameCore.instance.LoadC<ArenaController>().LoadAndGuildRanking(1, !isOld));
			});
		}
	}

}
