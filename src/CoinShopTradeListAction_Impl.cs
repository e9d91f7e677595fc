/*
 * Runs the trade list screen. StartInit reads the scene data to pick the shop type and back
 * destination, starts a coroutine that adds one entry per frame, and subscribes to the
 * item-executed event so the list and header refresh after a trade. Tab changes and refreshes go
 * through UpdateList, which stops any running build and reuses existing entries by index, creating
 * or hiding the difference. Closing the screen clears the shop master cache.
 */
using System.Collections;
using System.Collections.Generic;
using UniRx;
using UnityEngine;

public partial class CoinShopTradeListAction : CommonUIAction
{
	protected override void StartInit()
	{
		base.StartInit();
		
		// Without a pack, the screen opens on the coin shop and the back button returns to the
		// coin shop top.
		var data_pack = Transition.SceneLoader.PreviousSceneData as CoinShopTradeListSceneDataPack;
		
		if (data_pack != null) 
		{
			showShopType = data_pack.Type;
			
			// A previous scene whose name contains "Arena" becomes the back destination.
			if (data_pack.PreviousGameScene.Contains("Arena")) 
			{
				prev = 1;
			}
		}
		
		UpdateUI();
		
		// The subscription lives as long as this game object.
		MasterItemShopModel.callbackItemExecuteEnd.AsObservable().Subscribe(x => {
			UpdateList();
			UpdateHeader();
		}).AddTo(gameObject);
		
		// Only types 0 and 1 set a tab here; other types leave the toggles as the prefab has them.
		if (showShopType == 0) 
		{
			view.tab1.value = true;
		}
		else if (showShopType == 1) 
		{
			view.tab2.value = true;
		}
		
		onHeaderBacked = () => {
			if (prev == 1) 
			{
				GameCore.instance.StartCoroutine(GameCore.instance.LoadC<ArenaController>().Top());
			}
			else
			{
				GameCore.instance.StartCoroutine(GameCore.instance.LoadC<CoinShopController>().Top());
			}
			
		};
	}

	protected override void StartTrasitionEnd()
	{
		base.StartTrasitionEnd();
		
		var remainderTime = 60 * 60 * 24 * 30;
		
		var confirm = 
			shops.Find(x => x.endDateUnixTime < remainderTime);
		
		if (confirm != null) 
		{ 
			SoundManager.Instance.PlayUnitBattleVoice(CustomArray.GetRandom(GameSoundDefine.SaleVoices));
		}
	}
	
	public override void Close()
	{
		base.Close();
		
		MasterItemShopModels.Instance.AllClear();
	}
	
	private void UpdateUI()
	{
		// Stops a build still running, so two coroutines never add entries to the same grid.
		if (corList_ != null) 
		{
			StopCoroutine(corList_);
		}
		
		corList_ = StartCoroutine(CorCreateList());
		
		SetShowConsume(showShopType);
		
		UpdateBg();
	}
	
	private void UpdateList()
	{
		if (corList_ != null) 
		{
			StopCoroutine(corList_);			
		}
		
		// Set when any entry is created, because only then are the grid repositioned and the
		// scroll settings refreshed.
		bool flag = false;
		
		var objs = CustomGameObject.GetChilds(view.grid.gameObject);
		
		var parent = view.grid.gameObject;
		
		var list = shops;
		
		int i = 0;
		
		// Entries are reused by index. With 5 existing entries and 3 shops, entries 0-2 are
		// refilled and 3-4 hidden; with 7 shops, all 5 are refilled and 2 are created.
		for (; i < list.Count; i++) 
		{
			var obj = CustomArray.GetAt(objs , i);
			
			GameObject newObj = null;
			
			if (obj != null) 
			{
				newObj = obj.gameObject;
			}
			
			if (newObj == null) 
			{
				newObj = CoinShopTradeButton.Create (parent, list [i]);
				
				// A failed creation is skipped and the loop moves on to the next shop.
				if (newObj == null) 
				{
					continue;
				}

				flag = true;
			}
			else
			{
				newObj.SetActive(true);
				
				var act = newObj.GetComponent<CoinShopTradeButton>();
				
				act.UpdateUI(list [i]);
			}
		}
		
		if (i < objs.Length) 
		{
			for (; i < objs.Length; i++) {
				objs [i].SetActive (false);
			}
		}
		
		if (flag) 
		{
			if (view.grid != null) 
			{
				view.grid.Reposition();
			}
			
			SettingScroll();			
		}
		
		// The empty notice shows when no shops match or the grid has no children.
		SetShowNone(CustomList.IsEmpty(list) || CustomGameObject.GetChildCount(parent) == 0);
	}
	
	/// <summary>
	/// Spreads the work across frames by adding one entry per frame; the grid is repositioned after
	/// each entry, and the scroll view is reset once after the first.
	/// </summary>
	private IEnumerator CorCreateList()
	{
		if (view.grid == null) 
		{
			yield break;
		}

		var isOnce = false;
		var parent = view.grid.gameObject;
		var list = shops;
		
		for (int i = 0; i < list.Count; i++) 
		{			
			var Show = CoinShopTradeButton.Create(parent, list[i]);
			
			if (Show == null) 
			{
				continue;
			}
			
			view.grid.Reposition();
			
			if (!isOnce) 
			{
				scrollView.ResetPosition();
				isOnce = true;
			}
			
			SetShowNone(CustomList.IsEmpty(list) || CustomGameObject.GetChildCount(Objects) == 0);	
			yield return null;
		}
	}
	
	private void SetShowNone(bool isShow)
	{
		view.none.SetActive(isShow);
	}
	
	private void UpdateBg()
	{
		var atlas = GameCore.instance.CreateUIAtlas(GameUIDefine.BgShopAtlasKey);
		
		if (atlas != null) 
		{
			BgSprite.atlas = atlas;
			BgSprite.spriteName = GameUIDefine.BgSpriteKey();
		}
	}
	
	public void OnTabChange(int tabId)
	{
		// Selecting the current tab does nothing; any other tab rebuilds the list for the new
		// type.
		if (showShopType == tabId) 
		{
			return;
		}
		
		showShopType = tabId;
		
		UpdateList();
		
		SetShowConsume(showShopType);
		
		SettingScroll();
	}

	/// <summary>
	/// Shows exactly one currency icon: stone for 0, medal for 1 and the sell icon for anything
	/// else; unassigned icons are skipped.
	/// </summary>
	private void SetShowConsume(int type)
	{
		if(type == 0)
		{
			if(view.stone != null)
			{
				view.stone.SetActive(true);
			}
			if(view.medal != null)
			{
				view.medal.SetActive(false);
			}
			if(view.sell != null)
			{
				view.sell.SetActive(false);
			}
		}
		else if(type == 1)
		{
			if(view.stone != null)
			{
				view.stone.SetActive(false);
			}
			if(view.medal != null)
			{
				view.medal.SetActive(true);
			}
			if(view.sell != null)
			{
				view.sell.SetActive(false);
			}
		}
		else
		{
			if(view.stone != null)
			{
				view.stone.SetActive(false);
			}
			if(view.medal != null)
			{
				view.medal.SetActive(false);
			}
			if(view.sell != null)
			{
				view.sell.SetActive(true);
			}
		}
	}
}
