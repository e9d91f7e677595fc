/*
 * Builds one compose-item button from a prefab and fills it from a compose recipe: name, detail,
 * owned count, an icon and a status line chosen by material, money and town checks.
 */
using UnityEngine;

public class ComposeItemAction : MonoBehaviour {
	MasterComposeItemModel	goods;
	[SerializeField] private ComposeItemButtonView _view;
	ItemIconAction			iconAct = null;

	public static ComposeItemAction Create(GameObject parent, MasterComposeItemModel goods) {
		var obj = GameView.CreateObject("UI/Town/ComposeItemButton", parent);
		var act = CustomGameObject.AddComponentSafe<ComposeItemAction>(obj);
		act.enabled = true;
		act.UpdateUI(goods);
		return act;
	}

	public void UpdateUI(MasterComposeItemModel _goods) {
		goods = _goods;
		var model = goods.MasterItem;
		_view.NameLabel.text = model.name;
		_view.DetailLabel.text = model.ShortDisplayDetail;
		// Status order: a failed CheckCompose2 shows the material message, and too little money
		// shows the gold message. Otherwise town type 5 or 11 picks Enable3, and any other or
		// unknown town picks Enable1. A failed CheckCompose then overrides either with Enable2.
		var cc2 = goods.CheckCompose2(1);
		var cc = goods.CheckCompose(1);
		if (!cc2) {
			_view.ComposeInfoLabel.text = Localization.Get("ComposeItemButton_ComposeInfo_Material");
		} else if (goods.needMoney > UserModel.myUser.money) {
			_view.ComposeInfoLabel.text = Localization.Get("ComposeItemButton_ComposeInfo_Gold");
		} else {
			var town = MasterTownModels.Instance.Find(_ => _.id == goods.masterTownId);
			if(town!=null) {
				if(town.type==5 || town.type==11) {
					_view.ComposeInfoLabel.text = Localization.Get("ComposeItemButton_ComposeInfo_Enable3");
				}else{
					_view.ComposeInfoLabel.text = Localization.Get("ComposeItemButton_ComposeInfo_Enable1");
				}
			}else{
				_view.ComposeInfoLabel.text = Localization.Get("ComposeItemButton_ComposeInfo_Enable1");
			}
			if(!cc) {
				_view.ComposeInfoLabel.text = Localization.Get("ComposeItemButton_ComposeInfo_Enable2");
			}
		}
		_view.CountLabel.text = CustomString.Formats(Localization.Get("ComposeItemButton_Count"), model.HaveCount);

		// The icon is created on the first call and reused on later calls.
		if (iconAct == null) {
			iconAct = ItemIconAction.Create(_view.iconPos, model);
		} else {
			iconAct.UpdateUI(model);					
		}
	}

	public GameObject Button {
		get {
			return _view.button;
		}
	}
}
