/*
 * Result screen built from the same CoopResultSceneDataPack. It shows the first enemy's portrait,
 * element and HP, a remaining-time countdown refreshed every second, and either end or failed
 * text. It also wires the answer-list, next and help buttons. The help button opens the send-help
 * window for a host, or the ID-only window for everyone else.
 */
using System;
using System.Collections.Generic;
using Transition;
using UniRx;
using UnityEngine;
using UnityEngine.SceneManagement;

public class UICoopResultFailedAction : CommonUIAction
	{
		[Serializable]
		public class View
		{
			public UILabel limitTime;

			public UISprite unitFull;

			public UISprite unitElement;

			public UISprite unitHpBar;

			public GameObject failedText;

			public GameObject endText;

			public UIButton nextBtn;

			public UIButton helpBtn;

			public UIButton answerListBtn;

			public UILabel coopName;

			public UILabel playerNum;
		}

		[SerializeField]
		private UICoopResultFailedAction.View view;

		private CoopResultModel resultModel;

		protected override void Awake()
		{
			GameManager.Instance.isEnableMissionClear = false;
		}

		/// <summary>
		/// With a coop history, its IsEnd or IsFailure flag decides. Without one, time is over when
		/// EndTime is zero or less, or when no seconds remain until it.
		/// </summary>
		private bool IsTimeEnd()
		{
			if (this.resultModel.CoopHistory != null)
			{
				return this.resultModel.CoopHistory.IsEnd || this.resultModel.CoopHistory.IsFailure;
			}
			return this.resultModel.EndTime <= 0 || XDate.GetRemainedTime(this.resultModel.EndTime) <= 0;
		}

		protected override void StartInit()
		{
			base.StartInit();
			UICoopResultAction.CoopResultSceneDataPack coopResultSceneDataPack = SceneLoader.PreviousSceneData as UICoopResultAction.CoopResultSceneDataPack;
			if (coopResultSceneDataPack != null)
			{
				this.resultModel = coopResultSceneDataPack.CoopResult;
			}
			if (this.resultModel == null)
			{
				return;
			}
			// These helpers read resultModel, so they run only after the null check above.
			this.SetUnit();
			this.SetTime();
			this.SetButton();
			this.UpdateBg();
			if (this.resultModel.CoopMasterEvent != null)
			{
				if (this.view.coopName != null)
				{
					this.view.coopName.text = this.resultModel.CoopMasterEvent.title;
				}
				if (this.view.playerNum != null)
				{
					this.view.playerNum.text = CustomString.Formats("{0}/{1}", new object[]
					{
						this.resultModel.BattleUserNum,
						this.resultModel.CoopMasterEvent.maxEntries
					});
				}
			}
			// The countdown refreshes every second until this GameObject is destroyed. The
			// end/failed text below is decided once and does not change when time runs out.
			Observable.Interval(TimeSpan.FromSeconds(1.0)).Subscribe(delegate
			{
				this.SetTime();
			}).AddTo(base.gameObject);
			bool active = this.IsTimeEnd();
			this.view.endText.SetActive(active);
			this.view.failedText.SetActive(!active);
		}

		private void UpdateBg()
		{
			if (this.BgSprite != null && this.resultModel.CoopMasterEvent != null)
			{
				this.BgSprite.atlas = this.resultModel.CoopMasterEvent.BgAtlas;
				this.BgSprite.spriteName = GameUIDefine.BgSpriteKey();
			}
		}

		private void SetUnit()
		{
			// Only the first enemy is shown. An empty list or a null first entry leaves the unit
			// widgets as they are in the prefab.
			List<GameBattleUnit> enemyList = this.resultModel.EnemyList;
			if (CustomList.IsEmpty<GameBattleUnit>(enemyList))
			{
				return;
			}
			GameBattleUnit gameBattleUnit = enemyList[0];
			if (gameBattleUnit == null)
			{
				return;
			}
			this.view.unitFull.atlas = gameBattleUnit.masterUnit.unitFullAtlas;
			this.view.unitFull.spriteName = gameBattleUnit.masterUnit.unitFullSpriteKey;
			this.view.unitElement.spriteName = gameBattleUnit.masterUnit.elementSpriteName();
			int hp = gameBattleUnit.hp;
			int nowHp = gameBattleUnit.nowHp;
			// The bar is given current HP against maximum HP.
			GameView.UpdateSpriteSlider(this.view.unitHpBar, nowHp, hp);
		}

		private void SetTime()
		{
			if (this.view.limitTime == null)
			{
				return;
			}
			// Remaining seconds until EndTime, formatted by XDate.
			int sec = XDate.GetRemainedTime(this.resultModel.EndTime);
			this.view.limitTime.text = XDate.ConvertTime2TimeText2(sec);
		}

		private void SetButton()
		{
			GameCore.instance.LoadC<DungeonController>().SetAnswerList(this.view.answerListBtn, true);
			if (this.view.nextBtn != null)
			{
				GameView.UpdateButtonAction(this.view.nextBtn.gameObject, delegate
				{
					GameCore.instance.StartCoroutine(GameCore.instance.LoadC<CoopController>().DataLoadAndTop(3));
				}, 1);
			}
			if (this.view.helpBtn != null)
			{
				// isHost is true whenever HelpMode is not -1.
				bool isHost = this.resultModel.HelpMode != -1;
				// flag starts true, and each check below can only turn it off: the room id must be
				// positive and time must not be over.
				bool flag = true;
				if (flag)
				{
					flag = (this.resultModel.RoomId > 0);
				}
				if (flag)
				{
					flag = !this.IsTimeEnd();
				}
				this.view.helpBtn.isEnabled = flag;
				string key = this.resultModel.RoomKey;
				// For non-host users this overrides the state above. The button depends only on
				// having a room key, taken from the history when one exists, so room id and time
				// are not checked.
				if (!isHost)
				{
					if (this.resultModel.CoopHistory != null)
					{
						key = this.resultModel.CoopHistory.roomKey;
					}
					this.view.helpBtn.isEnabled = !CustomString.IsNullOrEmpty(key);
				}
				GameView.UpdateButtonAction(this.view.helpBtn.gameObject, delegate
				{
					// The host reopens the send-help window, built from the history when one
					// exists and otherwise from the model's mode, key and id. Others get the
					// ID-only window with the key chosen above.
					if (isHost)
					{
						if (this.resultModel.CoopHistory != null)
						{
							GameCore.instance.StartCoroutine(GameCore.instance.LoadC<CoopController>().SendHelpWindow(this.resultModel.CoopHistory));
						}
						else
						{
							GameCore.instance.StartCoroutine(GameCore.instance.LoadC<CoopController>().SendHelpWindow(this.resultModel.HelpMode, this.resultModel.RoomKey, this.resultModel.RoomId));
						}
					}
					else
					{
						GameCore.instance.StartCoroutine(GameCore.instance.LoadC<CoopController>().HelpIDWindow(key));
					}
				}, 1);
			}
		}
	}
