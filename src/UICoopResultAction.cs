/*
 * Result screen for a finished coop battle. It reads the CoopResultModel and result type from
 * CoopResultSceneDataPack, then fills the win/lose header, the event name and player count, the
 * clear time, the host and MVP reward rows, and the local player's damage-rank reward row. The
 * SetView methods only decide whether each stamp should show; OnView2End and OnView3End reveal
 * them later. The next button starts CoopController.DataLoadAndTop.
 */
using System;
using Transition;
using UnityEngine;
using UnityEngine.SceneManagement;

public class UICoopResultAction : CommonUIAction
	{
		/// <summary>
		/// Data passed between scenes. The constructor records the active scene's name as the
		/// previous scene, so the pack must be built before the scene changes; no additive scenes
		/// are reported.
		/// </summary>
		public class CoopResultSceneDataPack : SceneDataPack
		{
			private readonly string _prevGameScenes;

			public CoopResultModel CoopResult
			{
				get;
				set;
			}

			public int ResultType
			{
				get;
				set;
			}

			public override string PreviousGameScene
			{
				get
				{
					return this._prevGameScenes;
				}
			}

			public override string[] PreviousAdditiveScene
			{
				get
				{
					return null;
				}
			}

			public CoopResultSceneDataPack(CoopResultModel coopResult, int resultType)
			{
				this._prevGameScenes = SceneManager.GetActiveScene().name;
				this.CoopResult = coopResult;
				this.ResultType = resultType;
			}
		}

		[Serializable]
		public class View
		{
			public GameObject winObj;

			public GameObject loseObj;

			public UIButton answerBtn;

			public UIButton nextBtn;

			public UILabel coopName;

			public UILabel playerNum;
		}

		[Serializable]
		public class View1
		{
			public UILabel time;
		}

		[Serializable]
		public class View2
		{
			public UILabel hostName;

			public ButtonDropAction hostReward;

			public UILabel hostRank;

			public GameObject hostStamp;

			public UILabel mvpName;

			public ButtonDropAction mvpReward;

			public UILabel mvpRank;

			public GameObject mvpStamp;
		}

		[Serializable]
		public class View3
		{
			public UILabel damageName;

			public ButtonDropAction damageReward;

			public UILabel damageRank;

			public GameObject damageStamp;
		}

		[SerializeField]
		private UICoopResultAction.View view;

		private CoopResultModel resultModel;

		private int resultType;

		[SerializeField]
		private UICoopResultAction.View1 view1;

		[SerializeField]
		private UICoopResultAction.View2 view2;

		private bool isGetHostReward;

		private bool isGetMvpReward;

		[SerializeField]
		private UICoopResultAction.View3 view3;

		private bool isGetDamageReward;

		protected override void Awake()
		{
			// Replaces the base Awake without calling it and turns GameManager's
			// isEnableMissionClear off.
			GameManager.Instance.isEnableMissionClear = false;
		}

		protected override void StartInit()
		{
			base.StartInit();
			// Data comes only from the previous scene's pack. If the pack is missing or of another
			// type, resultModel stays null and nothing below is filled.
			UICoopResultAction.CoopResultSceneDataPack coopResultSceneDataPack = SceneLoader.PreviousSceneData as UICoopResultAction.CoopResultSceneDataPack;
			if (coopResultSceneDataPack != null)
			{
				this.resultModel = coopResultSceneDataPack.CoopResult;
				this.resultType = coopResultSceneDataPack.ResultType;
			}
			if (this.resultModel == null)
			{
				return;
			}
			if (this.view.winObj != null)
			{
				// resultType 1 shows the win object; any other value shows the lose object.
				this.view.winObj.SetActive(this.resultType == 1);
			}
			if (this.view.loseObj != null)
			{
				this.view.loseObj.SetActive(this.resultType != 1);
			}
			if (this.resultModel.CoopMasterEvent != null)
			{
				if (this.view.coopName != null)
				{
					this.view.coopName.text = this.resultModel.CoopMasterEvent.title;
				}
				if (this.view.playerNum != null)
				{
					// Shows battle users over the event's maximum entries, for example "3/4".
					this.view.playerNum.text = CustomString.Formats("{0}/{1}", new object[]
					{
						this.resultModel.BattleUserNum,
						this.resultModel.CoopMasterEvent.maxEntries
					});
				}
			}
			// The three sections run in order after the header, and each reads resultModel
			// directly.
			this.SetView1();
			this.SetView2();
			this.SetView3();
			this.UpdateBg();
			GameCore.instance.LoadC<DungeonController>().SetAnswerList(this.view.answerBtn, true);
			if (this.view.nextBtn != null)
			{
				GameView.UpdateButtonAction(this.view.nextBtn.gameObject, delegate
				{
					GameCore.instance.StartCoroutine(GameCore.instance.LoadC<CoopController>().DataLoadAndTop(3));
				}, 1);
			}
		}

		private void UpdateBg()
		{
			if (this.BgSprite != null && this.resultModel.CoopMasterEvent != null)
			{
				this.BgSprite.atlas = this.resultModel.CoopMasterEvent.BgAtlas;
				this.BgSprite.spriteName = GameUIDefine.BgSpriteKey();
			}
		}

		private void SetView1()
		{
			if (this.view1.time != null)
			{
				this.view1.time.text = this.resultModel.TimeToString;
			}
		}

		private void SetView2()
		{
			// The user with userMode 1 fills the host row.
			CoopUserInfoModel coopUserInfoModel = this.resultModel.CoopUserInfoList.Find((CoopUserInfoModel x) => x.userMode == 1);
			// The row is filled only when a challenge reward exists, and only the first reward is
			// shown. The host stamp is earned when that user is the local player.
			if (!CustomList.IsEmpty<GameRewardModel>(this.resultModel.ChallengeRewardList))
			{
				GameRewardModel reward = this.resultModel.ChallengeRewardList[0];
				if (this.view2.hostName != null)
				{
					this.view2.hostName.text = coopUserInfoModel.userName;
				}
				if (this.view2.hostReward != null)
				{
					this.view2.hostReward.UpdateUI(reward);
				}
				if (coopUserInfoModel.userId == UserModel.myUser.userId)
				{
					this.isGetHostReward = true;
				}
			}
			// The MVP row works the same way, using the user whose damageRank is 1 and the first
			// MVP reward.
			CoopUserInfoModel coopUserInfoModel2 = this.resultModel.CoopUserInfoList.Find((CoopUserInfoModel x) => x.damageRank == 1);
			if (!CustomList.IsEmpty<GameRewardModel>(this.resultModel.MvpRewardList))
			{
				GameRewardModel reward2 = this.resultModel.MvpRewardList[0];
				if (this.view2.mvpName != null)
				{
					this.view2.mvpName.text = coopUserInfoModel2.userName;
				}
				if (this.view2.mvpReward != null)
				{
					this.view2.mvpReward.UpdateUI(reward2);
				}
				if (coopUserInfoModel2.userId == UserModel.myUser.userId)
				{
					this.isGetMvpReward = true;
				}
			}
			// Both stamps get the same sprite, but their visibility is left to OnView2End.
			this.view2.hostStamp.GetComponent<UISprite>().spriteName = "login_stamp2";
			this.view2.mvpStamp.GetComponent<UISprite>().spriteName = "login_stamp2";
		}

		/// <summary>
		/// Shows each stamp only if the local player won that reward in SetView2.
		/// </summary>
		public void OnView2End()
		{
			this.view2.hostStamp.SetActive(this.isGetHostReward);
			this.view2.mvpStamp.SetActive(this.isGetMvpReward);
		}

		private void SetView3()
		{
			// Finds the local player's own entry, then the damage reward whose rank equals that
			// player's damageRank. With damageRank 3, the rank-3 reward is shown.
			CoopUserInfoModel userInfo = this.resultModel.CoopUserInfoList.Find((CoopUserInfoModel x) => x.userId == UserModel.myUser.userId);
			GameDamageRewardModel damageRewardModel = this.resultModel.DamageRewardList.Find((GameDamageRewardModel x) => x.rank == userInfo.damageRank);
			if (damageRewardModel != null)
			{
				if (this.view3.damageName != null)
				{
					this.view3.damageName.text = userInfo.userName;
				}
				if (this.view3.damageReward != null)
				{
					// The damage reward is passed as a GameRewardModel to the shared drop button.
					this.view3.damageReward.UpdateUI((GameRewardModel)damageRewardModel);
				}
				if (this.view3.damageRank != null)
				{
					this.view3.damageRank.text = CustomString.Formats(Localization.Get("ArenaRankingDetail_Rank01_Text", true), new object[]
					{
						userInfo.damageRank
					});
				}
				// userInfo was found by the local user's id, so this holds whenever a reward was
				// found.
				if (userInfo.userId == UserModel.myUser.userId)
				{
					this.isGetDamageReward = true;
				}
			}
			this.view3.damageStamp.GetComponent<UISprite>().spriteName = "login_stamp2";
		}

		/// <summary>
		/// Reveals the damage stamp only if SetView3 found a reward for the local player.
		/// </summary>
		public void OnView3End()
		{
			this.view3.damageStamp.SetActive(this.isGetDamageReward);
		}
	}
