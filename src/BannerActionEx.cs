/*
 * Drives a looping banner carousel on NGUI: a fixed ring of banner slots (_Banners) is refilled
 * with banner models as the wrap content scrolls, so any number of models can cycle through a few
 * slots. Init fills the slots, builds one page pointer per model and installs the scroll, centring
 * and button handlers. Each slot's GameObject name holds the model index it shows, and the
 * centring handler reads it back to learn the current model. Clicking the banner runs Action,
 * which dispatches on the current model's method string and then reports the click.
 */
using System.Collections.Generic;
using UnityEngine;

public class BannerActionEx : MonoBehaviour {

	/// <summary>
	/// Horizontal spacing between page pointers in local units.
	/// </summary>
	const float POINTER_SIZE = 22f;

	[SerializeField] GameObject[]				_Banners;
	[SerializeField] GameObject					_BtnLeftArrow;
	[SerializeField] GameObject					_BtnRightArrow;
	[SerializeField] GameObject					_PointerParent;

	List<UISprite>								pointerList = new List<UISprite>();
	List<InfoHomeBannerModel>					bannerList = new List<InfoHomeBannerModel>();
	/// <summary>
	/// Index into bannerList of the centred banner; drives the pointer highlight and Action.
	/// </summary>
	int											currentIndex;
	/// <summary>
	/// Index into _Banners of the centred slot; next and prev step from it.
	/// </summary>
	int											currentBannerIndex;

	/// <summary>
	/// Replaces the model list and rebuilds the carousel from the first model.
	/// </summary>
	public void Init(List<InfoHomeBannerModel> banners) {
		bannerList = banners;
		Init();
	}

	public void Init() {
		this.currentIndex = 0;
		
		// Slot i starts with model i; with 3 slots and 2 models, slot 2 wraps to model 0.
		for (int i = 0; i < _Banners.Length; i++) {
			SetBannerSprite(i, i);	
		}
		
		SetBannerPointers();
		UpdatePointer();
		
		GetComponent<UIWrapContent>().WrapContent();
		
		// The collider is recentred during momentum scrolling and on each centring, so clicks keep
		// landing on the visible banner.
		BoxCollider _scrollCollider = GetComponentInParent<BoxCollider>();
		
		GetComponentInParent<UIScrollView>().onMomentumMove = delegate() {
			_scrollCollider.center = new Vector3(- _scrollCollider.gameObject.transform.localPosition.x, 0 , 0);
		};
		
		// The centred child's name gives the model index and its sibling index is used as its slot
		// in _Banners; the two neighbouring slots are then reloaded with the neighbouring models.
		// With 5 models, centring slot 1 showing model 4 loads model 3 into slot 0 and model 5,
		// wrapped to 0, into slot 2.
		GetComponent<UICenterOnChild>().onCenter = delegate(GameObject o) {
			string name = o.name;
			currentIndex = int.Parse(name);
			
			currentBannerIndex = o.transform.GetSiblingIndex();
			
			SetBannerSprite(currentBannerIndex - 1, currentIndex - 1);
			SetBannerSprite(currentBannerIndex + 1, currentIndex + 1);
			
			UpdatePointer();
			
			_scrollCollider.center = new Vector3(o.transform.localPosition.x , 0 ,0);
			
			GetComponent<Animation>().Rewind();
		};
		
		// The parent object is the clickable banner; the arrows move one slot either way.
		GameView.UpdateButtonAction(transform.parent.gameObject, Action, 1);
		GameView.UpdateButtonAction(_BtnLeftArrow, delegate() {
			prev();
		}, 1);
		GameView.UpdateButtonAction(_BtnRightArrow, delegate() {
			next();
		}, 1);
	}

