/*
 * Holds the widgets of a dungeon button prefab for DungeonButtonAction and its subclasses. Most
 * widgets are serialized privately and exposed as read-only properties, while the floor, guide and
 * complete objects are looked up by child name the first time they are read if they were not
 * assigned.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The component also runs in the editor, so its lazy lookups can fill fields outside play mode.
/// </summary>
[ExecuteInEditMode]
public class DungeonButtonView : MonoBehaviour {
	
	public UISprite Bg;
	[SerializeField] private UISprite  _sprite;
	[SerializeField] private UILabel   _nameLabel;
	[SerializeField] private UILabel   _detailLabel;
	[SerializeField] private GameObject _clearObject;
	[SerializeField] private GameObject _newObject;
	[SerializeField] private UILabel   _spLabel;
	[SerializeField] private LabelFadeAction _labelFade;

	[SerializeField] private GameObject _optionButtonObj;

	[SerializeField] private GameObject _upperFloor;
	[SerializeField] private GameObject _nowFloor;
	[SerializeField] private GameObject _lowFloor;
	[SerializeField] private GameObject _completeObj;
	
	public GameObject iconReceiveObj;

	[SerializeField] private GameObject _enemyElementNote;
	/// <summary>
	/// Element icons are indexed in the same order as the boss element names they display.
	/// </summary>
	[SerializeField] private List<UISprite> _enemyElementList;
	public GameObject CampaignUnitIcon;

	public UISprite SpriteObject { get{ return _sprite; } }
	public UILabel NameObject { get{ return _nameLabel; } }
	public UILabel DetailObject { get{ return _detailLabel; } }
	public GameObject ClearObject { get{ return _clearObject; } }
	public GameObject NewObject { get{ return _newObject; } }
	public UILabel SPObject { get{ return _spLabel; } }
	public LabelFadeAction labelFade { get{ return _labelFade; } }
	
	/// <summary>
	/// Falls back to a child named Guide and caches it; if none exists it stays null and is
	/// searched again on each read.
	/// </summary>
	public GameObject OptionButtonObj { 
		get {
			if (_optionButtonObj == null) {
				_optionButtonObj = CustomGameObject.FindChild(this.gameObject, "Guide");
			}
			return _optionButtonObj;
		}
	}
	
	public GameObject UpperFloor { 
		get {
			if (_upperFloor == null) {
				_upperFloor = CustomGameObject.FindChild(this.gameObject, "UpperFloor");
			}
			return _upperFloor;
		}
	}

	public GameObject NowFloor { 
		get {
			if (_nowFloor == null) {
				_nowFloor = CustomGameObject.FindChild(this.gameObject, "NowFloor");
			}
			return _nowFloor;
		}
	}

	public GameObject LowFloor { 
		get {
			if (_lowFloor == null) {
				// The child is named LowerFloor, unlike the property name.
				_lowFloor = CustomGameObject.FindChild(this.gameObject, "LowerFloor");
			}
			return _lowFloor;
		}
	}
	
	public GameObject CompleteObj { 
		get {
			if (_completeObj == null) {
				// The complete mark is found by a lowercase child name.
				_completeObj = CustomGameObject.FindChild(this.gameObject, "complete");
			}
			return _completeObj;
		}
	}
	
	public GameObject enemyElementNote { get { return _enemyElementNote; } }
	public List<UISprite> enemyElementList { get { return _enemyElementList; } }
	
	/// <summary>
	/// Filled only on prefabs that show a remaining review count; other buttons leave it null,
	/// which callers check.
	/// </summary>
	public UILabel CountLimit;
	
}
