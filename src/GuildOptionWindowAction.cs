/*
 * Drives the guild option window used for searching, creating and editing a guild. Four groups of
 * toggle buttons each write one integer into optionData, and every click repaints the buttons so
 * only the chosen one in each group shows the on sprite. Create defers setup to OnStartAct, while
 * CreateSearch sets up at once, and both raise the inner panel one depth above the window. The
 * SUBMIT button then acts on GuildOptionModel.Mode: it either starts a guild search or hands
 * optionData to the create or setting screen and closes.
 */
using UnityEngine;

public class GuildOptionWindowAction : CommonWindowAction
{
	protected override string ButtonTextNG { get { return string.Empty; } }
	protected override string ButtonTextOK { get { return string.Empty; } }

	/// <summary>
	/// The NOT_SELECTED button in each group is optional and null-checked wherever it is used; the
	/// other buttons are used without a check and must be assigned in the prefab.
	/// </summary>
	[SerializeField]
	private GameObject JOIN_NOT_SELECTED;
	[SerializeField]
	private GameObject JOIN_FREE;
	[SerializeField]
	private GameObject JOIN_APPLY;
	[SerializeField]
	private GameObject JOIN_INVITE_ONLY;

	[SerializeField]
	private GameObject ACTIVE_TYPE_NOT_SELECTED;
	[SerializeField]
	private GameObject ACTIVE_TYPE_FREE;
	[SerializeField]
	private GameObject ACTIVE_TYPE_CHILLIN;
	[SerializeField]
	private GameObject ACTIVE_TYPE_ACTIVE;

	[SerializeField]
	private GameObject MOOD_TYPE_NOT_SELECTED;
	[SerializeField]
	private GameObject MOOD_TYPE_FREE;
	[SerializeField]
	private GameObject MOOD_TYPE_ACTIVE;
	[SerializeField]
	private GameObject MOOD_TYPE_PEACEFUL;
	[SerializeField]
	private GameObject MOOD_TYPE_SILENT;

	[SerializeField]
	private GameObject CORE_TIME_TYPE_NOT_SELECTED;
	[SerializeField]
	private GameObject CORE_TIME_TYPE_FREE;
	[SerializeField]
	private GameObject CORE_TIME_TYPE_MORNING;
	[SerializeField]
	private GameObject CORE_TIME_TYPE_AFTERNOON;
	[SerializeField]
	private GameObject CORE_TIME_TYPE_EVENING;
	[SerializeField]
	private GameObject CORE_TIME_TYPE_NIGHT;

	[SerializeField]
	private GameObject SUBMIT;

	[SerializeField]
	private GameObject GuildNameSubmit;
	[SerializeField]
	private UIInput GuildNameInput;

	/// <summary>
	/// Holds the current selection: each field is -1 for not selected or the index of the chosen
	/// button in its group, so activeType 1 means ACTIVE_TYPE_CHILLIN. Create and CreateSearch
	/// replace it with the caller's data.
	/// </summary>
	GuildOptionModel.ModeTypeData optionData = new GuildOptionModel.ModeTypeData();

	public static GameObject Create(GameObject parent, int depth, GuildOptionModel.ModeTypeData data)
	{
		var obj = GameView.CreateObject("UI/Guild/GuildOptionWindow", parent, depth);
		var act = obj.AddComponentSafe<GuildOptionWindowAction>();
			// The main panel goes one above the window depth, so depth 10 puts MainPanel at 11 and
			// its contents draw over the window.
			act.MainPanel.GetComponent<UIPanel>().depth = depth + 1;
		act.optionData = data;
		// Setup is deferred to the OnStartAct event rather than run here; CreateSearch instead
		// runs Init and UpdateUI directly before PlayWindow.
		act.OnStartAct.AddListener(() => {
			act.Init();
			act.UpdateUI();
		});
		act.PlayWindow();
		return obj;	
	}

