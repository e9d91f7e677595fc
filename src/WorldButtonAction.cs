/*
 * A button for one world in the world list, made from a prefab by Create. Create enables the
 * component, stores the world, and fills the name, detail, background, state badges, campaign
 * texts and campaign unit icon from it. A click runs Action, which stops when
 * WarningCondintionAction.Create returns a window and otherwise starts loading the world's dungeon
 * screen.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class WorldButtonAction : MonoBehaviour {
	[SerializeField]
	private UISprite _bg;
	[SerializeField]
	private UILabel _nameLabel;
	[SerializeField]
	private UILabel _detailLabel;
	
	[SerializeField]
	private GameObject _clearObject;
	[SerializeField]
	private GameObject _completeObj;
	[SerializeField]
	private GameObject _newObject;
	
	[SerializeField]
	private UILabel _campaignLabel;
	[SerializeField]
	private LabelFadeAction _labelFade;
	
	[SerializeField]
	private GameObject _campaignUnitIcon;
	
	private MasterWorldModel masterWorld;
	
	public static GameObject Create(GameObject parent, MasterWorldModel masterWorld) {
		var obj = GameView.CreateObject("UI/World/ButtonWorld", parent);
		var act = obj.AddComponentSafe<WorldButtonAction>();
		// Turns the component on before it is set up.
		act.enabled = true;
		act.Setting(masterWorld);
		act.UpdateUI();
		return obj;
	}
	
	public void Setting(MasterWorldModel masterWorld)
	{
		this.masterWorld = masterWorld;
	}
	
	private List<string> CampaignTexts()
	{
		// Gives one entry per campaign, joined by two spaces. The list is empty without a world or
		// without a campaign.
		if (masterWorld == null) { return new List<string>(); }
		var campaign = masterWorld.CampaignData;
		if (CustomList.IsEmpty(campaign)) { return new List<string>(); }
		var list = new List<string>();
		foreach (var detail in campaign)
		{
			list.Add(string.Format("{0}  {1}", detail.Detail, detail.TimeLeftText));	
		}
		return list;
	}

	/// <summary>
	/// 画面情報
	/// </summary>
	public void UpdateUI()
	{
		if (_nameLabel != null)
		{
			_nameLabel.text = masterWorld.name;
		}
		
		if (_detailLabel != null)
		{
			_detailLabel.text = masterWorld.detail;
		}
		
		// NORMAL_EX worlds add "_night" to the prefab's sprite name, so "bg" becomes "bg_night".
		if (_bg != null && masterWorld.IsType(MasterWorldModel.DefineType.NORMAL_EX))
		{
			_bg.spriteName += "_night";
		}
		
		var showCom = this.masterWorld.IsShowComplete;
		// These three badge objects are used without null checks, so the prefab must assign them.
		_completeObj.SetActive(showCom);
		// Clear shows only while complete is hidden.
		_clearObject.SetActive( !showCom && this.masterWorld.IsShowClear);
		_newObject.SetActive(this.masterWorld.IsNew);
		
		List<string> campaign = CampaignTexts();
		if (!CustomList.IsEmpty(campaign))
		{
			_campaignLabel.gameObject.SetActive(true);
		}
		
		if (_labelFade != null)
		{
			_labelFade.Init(campaign);
			// The fade label calls back CallbackLabelFade, which rebuilds the texts from the
			// world.
			_labelFade.callbackTexts.AddListener(CallbackLabelFade);
		}

		if (_campaignUnitIcon != null) {
			var isOpen = InfoCampaignUnitModels.Instance.IsOpenDungoen(masterWorld);
			_campaignUnitIcon.SetActive(isOpen);
		}
		
		GameView.UpdateButtonAction(this.gameObject, () => Action());
	}
	
	public void Action()
	{
		var warn = WarningCondintionAction.Create(GameDefine.WARNING_WINDOW_TYPE_CONDITION, this.masterWorld.conditionType, this.masterWorld.conditionId);
		if(warn != null)
			return;
		
		GameCore.instance.StartCoroutine(GameCore.instance.LoadC<WorldController>().Dungeon(this.masterWorld));
	}
	
	public void CallbackLabelFade()
	{
		_labelFade.Texts = CampaignTexts();
	}
}
