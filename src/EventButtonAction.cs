/*
 * A button for one event world, built from a prefab by Create. Setting stores the world, and
 * UpdateUI fills the banner, the time label, the campaign texts, the state badges and the campaign
 * unit icon from it, then binds the click to Action. Action stops when
 * WarningCondintionAction.Create returns a window; otherwise it starts loading the world's dungeon
 * screen. The fade label's texts are rebuilt from the world each time it calls back.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class EventButtonAction : MonoBehaviour {
	[SerializeField]
	private UISprite _sprite;
	[SerializeField]
	private UILabel _campaignLabel;
	[SerializeField]
	private UILabel _timeLabel;
	[SerializeField]
	private LabelFadeAction _labelFade;
	[SerializeField]
	private GameObject _clearObj;
	[SerializeField]
	private GameObject _completeObj;
	[SerializeField]
	private GameObject _newObj;
	[SerializeField]
	private GameObject _campaignUnitIcon;
	
	private MasterWorldModel masterWorld;
	
	public static GameObject Create(GameObject parent, MasterWorldModel masterWorld) {
		var obj = GameView.CreateObject("UI/World/ButtonEvent", parent);
		var act = obj.AddComponentSafe<EventButtonAction>();
		// Setting must come before UpdateUI, which reads masterWorld without a null check.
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
		// Gives one entry per campaign, as detail and time left joined by one space. The list is
		// empty when there is no world or no campaign.
		if (masterWorld == null) { return new List<string>(); }
		var campaign = masterWorld.CampaignData;
		if (CustomList.IsEmpty(campaign)) { return new List<string>(); }
		var list = new List<string>();
		foreach (var detail in campaign)
		{
			list.Add(string.Format("{0} {1}", detail.Detail, detail.TimeLeftText));	
		}
		return list;
	}

	/// <summary>
	/// 画面情報
	/// </summary>
	public void UpdateUI()
	{
		SetTime(masterWorld.GetEventTimeText());
		
		if (_sprite != null)
		{
			_sprite.atlas = masterWorld.Atlas;
			_sprite.spriteName = masterWorld.banner;
		}
		
		List<string> campaign = CampaignTexts();
		// The campaign label is only switched on here, never off.
		if (!CustomList.IsEmpty(campaign))
		{
			_campaignLabel.gameObject.SetActive(true);
		}
		
		if (_labelFade != null)
		{
			_labelFade.Init(campaign);
			_labelFade.callbackTexts.AddListener(CallbackLabelFade);
		}
		
		var showCom = masterWorld.IsShowComplete;
		if (_completeObj != null) {
			_completeObj.SetActive(showCom);
		}
		if (_clearObj != null) {
			// The complete badge takes precedence: the clear badge shows only while complete is
			// hidden.
			_clearObj.SetActive(!showCom && masterWorld.IsShowClear);
		}
		if (_newObj != null) {
			_newObj.SetActive(masterWorld.IsNew);
		}
		
		if (_campaignUnitIcon != null) {
			var isOpen = InfoCampaignUnitModels.Instance.IsOpenDungoen(masterWorld);
			_campaignUnitIcon.SetActive(isOpen);
		}
		
		GameView.UpdateButtonAction(this.gameObject, Action);
	}

	/// <summary>
	/// ボタンの挙動
	/// </summary>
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
	
	void SetTime(string text)
	{
		// Null or empty text leaves the time label as it is in the prefab.
		if (CustomString.IsNullOrEmpty(text)) { return; }
		if (_timeLabel != null)
		{
			_timeLabel.gameObject.SetActive(true);
			_timeLabel.text = text;
		}
	}
}
