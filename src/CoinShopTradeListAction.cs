/*
 * Declares the state of the trade list screen: the shop type shown, where the back button returns
 * to, the running list-building coroutine, and the serialized tabs, grid and currency icons. The
 * shops property rebuilds and sorts the open items for the current shop type on every read.
 * CoinShopTradeListSceneDataPack carries the requested shop type into the scene and records the
 * scene that was active when the pack was constructed.
 */
using System.Collections.Generic;
using Transition;
using UniRx;
using UnityEngine;
using System;
using UnityEngine.SceneManagement;

/// <summary>
/// コインショップ交換リスト表示
/// </summary>
public partial class CoinShopTradeListAction : CommonUIAction
{
	[SerializeField]
	private View view;
	
	/// <summary>
	/// A value of 1 sends the back button to the arena top; 0 sends it to the coin shop top.
	/// </summary>
	private int prev = 0;
	/// <summary>
	/// 0 is the coin shop, 1 the arena shop and any other value the crystal shop; it also selects
	/// the currency icon.
	/// </summary>
	private int showShopType = 0;
	
	/// <summary>
	/// Kept so that a new build or a list refresh can stop the build already running.
	/// </summary>
	private Coroutine corList_;
	
	public class CoinShopTradeListSceneDataPack : SceneDataPack
	{
		private readonly string _prevGameScenes;
		
		public CoinShopTradeListSceneDataPack(int type)
		{
			// Captured in the constructor, so the pack must be built while the previous scene is
			// still active.
			_prevGameScenes = SceneManager.GetActiveScene().name;
			Type            = type;
		}
		
		public int Type
		{
			get; set;
		}
		
		public override string PreviousGameScene
		{
			get { return _prevGameScenes; }
		}
		
		public override string[] PreviousAdditiveScene
		{
			get { return null; }
		}
	}
	
	#region FieldValues
	public override GameObject ScrollPanel
	{
		get
		{
			return CustomGameObject.FindChild(MainPanel, "ScrollPanel");
		}
	}
	/// <summary>
	/// Returns a new filtered and sorted list on each read, so code that loops over it should read
	/// it once.
	/// </summary>
	private List<MasterItemShopModel> shops
	{
		get
		{
			List<MasterItemShopModel> models = null;
			
			if (showShopType == 0)
			{
				models = MasterItemShopModels.Instance.FindAll(x => x.IsPlaceCoinShop && x.IsOpen);
			}
			else if(showShopType == 1)
			{
				models = MasterItemShopModels.Instance.FindAll(x => x.IsPlaceArenaShop && x.IsOpen);
			}
			else
			{
				models = MasterItemShopModels.Instance.FindAll(x => x.IsPlaceCrystalShop && x.IsOpen);
			}
			
			// Sellable items come first, then higher priority, then lower id. Example: priorities
			// 5 and 3 give a diff of 3 - 5 = -2, so the priority 5 item comes first; equal
			// priorities with ids 12 and 7 give 12 - 7 = 5, so id 7 comes first.
			models.Sort((x, y) => 
			            {
				if (x.CheckEnableSell != y.CheckEnableSell)
				{
					return x.CheckEnableSell ? -1 : 1;
				}
				
				int diff = y.priority - x.priority;
				return diff != 0 ? diff : x.id - y.id;
			});
			
			return models;
		}
	}
	#endregion
	#region ViewValue
	[System.Serializable]
	public class View 
	{
		/// <summary>
		/// Shown when the list has no entries.
		/// </summary>
		public GameObject none;
		public UIToggle tab1; //タブ１
		public UIToggle tab2; //タブ２
		public UIToggle tab3; //タブ３

		public UIGrid grid; //グリッド
		
		public GameObject stone; //ストーンの通貨アイコン
		public GameObject medal; //メダルの通貨アイコン
		
		public GameObject sell; //情報販売の通貨アイコン
	}
	#endregion
}
