/*
 * Builds the shared bottom navigation bar. It binds each block's button to a coroutine that loads
 * another screen, swaps block icons from the open footer menu data, and highlights the block that
 * matches the owning screen's footer type. UpdateFooter runs from Start and again whenever the
 * owner's UpdateFooter wrapper calls it. Block objects come from the inspector or from a lazy
 * lookup by child name. The owning CommonUIAction is either assigned by its creator or found among
 * enabled parent components.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using UniRx;
using UnityEngine.UI;

public class CommonFooterAction : MonoBehaviour {

	/// <summary>
	/// Block1–Block6 fall back to a child lookup when unassigned, but block7 has no such getter and
	/// is used only as this field, so it stays null unless set in the inspector.
	/// </summary>
	[SerializeField, Header("CommonFooterAction")] GameObject block1;
	[SerializeField] GameObject block2;
	[SerializeField] GameObject block3;
	[SerializeField] GameObject block4;
	[SerializeField] GameObject block5;
	[SerializeField] GameObject block6;
	[SerializeField] GameObject block7;
	[SerializeField] CommonUIAction uiAction;
	bool isBannerInit = false;
	[SerializeField] BannerActionEx bannerAction;

	protected GameObject Footer{
		get{
			return gameObject;
		}
	}

	private GameObject Block1{
		get{
			if(block1 == null){
				block1 = CustomGameObject.FindChild(Footer, "Block1");
			}
			return block1;
		}
	}

	private GameObject Block2{
		get{
			if(block2 == null){
				block2 = CustomGameObject.FindChild(Footer, "Block2");
			}
			return block2;
		}
	}

	private GameObject Block3{
		get{
			if(block3 == null){
				block3 = CustomGameObject.FindChild(Footer, "Block3");
			}
			return block3;
		}
	}

	private GameObject Block4{
		get{
			if(block4 == null){
				block4 = CustomGameObject.FindChild(Footer, "Block4");
			}
			return block4;
		}
	}

	private GameObject Block5{
		get{
			if(block5 == null){
				block5 = CustomGameObject.FindChild(Footer, "Block5");
			}
			return block5;
		}
	}

	private GameObject Block6{
		get{
			if(block6 == null){
				block6 = CustomGameObject.FindChild(Footer, "Block6");
			}
			return block6;
		}
	}

	/// <summary>
	/// Caches the first enabled CommonUIAction on this object or its parents. If none is enabled,
	/// the field stays null and the search repeats on every access.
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
		UpdateFooter();
	}

	/// <summary>
	/// SetIcon runs first, so icons are replaced before the buttons and highlight are refreshed.
	/// </summary>
	public void UpdateFooter(){
		SetIcon();
		//*****************
		// HomeButton
		//*****************
		GameView.UpdateButtonAction(Block1, 
			() => { GameCore.instance.StartCoroutine(GameCore.instance.LoadC<HomeController>().MainFromNonTitle()); });

		//*****************
		// TownButton
		//*****************
		GameView.UpdateButtonAction(Block3, 
			() => { GameCore.instance.StartCoroutine(GameCore.instance.LoadC<TownController>().Top()); });

		//*****************
		// UnitButton
		//*****************
		GameView.UpdateButtonAction(Block2, 
			() => { GameCore.instance.StartCoroutine(GameCore.instance.LoadC<UnitController>().Top()); });

		//*****************
		// CoinButton
		//*****************
		GameView.UpdateButtonAction(Block4, 
			() => { GameCore.instance.StartCoroutine(GameCore.instance.LoadC<CoinShopController>().Top()); });

			//*****************
			// GachaButton
			//*****************
            GameView.UpdateButtonAction(Block5, 
				() => { GameCore.instance.StartCoroutine(GameCore.instance.LoadC<GachaController>().GachaTopUI()); });

			//*****************
			// MenuButton
			//*****************
			GameView.UpdateButtonAction(Block6, 
				() => { GameCore.instance.StartCoroutine(GameCore.instance.LoadC<MenuController>().List()); });

		// Without an owner, no block's highlight or raised position changes.
		if(UiAction != null){
			SetNowFooterType(UiAction.GetFooterType());
		}

		// The 0.2 s delay defers banner setup past this call. AddTo ties the subscription to this
		// GameObject, so a destroyed footer never inits the banner. Each call schedules a timer,
		// but isBannerInit lets only the first one do work.
		Observable.Timer(TimeSpan.FromSeconds(0.2f)).Subscribe(_ => {
            ActionInitBanner();
        }).AddTo(this.gameObject);

		CustomGameObject.FindChild(this.gameObject, "BattleContents/ArenaContents/ArenaTitle/Label").transform.localPosition = new Vector3(-192,-2,0);
	}

	/// <summary>
	/// A type of -1 leaves every block as it is. Otherwise every non-matching block is lowered and
	/// deselected before the match is raised. Example: type 2 resolves to Block3, which ends at y
	/// 10 with Select active while the others sit at y 0.
	/// </summary>
	void SetNowFooterType(int type){

		if(type == -1){
			return;
		}

		GameObject obj = GetNowFooterTypeObj(type);
		if(obj != Block1){
			SetNowFooterTypeIcon(Block1, false);
		}

		if(obj != Block2){
			SetNowFooterTypeIcon(Block2, false);
		}

		if(obj != Block3){
			SetNowFooterTypeIcon(Block3, false);
		}

		if(obj != Block4){
			SetNowFooterTypeIcon(Block4, false);
		}

		if(obj != Block5){
			SetNowFooterTypeIcon(Block5, false);
		}

		if(obj != Block6){
			SetNowFooterTypeIcon(Block6, false);
		}

		if(obj != block7){
			SetNowFooterTypeIcon(block7, false);
		}

		SetNowFooterTypeIcon(obj, true);
	}

	/// <summary>
	/// Null blocks are skipped, which covers an unassigned block7. Selection shows the Select child
	/// and lifts the block 10 units.
	/// </summary>
	void SetNowFooterTypeIcon(GameObject obj, bool sel){
		if(obj == null){
			return;
		}
		CustomGameObject.FindChild(obj, "Select").SetActive(sel);
		if(sel){
			CustomGameObject.SetPositionY(obj, 10);
		}else{
			CustomGameObject.SetPositionY(obj, 0);
		}
	}

	/// <summary>
	/// Any type outside 0–6 falls to the default and maps to Block1.
	/// </summary>
	GameObject GetNowFooterTypeObj(int type){

		switch(type){
		case 0:
			return Block1;
		case 1:
			return Block2;
		case 2:
			return Block3;
		case 3:
			return Block4;
		case 4:
			return Block5;
		case 5:
			return Block6;
		case 6:
			return block7;
		default:
			return Block1;
		}
	}

	/// <summary>
	/// Only open, non-disabled menus are applied. Each menu's FooterType goes through the same
	/// mapping as the highlight, so an out-of-range type rewrites Block1's icon. MakePixelPerfect
	/// resizes the sprite to the newly assigned image.
	/// </summary>
	void SetIcon(){

		List<InfoFooterMenuModel> list = InfoFooterMenuModels.Instance.FindAll(x => x.IsOpen);
		if(CustomList.IsEmpty(list)){
			return;
		}

		foreach(InfoFooterMenuModel menu in list){
			if(menu.IsDisableData) {continue;}

			GameObject obj = GetNowFooterTypeObj(menu.FooterType);
			UISprite sprite = CustomGameObject.FindComponent<UISprite>(obj, "Icon");
			if(sprite != null){
				sprite.atlas = menu.Atlas;
				sprite.spriteName = menu.spriteName;
				sprite.MakePixelPerfect();
			}
		}
	}

	/// <summary>
	/// The flag is set even when bannerAction is null, so a later call never retries the setup.
	/// </summary>
	public void ActionInitBanner(){
		if(isBannerInit){
			return;
		}

			if(null != bannerAction)
			{
					bannerAction.Init(InfoHomeBannerModels.Instance.Opens(101));
			}

		isBannerInit = true;
	}
}
