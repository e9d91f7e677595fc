/*
 * Builds and drives one dungeon button in a world's dungeon list. Create instantiates a story or
 * dungeon prefab, attaches this component, stores the dungeon, AP rate and campaign list through
 * Setting, then calls UpdateUI. UpdateUI pushes name, detail, boss elements, clear state, AP cost
 * and campaign texts into the DungeonButtonView and wires the tap and info buttons. A tap goes
 * through Action, which checks the open state and then either plays the story or runs the world
 * controller's checks before the helper step.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class DungeonButtonAction : MonoBehaviour {
	
	protected MasterDungeonModel masterDungeon;
	protected List<InfoCampaignMultiModel.CampaignDetail> CampaignDetail = null;
	protected int apRate;
	protected bool isTower = false;
	
	[SerializeField]
	protected DungeonButtonView _view;
	
	public UnityEngine.Events.UnityAction onAction = null;

	/// <summary>
	/// Story dungeons get the story prefab; every other dungeon gets the standard dungeon prefab,
	/// both driven by this same component.
	/// </summary>
	public static GameObject Create(GameObject parent,MasterDungeonModel open, int apRate, List<InfoCampaignMultiModel.CampaignDetail> detailList = null) {

		GameObject view = null;
		if (open.IsStory ()) {
			view = GameView.CreateObject ("UI/World/ButtonStory", parent);
		} else {
			view = GameView.CreateObject ("UI/World/ButtonDungeon", parent);
		}
		
		DungeonButtonAction action = CustomGameObject.AddComponentSafe<DungeonButtonAction>(view);
		action.Setting (open, apRate, detailList);
		action.UpdateUI ();

		return view;
	}

	/// <summary>
	/// Only stores the values; UpdateUI must run afterwards for them to appear, which Create does.
	/// </summary>
	public void Setting(MasterDungeonModel masterDungeon, int rate, List<InfoCampaignMultiModel.CampaignDetail> detailList)
	{
		this.masterDungeon = masterDungeon;
		this.apRate = rate;
		CampaignDetail = detailList;
	}

	protected void _UpdateDetail() {
		
		string detailColor = masterDungeon.detailText;
		_view.DetailObject.text = detailColor;

		// 属性表示.
		string[] ElementList = masterDungeon.BossElement ();
		if (ElementList != null) {
			_UpdateDetailElement (ElementList);
		} else {
			if (_view.enemyElementNote != null) {
				_view.enemyElementNote.SetActive(false);
			}
		}
	}
	
	private void  _UpdateDetailElement(string[] ElementList)
	{
		for (int i = 0; i < ElementList.Length; i++) {
			// A null slot is skipped; icons past the element count are not touched, so they keep
			// whatever state the prefab gave them.
			UISprite icon = CustomList.GetAt(_view.enemyElementList, i);
			if (icon == null) {
				continue;
			}
			icon.spriteName = GameUIDefine.IconElementSpriteKey(GameWord.GetElementId(ElementList[i]));
			icon.gameObject.SetActive(true);
		}
		if (_view.enemyElementNote != null) {
			// An empty element array hides the note even though the list was not null.
			_view.enemyElementNote.SetActive (ElementList.Length > 0);
		}
	}
	
	public virtual void UpdateUI ()
	{
		_view.NameObject.text = masterDungeon.name;

		if (_view.DetailObject != null) {
			_UpdateDetail ();
		}
		
		// 夜ステージ.
		if (_view.Bg != null) {
			if(masterDungeon.MasterWorld.IsType(MasterWorldModel.DefineType.NORMAL_EX)) {
				// The suffix is appended to the current sprite name rather than set, so this
				// relies on UpdateUI running once per button, as Create does.
				_view.Bg.spriteName += "_night";
			}
		}
		
		// For example, cleared with S shows only the complete mark; cleared without S shows the
		// clear mark; uncleared shows neither. The receive icon follows plain clear in both
		// cleared cases.
		bool clearS = masterDungeon.IsClearS;
		bool clear = masterDungeon.IsClear;

		if (_view.CompleteObj != null) {
			_view.CompleteObj.SetActive (clearS);
		}
		
		// ミッション報酬獲得した場合
		if (_view.iconReceiveObj != null) {
			_view.iconReceiveObj.SetActive(clear);
		}
		
		if (_view.ClearObject != null) {
			_view.ClearObject.SetActive(!clearS && clear);
		}
		
		if (!masterDungeon.IsStory() && _view.SpriteObject != null) {
			if(clear) {
				GameView.UpdateColor(_view.SpriteObject.gameObject, Color.gray);
			} else {
				GameView.UpdateColor(_view.SpriteObject.gameObject, Color.white);
			}
		}
		
		_view.NewObject.SetActive(masterDungeon.IsNew);
		
		SetCampaignText();
		
		// どうぐ所持数　
		if (masterDungeon.MasterWorld.conditionType == 8) {
			int itemCount = UserItemModels.Instance.GetItemsCount (masterDungeon.conditionId);
			_view.DetailObject.text = string.Format (Localization.Get ("ButtonDungeon_Detail_Item"), masterDungeon.MasterItem.name, itemCount);

			if (itemCount == 0) {
				GameView.UpdateAllColor (this.gameObject, Color.gray,false);
			}
		}

		if (_view.SPObject != null) {
			// The AP cost shown is computed by the dungeon from the campaign AP rate passed to
			// Create.
			_view.SPObject.text = string.Format(Localization.Get("ButtonDungeonTower_ButtonDungeonTower_Sp"), masterDungeon.ApNumCalc(apRate));
		}
		
		if (_view.CampaignUnitIcon != null) {
			MasterWorldModel world = masterDungeon.MasterWorld;
			var campaignOpen = InfoCampaignUnitModels.Instance.IsOpenDungoen (world);
			_view.CampaignUnitIcon.SetActive (campaignOpen);
		}
		
		// The lambda calls the virtual Action, so subclasses such as the review and tower buttons
		// get their own tap handling.
		GameView.UpdateButtonAction(this.gameObject, ()=>{
			Action();
		});
		
		// Story buttons get no info action; Create gives them the story prefab.
		bool show = true;
		if (masterDungeon.IsStory ()) {
			show = false;
		}
		
		if (show) {
			GameView.UpdateButtonAction (_view.OptionButtonObj, () => {
				ActionInfo();
			});
		}

	}
	
	/// <summary>
	/// Story buttons show no campaign text. Each call registers another listener, so the label
	/// callback runs once per registration.
	/// </summary>
	protected virtual void SetCampaignText() {
		if (masterDungeon.IsStory ()) {
			return;
		}
		
		var texts = CampaignTexts ();
		if (_view.labelFade != null) {
			_view.labelFade.Init (texts);
			
			_view.labelFade.callbackTexts.AddListener (CallbackLabelFade);
		}
	}
	
	/// <summary>
	/// Each entry is the detail and its remaining-time text joined by a space; a null or empty list
	/// yields an empty list, never null.
	/// </summary>
	protected List<string> CampaignTexts() {
		var list = CampaignDetail;
		if (list == null || CustomList.IsEmpty (list)) {
			return new List<string> ();
		}

		var texts = new List<string> ();
		foreach (var detail in list) {
			texts.Add (detail.Detail + " " + detail.TimeLeftText);
		}

		return texts;
	}
	
	/// <summary>
	/// Refreshes only the clear and new markers, without the rest of UpdateUI.
	/// </summary>
	public virtual void UpdateStoryStart() {
		
		if (_view.ClearObject != null) {
			_view.ClearObject.SetActive(masterDungeon.IsClear);
		}
		
		_view.NewObject.SetActive(masterDungeon.IsNew);
	}
	
	public void ActionInfo()
	{
		if (masterDungeon.IsStory ()) {
			return;
		}
		// Opens the dungeon info screen by id through a coroutine on the shared GameCore instance,
		// so it keeps running independently of this button.
		GameCore.instance.StartCoroutine (GameCore.instance.LoadC<DungeonController>().Info (masterDungeon.id));
	}
	
	public bool IsDungeonOpen()
	{
		return masterDungeon.IsOpen;
	}
	
	/// <summary>
	/// Checks run in order: closed dungeons do nothing, stories play right away, and others must
	/// pass the enable check and the AP check before the helper step starts.
	/// </summary>
	public virtual void Action ()
	{
		if (!IsDungeonOpen ()) {
			return;
		}
		
		if (masterDungeon.IsStory ()) {
			GameCore.instance.StartCoroutine (GameCore.instance.LoadC<WorldController>().PlayStory (masterDungeon.id, masterDungeon.ScenarioURL(), this));
			return;
		}
		
		var worldC = GameCore.instance.LoadC<WorldController> ();
		if (!worldC.CheckEnableDungeon (masterDungeon)) {
			
			return;
		}

		if (!worldC.CheckAp (masterDungeon, 0)) {
			return;
		}
		
		GameCore.instance.StartCoroutine (GameCore.instance.LoadC<WorldController> ().Helper (masterDungeon));
	}
	
	/// <summary>
	/// Rebuilds the campaign texts when the fading label asks for them, so time-left values are
	/// recomputed each time.
	/// </summary>
	public void CallbackLabelFade()
	{
		if (_view.labelFade != null) {
			_view.labelFade.Texts = CampaignTexts();
		}
	}

}
