/*
 * Confirmation window shown before entering a dungeon. Create instantiates the prefab, stores the
 * dungeon id and optional unit, and defers Init and UpdateUI until the window's start event fires.
 * UpdateUI builds the party status panel and helper button and applies open campaign units for the
 * dungeon's world. It also sets a callback so the detail text and campaigns are rebuilt whenever
 * the party changes. ActionOK checks the selected party and dungeon again, then plays a voice and
 * starts the world controller before destroying the window.
 */
using UnityEngine;

public class DungeonConfirmAction : CommonWindowAction
{
	[SerializeField] protected DungeonConfirmView view;

	/// <summary>
	/// Falls back to the currently selected helper unit whenever Create was given no unit.
	/// </summary>
	private GameUnitModel gameUnit { get { return _gameUnit ?? HelperUnitModels.Instance.GetSelectHelperUnit ; } }
	private GameUnitModel _gameUnit;

	public class ConfirmType
	{
		public const int Normal = 0;
		public const int  RepeatDungeon = 1;
	}
	private int masterDungeonId;
	public static GameObject Create(GameObject parent, int depth, int masterDungeonId, GameUnitModel unit = null)
	{
		var obj = GameView.CreateObject("UI/Window/DungeonConfirm", parent, depth);
		var act = CustomGameObject.AddComponentSafe<DungeonConfirmAction>(obj);
		// The inner panel sits one depth above the window so it draws on top.
		act.MainPanel.GetComponent<UIPanel>().depth = depth+1;
		if(act.view == null)
		{
			act.view = obj.GetComponent<DungeonConfirmView>();
		}
		act.masterDungeonId = masterDungeonId;
		act._gameUnit = unit;
		act.OnStartAct.AddListener(delegate {
			act.Init();
			act.UpdateUI();
		});
		act.PlayWindow();

		return obj;
	}

	protected override string ButtonTextOK { get { return string.Empty;} }
	protected override string ButtonTextNG { get { return string.Empty;} }
	/// <summary>
	/// Looked up lazily and cached; a null result isn't cached, so the lookup repeats on the next
	/// access.
	/// </summary>
	protected MasterDungeonModel dungeon
	{
		get
		{
			if(_dungeon == null)
			{
				_dungeon = MasterDungeonModels.Instance.FindId(masterDungeonId);
			}
			return _dungeon;
		}
	}
	private MasterDungeonModel _dungeon;
	protected override string Detail 
	{ get{ 
			// A missing or invalid party gives the "none" text. Otherwise, a world with
			// conditionType 8 whose dungeon has an item shows the item text filled with the item
			// name.
			if(UserPartyModels.Instance.GetNowSelect() == null)
			{
				return Localization.Get("DungeonConfirm_Window_Detail_None", true);
			}
			if(!UserPartyModels.Instance.GetNowSelect().CheckParty())
			{
				return Localization.Get("DungeonConfirm_Window_Detail_None", true);
			}
			if(dungeon != null && dungeon.MasterWorld != null && dungeon.MasterWorld.conditionType == 8 && dungeon.MasterItem != null)
			{
				return CustomString.Formats(Localization.Get("DungeonConfirm_Window_Detail_Item", true),
					dungeon.MasterItem.name);
			}
			return Localization.Get("DungeonConfirm_Window_Detail", true);
	}}

	public virtual void UpdateUI()
	{
        var actUnitStatus = UnitPartyStatusAction.CreateDugeon(view.statusPosObj);
		SetDetailText();

		HelperButtonAction.CreateForConfirm(view.helprerPosObj, gameUnit);


        if (dungeon != null)
        {
            
            var mw = dungeon.MasterWorld;
            if (mw != null)
            {
                var campaigns = InfoCampaignUnitModels.Instance.GetFindOpenDungoen(mw);
                actUnitStatus.SetCampaignUnit(campaigns);
            }
		} 
		if(actUnitStatus != null)
		{
			// Re-runs the detail text and campaign lookup so both follow party changes made in the
			// status panel.
			actUnitStatus.callbackPartyChange = delegate {
				SetDetailText();

                if (dungeon != null)
                {
                    var tempMW = dungeon.MasterWorld;
                    if (tempMW != null)
                    {
                        var campaigns = InfoCampaignUnitModels.Instance.GetFindOpenDungoen(tempMW);
                        actUnitStatus.SetCampaignUnit(campaigns);
                    }
                }
			};
		}
	}

	public void SetDetailText()
	{
		view.windowLabel.text = this.Detail;
	}

	public override void ActionOK()
	{
		if(UserPartyModels.Instance.GetNowSelect() == null)
		{
			return;
		}
		if(!UserPartyModels.Instance.GetNowSelect().CheckParty())
		{
			return;
		}
		if(dungeon == null)
		{
			return;
		}
		MasterUnitVoiceModels.Instance.PlayVoice(UserPartyModels.Instance.GetNowSelect(), 5);
		// Starts the dungeon through the world controller with GameValue.selectParty and the
		// stored id; the window is destroyed right after the coroutine starts.
		GameCore.instance.StartCoroutine(GameCore.instance.LoadC<WorldController>().Execute(GameValue.selectParty, masterDungeonId));
		Destroy(gameObject);
	}

	public override void ActionNG()
	{
		base.ActionClose();
	}

	/// <summary>
	/// Shows or hides the helper info object, doing nothing if the view has none.
	/// </summary>
	public void UpdateHelperInfo(bool active)
	{
	
		var obj = view.helperInfo;
		if(obj == null)
		{
			return;
		}
		obj.SetActive(active);

	}
}
