/*
 * Drives the shared top bar: title, count label, sort and back buttons, player status widgets and
 * a unit lock toggle. These are filled from the owning CommonUIAction and the current user. Most
 * widgets are optional serialized references, and each step skips when its widget is missing, so
 * one component serves header layouts with different parts. Start fills the header and binds the
 * back button. It also subscribes to player title changes so the degree label follows them until
 * this GameObject is destroyed.
 */
using UnityEngine;
using System;
using UnityEngine.UI;
using UniRx;

public class CommonHeaderAction : MonoBehaviour {

	[SerializeField, Header("Common")] UILabel titleLabel;
	[SerializeField] GameObject backButton;
	[SerializeField] GameObject sortButton;
	[SerializeField, Header("Home")] GameObject playerName;
	[SerializeField] UILabel degreeName;
	[SerializeField] UILabel rankValue;
	[SerializeField] GameObject expSlider;
	[SerializeField] UILabel vipRankName;
	[SerializeField, Header("World")] UILabel countLabel;

	GameObject lockObject;
	[SerializeField] CommonUIAction uiAction;
	[SerializeField] GameObject filterObj;

	protected GameObject Header{
		get{
			return gameObject;
		}
	}

	UILabel TitleLabel{
		get{
			return titleLabel;
		}
	}

	GameObject BackButton{
		get{
			if(backButton == null){
				backButton = CustomGameObject.FindChild(Header, "Back");
			}
			return backButton;
		}
	}

	GameObject SortButton{
		get{
			return sortButton;
		}
	}

	UILabel CountLabel{
		get{
			return countLabel;
		}
	}

	GameObject PlayerName{
		get{
			return playerName;
		}
	}

	UILabel RankValue{
		get{
			return rankValue;
		}
	}

	GameObject LockObject{
		get{
			if(lockObject == null){
				lockObject = CustomGameObject.FindChild(Header, "Lock");
			}
			return lockObject;
		}
	}

	GameObject LockSprite{
		get{
			return CustomGameObject.FindChild(LockObject, "Sprite");
		}
	}

	/// <summary>
	/// Same lookup as the footer's. CreateHeader assigns it directly, which skips the search.
	/// </summary>
	public CommonUIAction UiAction{
		get{
			if(uiAction == null){
				CommonUIAction[] uiActions = this.GetComponentsInParent<CommonUIAction>();
				if(0 < uiActions.Length){
					foreach(CommonUIAction item in uiActions){
						if(item.enabled){
							uiAction = item;
							break;
						}
					}
				}
			}
			return uiAction;
		}
		set{
			uiAction = value;
		}
	}

	//==================================
	// use the GameObject method
	//==================================
	void Start () {
		UpdateHeader();
		UpdateBackButton();
		if( degreeName != null ) {
			GameCore.instance.LoadC<UserController>().OnChangePlayerTitle
				.AsObservable()
				.Subscribe(_ => {
					degreeName.text = UserModel.myUser.UserStatus.TitleName;
				})
				.AddTo(gameObject);
		}
	}

	/// <summary>
	/// Without an owner, the title, count and sort button are left untouched, but the home widgets
	/// and unit detail are still refreshed. The sort action is bound only while the button is
	/// shown.
	/// </summary>
	public void UpdateHeader(){
		if(UiAction != null){
			SettingTitle( UiAction.GetTitleName() );
			SetCountLabelText( UiAction.GetCountName() );

			if(SortButton != null){
				SortButton.gameObject.SetActive(UiAction.IsHeaderSortShow());
				if(UiAction.IsHeaderSortShow()){
					GameView.UpdateButtonAction(SortButton, 
						()=>{
							UiAction.OnHeaderSortButton();
						});
				}
			}
		}

		SetHomeHeader();

		SetUnitDetail();
	}

	/// <summary>
	/// The owner is checked at click time, not bind time. With no owner the click goes home. With
	/// an owner it invokes onHeaderBacked, and if that delegate was set to null the click does
	/// nothing.
	/// </summary>
	public void UpdateBackButton(){
		GameView.UpdateButtonAction(BackButton, 
			() => {
				if(UiAction == null){
					GameCore.instance.StartCoroutine(GameCore.instance.LoadC<HomeController>().MainFromNonTitle());
				}else{
					if(UiAction.onHeaderBacked != null) {
						BackButton.SetActive(true);
						UiAction.onHeaderBacked();
					}
				}
			});
	}

