/*
 * Builds the options overlay used both in and out of battle. Each static factory instantiates a
 * prefab under a parent and attaches this window. It stores the return callback and label text,
 * then hands filling the view to Init through an OnStartAct listener before PlayWindow starts the
 * window. The arena and coop factories then swap the default panel for their own, and the coop
 * panel updates its remaining-time label once a second for as long as the window object exists.
 * Create uses a separate prefab and hides the front return controls.
 */
using System;
using UnityEngine;

public class OptionSettingMenuWindow : CommonWindowAction
{
	[Serializable]
	public class View
	{
		public OptionSettingAction optionSetting;

		public UILabel frontLabel;

		public GameObject frontReturnButton;

		public UILabel frontReturnButtonLabel;

		public UILabel phaseLabel;

		public UILabel dungeonLabel;

		public UILabel questLabel;

		public GameObject baseObj;
	}

	[Serializable]
	public class ViewArena
	{
		public GameObject baseObj;

		public UILabel enemyName;

		public UILabel enemyTitleName;
	}

	[Serializable]
	public class ViewCoop
	{
		public GameObject baseObj;

		public UILabel name;

		public UILabel time;

		public UILabel allPlayer;

		public UIButton helpBtn;
	}

	[SerializeField]
	private View view;

	/// <summary>
	/// Invoked by the front return button and read when the button is pressed, so it may be null
	/// and the press then does nothing.
	/// </summary>
	private Action onReturn;

	/// <summary>
	/// Text for the return button label; an empty value leaves the prefab's own label text in
	/// place.
	/// </summary>
	private string returnLabelName = string.Empty;

	[SerializeField]
	private ViewArena viewArena;

	[SerializeField]
	private ViewCoop viewCoop;

	protected override string ButtonTextNG
	{
		get
		{
			return string.Empty;
		}
	}

	/// <summary>
	/// Battle variant: the text arguments are only captured here and reach the labels once
	/// OnStartAct fires and calls Init with isBattle true.
	/// </summary>
	public static GameObject CreateBattle(GameObject parent, Action onReturn = null, string returnName = "", string frontText = "", string questText = "", string dungeonText = "", string phaseText = "")
	{
		GameObject obj = GameView.CreateObject("UI/Menu/OptionSettingMenuBattle", parent);
		OptionSettingMenuWindow act = CustomGameObject.AddComponentSafe<OptionSettingMenuWindow>(obj);
		GameView.SetUIPanelDepthAll(obj, 900);
		act.onReturn = onReturn;
		act.returnLabelName = returnName;
		act.OnStartAct.AddListener(delegate
		{
			act.Init(true, frontText, dungeonText, questText, phaseText);
		});
		act.PlayWindow();
		return obj;
	}

	/// <summary>
	/// Same setup as CreateBattle, then SetUIArena swaps the default panel for the arena panel
	/// after Init has filled the shared labels.
	/// </summary>
	public static GameObject CreateBattleArena(GameObject parent, Action onReturn = null, string returnName = "", string frontText = "", string questText = "", string dungeonText = "", string phaseText = "")
	{
		GameObject gameObject = GameView.CreateObject("UI/Menu/OptionSettingMenuBattle", parent);
		OptionSettingMenuWindow act = CustomGameObject.AddComponentSafe<OptionSettingMenuWindow>(gameObject);
		GameView.SetUIPanelDepthAll(gameObject, 900);
		act.onReturn = onReturn;
		act.returnLabelName = returnName;
		act.OnStartAct.AddListener(delegate
		{
			act.Init(true, frontText, dungeonText, questText, phaseText);
			act.SetUIArena();
		});
		act.PlayWindow();
		return gameObject;
	}

	/// <summary>
	/// Same setup as CreateBattle, then SetUICoop swaps in the coop panel and starts its per-second
	/// countdown refresh.
	/// </summary>
	public static GameObject CreateBattleCoop(GameObject parent, Action onReturn = null, string returnName = "", string frontText = "", string questText = "", string dungeonText = "", string phaseText = "")
	{
		GameObject gameObject = GameView.CreateObject("UI/Menu/OptionSettingMenuBattle", parent);
		OptionSettingMenuWindow act = CustomGameObject.AddComponentSafe<OptionSettingMenuWindow>(gameObject);
		GameView.SetUIPanelDepthAll(gameObject, 900);
		act.onReturn = onReturn;
		act.returnLabelName = returnName;
		act.OnStartAct.AddListener(delegate
		{
			act.Init(true, frontText, dungeonText, questText, phaseText);
			act.SetUICoop();
		});
		act.PlayWindow();
		return gameObject;
	}

	/// <summary>
	/// Non-battle variant on its own prefab; it never sets onReturn or returnLabelName, so both
	/// keep their defaults.
	/// </summary>
	public static GameObject Create(GameObject parent)
	{
		GameObject obj = GameView.CreateObject("UI/Menu/OptionSettingMenu", parent);
		OptionSettingMenuWindow act = CustomGameObject.AddComponentSafe<OptionSettingMenuWindow>(obj);
		GameView.SetUIPanelDepthAll(obj, 900);
		act.OnStartAct.AddListener(delegate
		{
			act.Init(false, string.Empty, string.Empty, string.Empty, string.Empty);
		});
		act.PlayWindow();
		return obj;
	}