	/// <summary>
	/// Loads model idx into slot bannerIdx, wrapping both by a single step only: idx equal to Count
	/// becomes 0 and -1 becomes Count - 1. The sprite changes only when GetAt returns a model, but
	/// the slot is always renamed to idx, which onCenter later parses.
	/// </summary>
	void SetBannerSprite(int bannerIdx, int idx) {		
		bannerIdx = FetAdjustBannerIdx(bannerIdx);
		
		GameObject banner = _Banners[bannerIdx];
		if (idx >= bannerList.Count) {
			idx = 0;
		} else if (idx < 0) {
			idx = bannerList.Count - 1;
		}
		
		InfoHomeBannerModel bannerModel = bannerList.GetAt(idx);
		
		if (bannerModel != null) {
			banner.GetComponent<UISprite>().atlas = bannerModel.Atlas;
			banner.GetComponent<UISprite>().spriteName = bannerModel.spriteName;
		}
		banner.name = idx.ToString();
	}
	
	/// <summary>
	/// Wraps a slot index around the ring: Length maps to 0 and -1 to the last slot; values further
	/// out are not handled.
	/// </summary>
	int FetAdjustBannerIdx(int bannerIdx){
		if (bannerIdx > _Banners.Length - 1) {
			bannerIdx = 0;
		} else if (bannerIdx < 0) {
			bannerIdx = _Banners.Length - 1;
		}
		return bannerIdx;
	}

	/// <summary>
	/// Creates one pointer per model, laid out centred on zero. For 3 models the start is -(11 * 2)
	/// = -22, giving x = -22, 0, 22. A UIGrid on the parent, if present, repositions them
	/// afterwards.
	/// </summary>
	void SetBannerPointers() {
		int bannerCount = bannerList.Count;
		for (int i = 0; i < bannerCount; i++) {
			GameObject pointer = GameView.CreateObject("UI/Banner/BannerPointer", _PointerParent);
			
			float center = -(POINTER_SIZE / 2 * (bannerCount - 1));
			float x = center + POINTER_SIZE * i;
			pointer.transform.localPosition = new Vector3(x, 0, 0);
			pointerList.Add(pointer.GetComponent<UISprite>());
		}
		UIGrid pointerGrig = _PointerParent.GetComponent<UIGrid>();
		if (pointerGrig != null) {
			pointerGrig.Reposition();
		}
	}

	/// <summary>
	/// Pointers correspond one to one with models, so the pointer at currentIndex is lit and every
	/// other is dimmed.
	/// </summary>
	void UpdatePointer() {
		for (int i = 0; i < pointerList.Count; i++) {
			if(i == currentIndex) {
				pointerList.GetAt(i).spriteName = "slidericon_on";
			}else {
				pointerList.GetAt(i).spriteName = "slidericon_off";
			}
		}
	}

	/// <summary>
	/// Centres the next slot in the ring; the indices are updated by the onCenter handler, not
	/// here.
	/// </summary>
	public void next() {
		int next = FetAdjustBannerIdx(currentBannerIndex + 1);
		GetComponent<UICenterOnChild>().CenterOn(_Banners[next].transform);
	}

	public void prev() {
		int prev = FetAdjustBannerIdx(currentBannerIndex - 1);
		GetComponent<UICenterOnChild>().CenterOn(_Banners[prev].transform);
	}