	public static GameObject CreateSearch(GameObject parent, int depth, GuildOptionModel.ModeTypeData data)
	{
		// Runs the same steps as Create on the search prefab, but calls Init and UpdateUI
		// synchronously, so the buttons are wired before PlayWindow is called.
		var obj = GameView.CreateObject("UI/Guild/SearchGuildWindow", parent, depth);
		var act = obj.AddComponentSafe<GuildOptionWindowAction>();

		act.MainPanel.GetComponent<UIPanel>().depth = depth + 1;
		act.optionData = data;

		act.Init();
		act.UpdateUI();
		act.PlayWindow();
		return obj;
	}

	/// <summary>
	/// Wires every button, hides the name search outside SEARCH mode and paints the current
	/// selection. Each option handler only writes a value and repaints, so nothing is sent until
	/// SUBMIT or the name search is pressed.
	/// </summary>
	public void UpdateUI()
	{
		// Without braces, the null check guards only this one registration; the same holds for the
		// other NOT_SELECTED buttons.
		if(JOIN_NOT_SELECTED != null)
		GameView.UpdateButtonAction(JOIN_NOT_SELECTED, () => {
			// -1 is the not-selected value in all four groups, and UpdateButton lights the
			// NOT_SELECTED button for it.
			optionData.isJosinFree = -1;
			UpdateButton();
		});
		GameView.UpdateButtonAction(JOIN_FREE, () => {
			optionData.isJosinFree = 0;
			UpdateButton();
		});
		GameView.UpdateButtonAction(JOIN_APPLY, () => {
			optionData.isJosinFree = 1;
			UpdateButton();
		});
		GameView.UpdateButtonAction(JOIN_INVITE_ONLY, () => {
			optionData.isJosinFree = 2;
			UpdateButton();
		});

		if (ACTIVE_TYPE_NOT_SELECTED != null)
			GameView.UpdateButtonAction(ACTIVE_TYPE_NOT_SELECTED, () => {
				optionData.activeType = -1;
				UpdateButton();
			});
		GameView.UpdateButtonAction(ACTIVE_TYPE_FREE, () => {
			optionData.activeType = 0;
			UpdateButton();
		});
		GameView.UpdateButtonAction(ACTIVE_TYPE_CHILLIN, () => {
			optionData.activeType = 1;
			UpdateButton();
		});
		GameView.UpdateButtonAction(ACTIVE_TYPE_ACTIVE, () => {
			optionData.activeType = 2;
			UpdateButton();
		});

		if (MOOD_TYPE_NOT_SELECTED != null)
			GameView.UpdateButtonAction(MOOD_TYPE_NOT_SELECTED, () => {
				optionData.moodType = -1;
				UpdateButton();
			});
		GameView.UpdateButtonAction(MOOD_TYPE_FREE, () => {
			optionData.moodType = 0;
			UpdateButton();
		});
		GameView.UpdateButtonAction(MOOD_TYPE_ACTIVE, () => {
			optionData.moodType = 1;
			UpdateButton();
		});
		GameView.UpdateButtonAction(MOOD_TYPE_PEACEFUL, () => {
			optionData.moodType = 2;
			UpdateButton();
		});
		GameView.UpdateButtonAction(MOOD_TYPE_SILENT, () => {
			optionData.moodType = 3;
			UpdateButton();
		});

		if (CORE_TIME_TYPE_NOT_SELECTED != null)
			GameView.UpdateButtonAction(CORE_TIME_TYPE_NOT_SELECTED, () => {
				optionData.coreTimeType = -1;
				UpdateButton();
			});
		GameView.UpdateButtonAction(CORE_TIME_TYPE_FREE, () => {
			optionData.coreTimeType = 0;
			UpdateButton();
		});
		GameView.UpdateButtonAction(CORE_TIME_TYPE_MORNING, () => {
			optionData.coreTimeType = 1;
			UpdateButton();
		});
		GameView.UpdateButtonAction(CORE_TIME_TYPE_AFTERNOON, () => {
			optionData.coreTimeType = 2;
			UpdateButton();
		});
		GameView.UpdateButtonAction(CORE_TIME_TYPE_EVENING, () => {
			optionData.coreTimeType = 3;
			UpdateButton();
		});
		GameView.UpdateButtonAction(CORE_TIME_TYPE_NIGHT, () => {
			optionData.coreTimeType = 4;
			UpdateButton();
		});

		// Mode is read at click time. SEARCH starts the search coroutine with the four values and
		// keeps the window open; CREATE and SETTING pass optionData to that screen's instance and
		// close; any other Mode does nothing.
		GameView.UpdateButtonAction(SUBMIT, () => {
			switch(GuildOptionModel.Mode)
			{
				case GuildOptionModel.MODE.SEARCH:
				GameCore.instance.StartCoroutine(GameCore.instance.LoadC<GuildController>().SearchGuild(optionData.isJosinFree, optionData.activeType, optionData.moodType, optionData.coreTimeType));
				break;
				case GuildOptionModel.MODE.CREATE:
				GuildCreateAction.getInstance().UpdateOption(optionData);
				Close();
				break;
				case GuildOptionModel.MODE.SETTING:
				GuildSettingAction.getInstance().UpdateOption(optionData);
				Close();
				break;
			}
		});

		// The name search sends only the raw input text and ignores the option buttons.
		if (GuildNameSubmit != null)
			GameView.UpdateButtonAction(GuildNameSubmit, () => 
			{
				GameCore.instance.StartCoroutine(GameCore.instance.LoadC<GuildController>().SearchGuildName(GuildNameInput.value));
			});

		// Outside SEARCH mode the name field and its button are hidden, although the button is
		// still wired above.
		if(GuildOptionModel.Mode != GuildOptionModel.MODE.SEARCH)
		{
			if (GuildNameSubmit != null)
				GuildNameSubmit.SetActive(false);
			if (GuildNameInput != null)
				GuildNameInput.gameObject.SetActive(false);
		}

		// Paints the selection from the data passed in, before any click.
		UpdateButton();
	}