	/// <summary>
	/// The three info labels are written unconditionally, empty strings included. frontLabel is
	/// overwritten only for a non-empty frontText, so otherwise the prefab's text stays.
	/// </summary>
	private void Init(bool isBattle, string frontText = "", string dungeonText = "", string questText = "", string phaseText = "")
	{
		base.Init();
		view.optionSetting.UpdateUI();
		if (view.dungeonLabel != null)
		{
			view.dungeonLabel.text = dungeonText;
		}
		if (view.phaseLabel != null)
		{
			view.phaseLabel.text = phaseText;
		}
		if (view.questLabel != null)
		{
			view.questLabel.text = questText;
		}
		if (isBattle)
		{
			if (view.frontLabel != null && !CustomString.IsNullOrEmpty(frontText))
			{
				view.frontLabel.text = frontText;
			}
		}
		else
		{
			// Outside battle the return button and front label are hidden, although the button is
			// still wired further down.
			if (view.frontReturnButton != null)
			{
				view.frontReturnButton.SetActive(false);
			}
			if (view.frontLabel != null)
			{
				view.frontLabel.gameObject.SetActive(false);
			}
		}
		// The callback checks onReturn when pressed rather than when wired, so a window made by
		// Create gets a button that does nothing.
		GameView.UpdateButtonAction(callback: new GameCore.Callback(delegate
		{
			if (onReturn != null)
			{
				onReturn();
			}
		}), gameObject: view.frontReturnButton);
		UILabel frontReturnButtonLabel = view.frontReturnButtonLabel;
		if (frontReturnButtonLabel != null && !CustomString.IsNullOrEmpty(returnLabelName))
		{
			frontReturnButtonLabel.text = returnLabelName;
		}
	}

	public void SetUIArena()
	{
		// Without an arena panel in the prefab nothing changes and the default panel stays
		// visible.
		if (!(viewArena.baseObj == null))
		{
			viewArena.baseObj.SetActive(true);
			view.baseObj.SetActive(false);
			if (viewArena.enemyName != null)
			{
				// Names come from static BaseGameBattle values, read once here and not refreshed
				// afterwards.
				viewArena.enemyName.text = BaseGameBattle.enemyDisplayName;
			}
			if (viewArena.enemyTitleName != null)
			{
				viewArena.enemyTitleName.text = BaseGameBattle.enemyTitleName;
			}
		}
	}

	public void SetUICoop()
	{
		if (!(viewCoop.baseObj == null))
		{
			viewCoop.baseObj.SetActive(true);
			view.baseObj.SetActive(false);
			CoopMasterEventModel masterEvent = GameBattle.CoopManager.MasterEvent;
			CoopGameBattleModels coopGameBattle = GameBattle.CoopManager.CoopGameBattle;
			if (viewCoop.allPlayer != null)
			{
				// Shows current battle users over the event's entry limit; for example, 3 users
				// with maxEntries 4 gives "3/4".
				viewCoop.allPlayer.text = CustomString.Formats("{0}/{1}", coopGameBattle.GetBattleUserCount, masterEvent.maxEntries);
			}
			if (viewCoop.name != null)
			{
				viewCoop.name.text = masterEvent.title;
			}
			SetCoopTime();
			if (viewCoop.helpBtn != null)
			{
				// With help open, the button resends the help window using helpMode, roomKey and
				// roomId. Otherwise it is enabled only when a roomKey exists and opens the help ID
				// window for that key. Both callbacks read CoopUserAction when pressed, not when
				// wired.
				bool isOpenHelp = UserModel.myUser.CoopUserAction.IsOpenHelp;
				if (isOpenHelp)
				{
					GameView.UpdateButtonAction(viewCoop.helpBtn.gameObject, delegate
					{
						GameCore.instance.StartCoroutine(GameCore.instance.LoadC<CoopController>().SendHelpWindow(UserModel.myUser.CoopUserAction.helpMode, UserModel.myUser.CoopUserAction.roomKey, UserModel.myUser.CoopUserAction.roomId));
					});
				}
				else
				{
					viewCoop.helpBtn.isEnabled = !CustomString.IsNullOrEmpty(UserModel.myUser.CoopUserAction.roomKey);
					GameView.UpdateButtonAction(viewCoop.helpBtn.gameObject, delegate
					{
						GameCore.instance.StartCoroutine(GameCore.instance.LoadC<CoopController>().HelpIDWindow(UserModel.myUser.CoopUserAction.roomKey));
					});
				}
			}
			// Refreshes the countdown every second; AddTo ties the subscription to this GameObject
			// so it is disposed when the window is destroyed.
			UniRx.DisposableExtensions.AddTo(UniRx.ObservableExtensions.Subscribe(UniRx.Observable.Interval(TimeSpan.FromSeconds(1.0)), delegate
			{
				SetCoopTime();
			}), base.gameObject);
		}
	}

	/// <summary>
	/// Turns the time left until the coop end time into display text; skipped when the prefab has
	/// no time label.
	/// </summary>
	private void SetCoopTime()
	{
		if (viewCoop.time != null)
		{
			int remainedTime = XDate.GetRemainedTime(UserModel.myUser.CoopUserAction.endDateTime);
			viewCoop.time.text = XDate.ConvertTime2TimeText2(remainedTime);
		}
	}
}
