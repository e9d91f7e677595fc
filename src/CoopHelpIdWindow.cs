/*
 * Shows the room key inside a localized message and lets the player copy it to the clipboard.
 * Create stores the key before the window plays. Init and UpdateUI run only once OnStartAct fires,
 * so coopRoomKey is already set when the label is filled.
 */
using UnityEngine;

public class CoopHelpIdWindow : CommonWindowAction
	{
		[SerializeField]
		private UILabel detailLabel;

		[SerializeField]
		private UIButton copyBtn;

		private string coopRoomKey = string.Empty;

		protected override string ButtonTextNG
		{
			get
			{
				return string.Empty;
			}
		}

		public static GameObject Create(GameObject parent, int depth, string roomKey)
		{
			GameObject gameObject = GameView.CreateObject("UI/Coop/CoopHelpWindowIDOnly", parent, depth);
			CoopHelpIdWindow coopHelpIdWindow = CustomGameObject.AddComponentSafe<CoopHelpIdWindow>(gameObject);
			coopHelpIdWindow.MainPanel.GetComponent<UIPanel>().depth = depth + 1;
			coopHelpIdWindow.coopRoomKey = roomKey;
			coopHelpIdWindow.OnStartAct.AddListener(delegate
			{
				coopHelpIdWindow.Init();
				coopHelpIdWindow.UpdateUI();
			});
			coopHelpIdWindow.PlayWindow();
			return gameObject;
		}

		public void UpdateUI()
		{
			string text = CustomString.Formats(Localization.Get("CoopHelpWindowIDOnly_Window_Detail2", true), new object[]
			{
				this.coopRoomKey
			});
			this.detailLabel.text = text;
			// The copy button is optional in the prefab; without it, only the text is shown.
			if (this.copyBtn != null)
			{
				GameView.UpdateButtonAction(this.copyBtn.gameObject, delegate
				{
					// Copies the raw key, not the formatted message, then opens a single notice at
					// depth 2000.
					UniClipboard.SetText(this.coopRoomKey);
					WarningAction.CreateSingle(Localization.Get("CONFIRMATION", true), Localization.Get("Warning_CopyDetail_End", true), Localization.Get("CLOSE", true), 2000);
				}, 1);
			}
		}
	}