	/// <summary>
	/// A missing model ends here with nothing reported; an unknown method string falls through the
	/// switch but is still reported below.
	/// </summary>
	public void Action () {
		InfoHomeBannerModel model = bannerList.GetAt(currentIndex);
		if(model == null) return;
		
		string method = model.method;
		
		switch(method){
		case "Event" : 
			GotoEvent();
			break;
		case "World" :
			GotoNormal();
			break;
		// A warning from either controller cancels the launch but, through break, still reports
		// the click.
		case "NightWorld" : 
			if( GameCore.instance.LoadC<ItemController>().WarningCount() ) break;
			if( GameCore.instance.LoadC<UnitController>().WarningCount()) break;
			GameCore.instance.StartCoroutine(GameCore.instance.LoadC<WorldController>().NormalExWorld());
			break;
		// Unlike NightWorld, a warning here returns, so the click is not reported.
		case "ReviewWorld" : 
			if( GameCore.instance.LoadC<ItemController>().WarningCount() ) return;
			if( GameCore.instance.LoadC<UnitController>().WarningCount()) return;
			GameCore.instance.StartCoroutine(GameCore.instance.LoadC<WorldController>().ReviewWorld());
			break;
		case "Gacha" :
			// When id differs from -1 it is saved under PREV_GACHA_UI_ID before the gacha top
			// opens.
			var id = -1;
			int.TryParse(model.param , out id);
			if(id != -1){
				UserModel.myUser.SetSaveDataTable("PREV_GACHA_UI_ID" , id);
			}
			GameCore.instance.StartCoroutine(GameCore.instance.LoadC<GachaController>().GachaTopUI());
			break;
		case "Unit" :
			GameCore.instance.StartCoroutine(GameCore.instance.LoadC<UnitController>().Top());
			break;
		case "Arena" :
			GameCore.instance.StartCoroutine(GameCore.instance.LoadC<ArenaController>().Top());
			break;
		case "Coop" :
			GameCore.instance.StartCoroutine(GameCore.instance.LoadC<CoopController>().DataLoadAndTop(1));
			break;
		case "Help" :
			WebViewWindowAction.Create(GameCore.instance.Main, Localization.Get("OtherMenuList_Objects_Help"), MasterDefineModel.GetHelpURL(), 30000);
			break;
		case "Coin" :
			GameCore.instance.StartCoroutine(GameCore.instance.LoadC<CoinShopController>().Top());
			break;
		case "News" :
			WebViewWindowAction.Create(GameCore.instance.Main, Localization.Get("INFOMATION"), MasterDefineModel.GetValueToString("INFO_NEWS_URL"), 30000);
			break;
		case "NewsDetail" :
			// The model's param is appended to the configured news detail address.
			WebViewWindowAction.Create(GameCore.instance.Main, Localization.Get("INFOMATION"), MasterDefineModel.GetValueToString("INFO_NEWS_DETAIL_URL") + model.param, 30000);
			break;
		case "WebView" :
			WebViewWindowAction.Create(GameCore.instance.Main, " ", model.param, 30000);
			break;
		case "Browser" :
			Application.OpenURL(model.param);
			break;
		case "ShopPackage" :
			GameCore.instance.StartCoroutine(GameCore.instance.LoadC<CoinController>().ShowPackageWindow(false));
			break;
		case "Vip" :
			GameCore.instance.StartCoroutine(GameCore.instance.LoadC<CoinController>().PaymentBonusWindow());
			break;
		case "StoneBuy" :
			GameCore.instance.StartCoroutine(GameCore.instance.LoadC<CoinController>().LoadAndList(0));
			break;
		case "AdVideo" :
			GameCore.instance.StartCoroutine(GameCore.instance.LoadC<AdVideoController>().AdRewardVideoWindow());
			break;
		}
		// Reached for every case except a blocked ReviewWorld launch.
		AnalyticsManager.Instance.SendEvent("push_banner", new Dictionary<string, object>{
			{"method", method}
		});
		Track.BannerPush(method);
	}
	
	/// <summary>
	/// Same item and unit warning checks as NightWorld before entering the event world.
	/// </summary>
	void GotoEvent() {
		if( GameCore.instance.LoadC<ItemController>().WarningCount() ) return;
		if( GameCore.instance.LoadC<UnitController>().WarningCount() ) return;
		GameCore.instance.StartCoroutine(GameCore.instance.LoadC<WorldController>().EventWorld());
	}
	
	void GotoNormal() {
		if( GameCore.instance.LoadC<ItemController>().WarningCount() ) return;
		if( GameCore.instance.LoadC<UnitController>().WarningCount() ) return;
		GameCore.instance.StartCoroutine(GameCore.instance.LoadC<WorldController>().NormalWorld());
	}
}
