/*
 * Window for sending help requests for a coop room to guild members, friends or everyone, and for
 * copying the room key. coopHelpMode is a bit set matching the type passed to SendHelp: 1 friend,
 * 2 guild, 4 all. Init subscribes to CoopController.OnSendHelp, so each event sets its type's bit
 * and redraws. A set bit disables that channel's button and shows the detail text.
 */
using System;
using UniRx;
using UnityEngine;

public class CoopHelpWindowAction : CommonWindowAction
	{
		[Serializable]
		public class CoopHelpWindowView
		{
			public UILabel roomKeyLabel;

			public UILabel btnAllDetailLabel;

			public UILabel btnGuildDetailLabel;

			public UILabel btnFriendDetailLabel;

			public UIButton btnAll;

			public UIButton btnGuild;

			public UIButton btnFriend;

			public UIButton btnIdCopy;
		}

		private int coopRoomId;

		[SerializeField]
		private CoopHelpWindowAction.CoopHelpWindowView view = new CoopHelpWindowAction.CoopHelpWindowView();

		/// <summary>
		/// Create overwrites this with the caller's helpMode before the window plays.
		/// </summary>
		private int coopHelpMode = -1;

		private string coopRoomKey = string.Empty;

		protected override string ButtonTextNG
		{
			get
			{
				return string.Empty;
			}
		}

		public static GameObject Create(GameObject parent, int depth, int helpMode, string roomKey, int roomId)
		{
			GameObject gameObject = GameView.CreateObject("UI/Coop/CoopHelpWindow", parent, depth);
			CoopHelpWindowAction coopHelpWindowAction = CustomGameObject.AddComponentSafe<CoopHelpWindowAction>(gameObject);
			coopHelpWindowAction.MainPanel.GetComponent<UIPanel>().depth = depth + 1;
			coopHelpWindowAction.coopHelpMode = helpMode;
			coopHelpWindowAction.coopRoomKey = roomKey;
			coopHelpWindowAction.coopRoomId = roomId;
			coopHelpWindowAction.OnStartAct.AddListener(delegate
			{
				coopHelpWindowAction.Init();
				coopHelpWindowAction.UpdateUI();
			});
			coopHelpWindowAction.PlayWindow();
			return gameObject;
		}

		public override void Init()
		{
			base.Init();
			// AddTo ties the subscription to this window's GameObject, so it ends when the window
			// is destroyed.
			GameCore.instance.LoadC<CoopController>().OnSendHelp.AsObservable<int>().Subscribe(delegate(int type)
			{
				// For example, with mode 2 (guild sent), a friend event of type 1 makes the mode
				// 3, and both buttons end up disabled.
				this.coopHelpMode = CustomInt.OnBit(this.coopHelpMode, type);
				this.UpdateUI();
			}).AddTo(base.gameObject);
		}

		public void UpdateUI()
		{
			string text = CustomString.Formats(Localization.Get("CoopHelpWindow_Window_Detail2", true), new object[]
			{
				this.coopRoomKey
			});
			this.view.roomKeyLabel.text = text;
			if (this.view.btnAll != null)
			{
				// The all button is shown only when the master data enables it.
				this.view.btnAll.gameObject.SetActive(MasterDefineModel.IsActiveCoopHelpAll());
			}
			// Each channel follows the same rule: a set bit disables the button and shows the
			// detail text, otherwise the text is cleared. Nothing here re-enables a button, so
			// once its bit is set it stays off for this window.
			if (CustomInt.IsOnBit(this.coopHelpMode, 2))
			{
				this.view.btnGuildDetailLabel.text = Localization.Get("CoopHelpWindow_Button1_Detail", true);
				this.view.btnGuild.isEnabled = false;
			}
			else
			{
				this.view.btnGuildDetailLabel.text = string.Empty;
			}
			if (CustomInt.IsOnBit(this.coopHelpMode, 1))
			{
				this.view.btnFriendDetailLabel.text = Localization.Get("CoopHelpWindow_Button1_Detail", true);
				this.view.btnFriend.isEnabled = false;
			}
			else
			{
				this.view.btnFriendDetailLabel.text = string.Empty;
			}
			if (CustomInt.IsOnBit(this.coopHelpMode, 4))
			{
				this.view.btnAllDetailLabel.text = Localization.Get("CoopHelpWindow_Button1_Detail", true);
				this.view.btnAll.isEnabled = false;
			}
			else
			{
				this.view.btnAllDetailLabel.text = string.Empty;
			}
			// A tap only starts the request; the button state changes later, when OnSendHelp
			// reaches the subscription in Init.
			GameView.UpdateButtonAction(this.view.btnGuild.gameObject, delegate
			{
				GameCore.instance.StartCoroutine(GameCore.instance.LoadC<CoopController>().SendHelp(2, this.coopRoomId));
			}, 1);
			GameView.UpdateButtonAction(this.view.btnFriend.gameObject, delegate
			{
				GameCore.instance.StartCoroutine(GameCore.instance.LoadC<CoopController>().SendHelp(1, this.coopRoomId));
			}, 1);
			// btnAll may be missing from the prefab, as checked above.
			if (this.view.btnAll != null)
			{
				GameView.UpdateButtonAction(this.view.btnAll.gameObject, delegate
				{
					GameCore.instance.StartCoroutine(GameCore.instance.LoadC<CoopController>().SendHelp(4, this.coopRoomId));
				}, 1);
			}
			// The copy button is optional and copies the raw room key, not the formatted label
			// text.
			if (this.view.btnIdCopy != null)
			{
				GameView.UpdateButtonAction(this.view.btnIdCopy.gameObject, delegate
				{
					UniClipboard.SetText(this.coopRoomKey);
					WarningAction.CreateSingle(Localization.Get("CONFIRMATION", true), Localization.Get("Warning_CopyDetail_End", true), Localization.Get("CLOSE", true), 2000);
				}, 1);
			}
		}

		/// <summary>
		/// Closing only destroys the window; it sends no request.
		/// </summary>
		public override void ActionNG()
		{
			UnityEngine.Object.Destroy(base.gameObject);
		}
	}