	/// <summary>
	/// An empty controller or method name hides the button. Otherwise the binding is made by name
	/// through GameView.
	/// </summary>
	public void UpdateBackButton(string controller, string method){
		if(BackButton == null){
			return;
		}
		if(string.IsNullOrEmpty(controller) || string.IsNullOrEmpty(method)){
			BackButton.SetActive(false);
		}else{
			BackButton.SetActive(true);
			GameView.UpdateButtonAction(BackButton, controller, method);
		}
	}

	public void SetShowBackButton(bool show){
		if(BackButton == null){
			return;
		}
		BackButton.SetActive(show);
	}

	public void SetCountLabelText(string text){
		if(CountLabel != null){
			CountLabel.text = text;
		}	
	}

	/// <summary>
	/// Puts the label's x one label-width away from the sort button, flipping the side for mirrored
	/// labels. Example: button x 200, width 80, scale x 1 gives 120; scale x -1 gives 280.
	/// </summary>
	public void AdjustCountLablePosBySortButton(){
		if(CountLabel != null && SortButton != null){
			CountLabel.transform.localPosition = new Vector3(
				SortButton.transform.localPosition.x - CountLabel.localSize.x * Mathf.Sign(CountLabel.transform.localScale.x),
				CountLabel.transform.localPosition.y,
				CountLabel.transform.localPosition.z
			);
		}
	}

	public void SetHomeHeader(){
		if(PlayerName != null){
			PlayerName.GetComponent<UILabel>().text = UserModel.myUser.displayName;
			GameView.UpdateButtonAction(PlayerName, 
				()=>{
					GameCore.instance.StartCoroutine(GameCore.instance.LoadC<UserController>().PlayerInfo());
				});
		}

		if(degreeName != null){
			degreeName.text = UserModel.myUser.UserStatus.TitleName;
		}

		if(RankValue != null){
			RankValue.text = UserModel.myUser.level.ToString();
		}

		// The VIP group is hidden here even though its name text is still updated.
		if(vipRankName != null){
			vipRankName.transform.parent.gameObject.SetActive(false);
			vipRankName.text = UserModel.myUser.GetNowPaymentBonus.name;
		}

		if(expSlider != null){
			GameView.UpdateSlider(expSlider, UserModel.myUser.exp,  UserModel.myUser.needExp);
		}
	}

	/// <summary>
	/// Runs only when the owner's unit detail model is an InterfaceModel. A favorite value of 0
	/// shows the unlocked sprite.
	/// </summary>
	public void SetUnitDetail(){
		if(UiAction == null){
			return;
		}
		if(UiAction.GetUnitDetailModel() == null){
			return;
		}

		var type = UiAction.GetUnitDetailModel() as InterfaceModel;
		if (type == null) return;

		if(type.favorite == 0){
			GameView.UpdateAllSprite(LockSprite, "unit_lock_off");
		}else{
			GameView.UpdateAllSprite(LockSprite, "unit_lock");
		}

		SettingTitle(type.masterUnit.name);

		// Only non-GameUnitModel types get a favorite toggle, which casts the model to
		// UserUnitModel.
		if( typeof(GameUnitModel) != type.GetType() ) {
			GameView.UpdateButtonAction(LockObject, 
				()=>{
					GameCore.instance.StartCoroutine(GameCore.instance.LoadC<UnitController>().Favorite((UserUnitModel)(object)type));
				});
		}else{
			LockObject.SetActive(false);
		}

		// This final call decides visibility in every case, overriding the hide for GameUnitModel.
		// It reads the field, which was filled by the UiAction getter above.
		LockObject.SetActive(uiAction.IsShowUnitDetailLock());
	}

	/// <summary>
	/// Every title update resets the font size to 26.
	/// </summary>
	public void SettingTitle(string name){
		if(TitleLabel != null){
			titleLabel.fontSize = 26;
			TitleLabel.text = name;
		}
	}

	public void ShowFilter(bool show){
		if(filterObj != null){
			filterObj.SetActive(show);
		}
	}
}
