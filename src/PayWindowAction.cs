/*
 * Lists the open stone products as buttons in a scrolling grid, adding one per frame. On each
 * completed payment, the window destroys itself and builds a fresh copy at the same depth and
 * type, opens the payment rank window and plays a purchase voice. The static isPlayVoice flag lets
 * the sale voice play on a normal open but skips it on that rebuild. Closing with NG clears the
 * stone master cache and, for type 1, starts the quiz battle revive confirmation.
 */
using UnityEngine;
using UniRx;
using Battle;
using System;
using System.Collections;
using System.Collections.Generic;

public class PayWindowAction : CommonWindowAction
{	
	/// <summary>
	/// payment_type of a purchase: 1 stones from the shop's buttons, 2 a package, 3 stones bought
	/// from a web page.
	/// </summary>
	public enum PaymentType
	{
		Stone = 1,
		Package = 2,
		SubStone = 3,
	}

	[SerializeField]
	private UIGrid grid;
	[SerializeField]
	private UIScrollView scrollView;

	/// <summary>
	/// A value of 1 makes the NG close start the quiz battle revive confirmation; it is kept across
	/// ReCreate.
	/// </summary>
	private int type;
		
	private int _depth; //再生成用
	
	public static GameObject Create(int depth, int type = 0)
	{
		// シーンのセット
		var newObj = GameView.CreateObject(
			"UI/Window/ShopWindow",
			GameCore.instance.Main);
		
		// アクティブ化
		var newAct = CustomGameObject.AddComponentSafe<PayWindowAction>(newObj);
		
		// 深度の変更
		GameView.SetUIPanelDepthAll(newObj, depth);
		
		newAct.type = type;
		
		newAct._depth = depth;
		
		newAct.OnStartAct.AddListener(
			() => {
			newAct.Init();
		}
		);
		
		newAct.PlayWindow();
		
		return newObj;
	}	
	
	protected override string ButtonTextOK
	{
		get
		{
			return string.Empty;
		}
	}
	
	protected override string ButtonTextNG
	{
		get
		{
			return string.Empty;
		}
	}
	
	public override void Init()
	{
		base.Init();
		
		UpdateListUI();
		
		// Tied to this game object, so the subscription ends when ReCreate destroys it, and the
		// new copy subscribes again in its own Init.
		GameCore.instance.LoadC<CoinController>().OnPayComplete.AsObservable().Subscribe (x => {
			ReCreate();
			// Item1 and Item3 of the completion event are passed to the rank window.
			GameCore.instance.StartCoroutine(GameCore.instance.LoadC<CoinController>().PaymentRankWindow(x.Item1, x.Item3));
			
			SoundManager.Instance.PlayUnitBattleVoice(CustomArray.GetRandom(GameSoundDefine.ItemBuyVoices));
		}).AddTo(gameObject);
		
		// The sale voice plays when any open product has end-date text, unless this Init comes
		// from a ReCreate.
		if (isPlayVoice) 
		{
			var saleModel = ShopItems.Find(x => !CustomString.IsNullOrEmpty(x.GetEndDateText()));
			
			if (saleModel != null) 
			{
				SoundManager.Instance.PlayUnitBattleVoice(CustomArray.GetRandom(GameSoundDefine.SaleVoices));
			}
		}
		
		// Reset so that the next window opened normally plays the sale voice again.
		isPlayVoice = true;
		
		// OK is hidden and NG is moved to the center, leaving one close button.
		ButtonOK.gameObject.SetActive(false);
		ButtonNG.transform.localPosition = Vector3.zero;
	}
	
	private List<MasterStoneModel> ShopItems
	{
		get
		{
			return MasterStoneModels.Instance.Shops.FindAll (x => x.IsOpen);
		}
	}
	
	protected void UpdateListUI()
	{
		StartCoroutine(CorList());
	}

	/// <summary>
	/// i counts the created buttons, so the scroll view is reset only after the first one.
	/// </summary>
	IEnumerator CorList()
	{		
		var i = 0;
		var parent = grid.gameObject;

		foreach (MasterStoneModel stone in ShopItems)
		{
			CoinButtonAction.Create(parent, stone);
			i++;
			
			if (i == 1) 
			{
				scrollView.ResetPosition(); 
			}
			
			grid.Reposition();
			
			yield return null;
		}
		
		yield return null;
	}	
	
	public override void ActionOK()
	{
		GameCore.instance.ActiveClick(false);
		GameCore.instance.StartCoroutine(GameCore.instance.LoadC<MenuController>().Commerce());
	}
	
	public override void ActionNG()
	{
		if (type == 1) 
		{
			GameCore.instance.StartCoroutine(GameCore.instance.LoadC<QuizBattleController>().ConfirmRevive());			
		}
		
		MasterStoneModels.Instance.AllClear();
		Destroy(gameObject);
	}
	
	/// <summary>
	/// isPlayVoice is cleared before Create, and the new window's Init reads it later when it
	/// starts, so the rebuilt window plays no sale voice.
	/// </summary>
	public void ReCreate()
	{
		Destroy(gameObject);
		isPlayVoice = false;
		Create(_depth, type);
	}
	
	/// <summary>
	/// Shared by all instances; ReCreate clears it and Init sets it again.
	/// </summary>
	public static bool isPlayVoice = true;
}