	/// <summary>
	/// Works in two passes: every button is set to btn_01_off, then the one whose value matches
	/// optionData is set to btn_01_on. For example, moodType 2 leaves only MOOD_TYPE_PEACEFUL on,
	/// while a value with no matching button, such as -1 when MOOD_TYPE_NOT_SELECTED is unassigned,
	/// leaves the whole group off.
	/// </summary>
	public void UpdateButton()
	{
		GameView.UpdateAllSprite(JOIN_FREE, "btn_01_off");
		GameView.UpdateAllSprite(JOIN_APPLY, "btn_01_off");
		GameView.UpdateAllSprite(JOIN_INVITE_ONLY, "btn_01_off");

		GameView.UpdateAllSprite(ACTIVE_TYPE_FREE, "btn_01_off");
		GameView.UpdateAllSprite(ACTIVE_TYPE_CHILLIN, "btn_01_off");
		GameView.UpdateAllSprite(ACTIVE_TYPE_ACTIVE, "btn_01_off");

		GameView.UpdateAllSprite(MOOD_TYPE_FREE, "btn_01_off");
		GameView.UpdateAllSprite(MOOD_TYPE_ACTIVE, "btn_01_off");
		GameView.UpdateAllSprite(MOOD_TYPE_PEACEFUL, "btn_01_off");
		GameView.UpdateAllSprite(MOOD_TYPE_SILENT, "btn_01_off");

		GameView.UpdateAllSprite(CORE_TIME_TYPE_FREE, "btn_01_off");
		GameView.UpdateAllSprite(CORE_TIME_TYPE_MORNING, "btn_01_off");
		GameView.UpdateAllSprite(CORE_TIME_TYPE_AFTERNOON, "btn_01_off");
		GameView.UpdateAllSprite(CORE_TIME_TYPE_EVENING, "btn_01_off");
		GameView.UpdateAllSprite(CORE_TIME_TYPE_NIGHT, "btn_01_off");

		if (JOIN_NOT_SELECTED != null)
			GameView.UpdateAllSprite(JOIN_NOT_SELECTED, "btn_01_off");
		if (ACTIVE_TYPE_NOT_SELECTED != null)
			GameView.UpdateAllSprite(ACTIVE_TYPE_NOT_SELECTED, "btn_01_off");
		if (MOOD_TYPE_NOT_SELECTED != null)
			GameView.UpdateAllSprite(MOOD_TYPE_NOT_SELECTED, "btn_01_off");
		if (CORE_TIME_TYPE_NOT_SELECTED != null)
			GameView.UpdateAllSprite(CORE_TIME_TYPE_NOT_SELECTED, "btn_01_off");

		// The -1 case also checks that the button exists, because the NOT_SELECTED buttons may be
		// absent from the prefab.
		if (JOIN_NOT_SELECTED != null && optionData.isJosinFree == -1)
			GameView.UpdateAllSprite(JOIN_NOT_SELECTED, "btn_01_on");
		if (optionData.isJosinFree == 0)
			GameView.UpdateAllSprite(JOIN_FREE, "btn_01_on");
		if (optionData.isJosinFree == 1)
			GameView.UpdateAllSprite(JOIN_APPLY, "btn_01_on");
		if (optionData.isJosinFree == 2)
			GameView.UpdateAllSprite(JOIN_INVITE_ONLY, "btn_01_on");

		if (ACTIVE_TYPE_NOT_SELECTED != null && optionData.activeType == -1)
			GameView.UpdateAllSprite(ACTIVE_TYPE_NOT_SELECTED, "btn_01_on");
		if (optionData.activeType == 0)
			GameView.UpdateAllSprite(ACTIVE_TYPE_FREE, "btn_01_on");
		if (optionData.activeType == 1)
			GameView.UpdateAllSprite(ACTIVE_TYPE_CHILLIN, "btn_01_on");
		if (optionData.activeType == 2)
			GameView.UpdateAllSprite(ACTIVE_TYPE_ACTIVE, "btn_01_on");

		if (MOOD_TYPE_NOT_SELECTED != null && optionData.moodType == -1)
			GameView.UpdateAllSprite(MOOD_TYPE_NOT_SELECTED, "btn_01_on");
		if (optionData.moodType == 0)
			GameView.UpdateAllSprite(MOOD_TYPE_FREE, "btn_01_on");
		if (optionData.moodType == 1)
			GameView.UpdateAllSprite(MOOD_TYPE_ACTIVE, "btn_01_on");
		if (optionData.moodType == 2)
			GameView.UpdateAllSprite(MOOD_TYPE_PEACEFUL, "btn_01_on");
		if (optionData.moodType == 3)
			GameView.UpdateAllSprite(MOOD_TYPE_SILENT, "btn_01_on");

		if (CORE_TIME_TYPE_NOT_SELECTED != null && optionData.coreTimeType == -1)
			GameView.UpdateAllSprite(CORE_TIME_TYPE_NOT_SELECTED, "btn_01_on");
		if (optionData.coreTimeType == 0)
			GameView.UpdateAllSprite(CORE_TIME_TYPE_FREE, "btn_01_on");
		if (optionData.coreTimeType == 1)
			GameView.UpdateAllSprite(CORE_TIME_TYPE_MORNING, "btn_01_on");
		if (optionData.coreTimeType == 2)
			GameView.UpdateAllSprite(CORE_TIME_TYPE_AFTERNOON, "btn_01_on");
		if (optionData.coreTimeType == 3)
			GameView.UpdateAllSprite(CORE_TIME_TYPE_EVENING, "btn_01_on");
		if (optionData.coreTimeType == 4)
			GameView.UpdateAllSprite(CORE_TIME_TYPE_NIGHT, "btn_01_on");
	}

	/// <summary>
	/// Called by SUBMIT in CREATE and SETTING modes.
	/// </summary>
	public void Close()
	{
		ActionClose();
	}
}
