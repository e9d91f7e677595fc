/*
 * Shows tutorial images taken from an atlas picked by key, placing one sprite per page in
 * pre-placed slots. The player moves between pages by swiping or with the arrows. The close button
 * appears once the last page is centered, or at once when there is at most one image or no atlas.
 * SetList installs the onCenter callback that updates the arrows and the close button, and Next
 * finds the centered page's index and centers its neighbour. Create calls UpdateUI before storing
 * onClose; the close handler reads _OnClose only when pressed, so the later assignment still takes
 * effect.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class TutorialFirstAccessAction : CommonWindowAction
{
	[SerializeField]
	private UIScrollView _scrollView = null;
	[SerializeField]
	private UIGrid grid = null;
	[SerializeField]
	private List<UISprite> spriteList = null;
	[SerializeField]
	private GameObject _closeButton = null;
	/// <summary>
	/// 矢印_右
	/// </summary>
	[SerializeField]
	private GameObject arrowR = null;
	/// <summary>
	/// 矢印_左
	/// </summary>
	[SerializeField]
	private GameObject arrowL = null;
	/// <summary>
	/// 中央にある画像を管理するやつ
	/// </summary>
	[SerializeField]
	private UICenterOnChild centerOnChild = null;
	/// <summary>
	/// スワイプ画像
	/// </summary>
	[SerializeField]
	private GameObject swipeObj = null;

	/// <summary>
	/// Run after ActionClose when the close button is pressed, letting the caller continue its
	/// flow.
	/// </summary>
	private System.Action _OnClose = null;

	public static GameObject Create(int depth, string sprite, Action onClose=null)
	{
		GameObject gameObject = GameView.CreateObject("UI/Tutorial/FirstAccess", GameCore.instance.Main);
		var act = CustomGameObject.AddComponentSafe<TutorialFirstAccessAction>(gameObject);
		GameView.AddUIPanelDepthAll(gameObject, depth);
		act.UpdateUI(sprite);
		act.PlayWindow();
		act._OnClose = onClose;
		return gameObject;
	}

	private GameObject CloseButton
	{
		get
		{
			// When not assigned in the inspector, the button is looked up once as the child named
			// "Button" under Window and cached.
			if (_closeButton == null) {
				_closeButton = CustomGameObject.FindChild(Window, "Button");
			}
			return _closeButton;
		}
	}

	public void UpdateUI(string sprite)
	{
		// Closing is hidden first, so it appears only through the rules below.
		SetShowClose(false);

		SetList();
		GameView.UpdateButtonAction(CloseButton, () => {
			ActionClose();
			//チュートリアル場合は、ボタン表示がないので、次のチュートリアルに進ませる
			if (_OnClose != null) {
				_OnClose();
			}
		});
		var atlasName = TutorialController.AssetNames[sprite];
		var atlas = GameCore.instance.CreateUIAtlas(atlasName, false);
		// Without an atlas the close button is shown at once, so the window can still be
		// dismissed.
		if (atlas == null) {
			SetShowClose(true);
			return;
		}
		var spriteNameList = atlas.spriteList;
		var cnt = 0;
		// Slots are filled in atlas order, with atlas sprite i going to spriteList slot i; slots
		// left unfilled keep their prefab state.
		foreach (var item in spriteNameList) {
		
			var spriteObj = CustomList.GetAt(spriteList,cnt);
			if(spriteObj != null){
				spriteObj.atlas = atlas;
				spriteObj.spriteName = item.name;
				spriteObj.gameObject.SetActive(true);
			}
			cnt++;
		}
		if(_scrollView != null){
		_scrollView.ResetPosition ();
		}
		if (grid != null) {
			grid.Reposition();
		}

		//リストの中身が1つなので、閉じるボタンを表示させる。
		if (spriteNameList.Count <= 1) {
			SetShowClose(true);
		}
	}

	private void SetShowClose(bool show)
	{
		//スワイプを常に表示させたい場合は以下を逆転させる
		if(swipeObj != null){
			// The swipe hint is shown exactly when the close button is hidden.
			swipeObj.SetActive(!show);
		}
		CloseButton.SetActive(show);
	}

	/// <summary>
	/// 画像がスワイプで動いたら候えるため。
	/// </summary>
	private void SetList()
	{
		if (centerOnChild != null) {

			centerOnChild.onCenter = (obj) => {//OnCenter中に中心にある物を渡してくれる
				if(obj == null){
					return;
				}
				// If the centered object is not among the grid's children, objId stays 0.
				var childList = grid.GetChildList ();
				var t = obj.transform;
				//画像の現在数
				int childListCount = childList.Count;
				int objId = 0;
				for(var i = 0 ;i<childListCount;i++ ){
					var item = childList [i].transform;
					if(item == t){
						objId = i;
						break;
					}
				}
				//1個以上の画像がある場合で、現在表示中の画像の位置
				if (arrowL != null && arrowR != null && childListCount >1 ) {
					arrowL.SetActive(objId > 0);
					arrowR.SetActive((objId < childListCount - 1));
				}
				// Reaching the last page shows close; this callback never hides it again.
				if(objId >= childListCount - 1){
					SetShowClose(true);
				}
			};
		}

		if (arrowL != null) {
			GameView.UpdateButtonAction(arrowL, ()=>{
				Next(-1);
			});
		}
		if (arrowR != null) {
			GameView.UpdateButtonAction(arrowR, ()=>{
				Next(+1);
			});
		}
	}
	/// <summary>
	/// 次にページへ送る
	/// </summary>
	/// <param name="addNum">Add number.</param>
	private void Next(int addNum)
	{
		if (centerOnChild == null) {
			return;
		}
		// Assumes a page is already centered, since its transform is read without a check.
		var obj = centerOnChild.centeredObject;
		var childList = grid.GetChildList ();
		var t = obj.transform;

		int childListCount = childList.Count;
		int objId = 0;
		for(var i = 0 ;i<childListCount;i++ ){
			var item = childList [i].transform;
			if(item == t){
				objId = i;
				break;
			}
		}
		// The step is not clamped; index 0 with -1 asks GetAt for -1, and centering happens only
		// if a non-null transform comes back.
		objId += addNum;

		t = CustomList.GetAt(childList, objId);
		if (t != null) {
			centerOnChild.CenterOn (t);
		}
	}

}
