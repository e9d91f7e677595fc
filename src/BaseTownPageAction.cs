/*
 * Pages the player's items in a two-column grid and tracks the selected items with their sell
 * total. Init binds the arrow buttons and flicks to ActionPage, which clamps the page, rewrites
 * the count labels, toggles the arrows and calls UpdateList. UpdateList is empty here, so
 * subclasses draw the list and may override Items and IsBottomDetail.
 */
using System.Collections.Generic;
using UnityEngine;
using UniRx;

public class BaseTownPageAction : CommonUIAction {
	public List<UserItemModel> selects = new List<UserItemModel>();
	protected int maxSelect = 30;
	[SerializeField] protected GameFlickAction flickAction = new GameFlickAction();
	protected int nowPage = 1;

	/// <summary>
	/// Each of these paths is searched again on every access; nothing is cached.
	/// </summary>
	protected GameObject BottomPanel { get { return CustomGameObject.FindChild(BottomAnchor, "BottomPanel"); } }
	protected GameObject RightObj { get { return CustomGameObject.FindChild(BottomPanel, "Window/Right"); } }
	protected GameObject LeftObj { get { return CustomGameObject.FindChild(BottomPanel, "Window/Left"); } }
	protected GameObject SellButtonObj { get { return CustomGameObject.FindChild(BottomPanel, "Right"); } }
	protected GameObject Window2Obj { get { return CustomGameObject.FindChild(BottomPanel, "Window2"); } }

	/// <summary>
	/// Joins the selected ids in selection order, so ids 4 and 9 give "4,9".
	/// </summary>
	public string selectString {
		get {
			var selectIds = new List<string>();
			foreach (var item in selects) { selectIds.Add(item.id.ToString());}
			return string.Join(",", selectIds.ToArray());
		}
	}

	public int totalSell {
		get {
			int value = 0;
			foreach (var item in selects) {
				// Integer division runs before the multiply, so a sell price of 15 with count 3
				// adds 15/2 = 7, times 3 = 21.
				value += item.MasterItem.sell / 2 * item.count;
			}
			return value;
		}
	}

	protected int colCount {
		get {
			return 2;
		}
	}

	/// <summary>
	/// Six rows, or five when the bottom detail area is shown, which gives 12 or 10 items per page.
	/// </summary>
	protected int rowCount {
		get {
			var value = 6;
			if(IsBottomDetail) {
				value--;
			}
			return value;
		}
	}

	protected virtual List<UserItemModel> Items { 
		get {
			return UserItemModels.Instance.GetHaves();
		}
	}

	public virtual void Init() {
		UpdateBackGround();
		GameView.UpdateButtonAction(LeftObj, ActionPage, -1);
		GameView.UpdateButtonAction(RightObj, ActionPage, 1);
		// A step of zero keeps the page but fills the labels and the list for the first time.
		ActionPage(0);

		//左フリック設定
		flickAction.flickActionAreaDown = 0.30f;
		flickAction.flickActionAreaUp   = 0.10f;
		// A left flick goes to the next page and a right flick to the previous one; AddTo ends
		// both subscriptions when the game object is destroyed.
		flickAction.OnFlickLeft.AsObservable().Subscribe(_ => {
			ActionPage(1);
		}).AddTo(gameObject);
		flickAction.OnFlickRight.AsObservable().Subscribe(_ => {
			ActionPage(-1);
		}).AddTo(gameObject);
	}

	/// <summary>
	/// Must run every frame for flick gestures to be detected.
	/// </summary>
	public void Update() {
		//フリック更新
		flickAction.FlickAction();
	}

	protected int maxPage {
		get {
			return GameValue.CalMaxPageCount(Items.Count, colCount * rowCount);
		}
	}

	public void ActionPage(object param) { 
		// The parameter must be a boxed int, or the cast throws. With three pages, a step of 1
		// from page 3 gives 4, which is clamped back to 3.
		int page = (int)param;
		nowPage += page;
		if (nowPage < 1) {
			nowPage = 1;
		} else if (nowPage >= maxPage) {
			nowPage = maxPage;
		}
		CustomGameObject.FindChild(BottomPanel, "Window/Count").GetComponent<UILabel>().text = string.Format("{0} / {1}", nowPage, maxPage);
		CustomGameObject.FindChild(BottomPanel, "Window2/Count").GetComponent<UILabel>().text = string.Format("{0}/{1}", selects.Count, maxSelect);
		CustomGameObject.FindChild(BottomPanel, "Window2/Count2").GetComponent<UILabel>().text = totalSell.ToString();

		RightObj.SetActive(nowPage < maxPage);
		LeftObj.SetActive(nowPage > 1);
		UpdateList();
	}

	public void UpdateUI() { 
		UpdateList();
	}

	public void UpdateBackGround(){
		BgSprite.atlas = GameCore.instance.CreateUIAtlas(GameUIDefine.BgLaboAtlasKey, false);
		BgSprite.spriteName = GameUIDefine.BgSpriteKey();
	}

	public virtual bool IsBottomDetail {
		get {
			return false;
		}
	}

	public virtual void UpdateList() {
	}

	public override string GetTitleName() {
		return Localization.Get("ItemHavePage_Header_Title");
	}

	public override int GetFooterType() {
		return FooterType.Compose;
	}
}
