/*
 * Serialized view references for the coin shop top screen: four menu buttons, three stone-count
 * labels and a banner carousel, plus a banner list that the other part of the class fills on first
 * read.
 */
using UnityEngine;
using UniRx;

public partial class CoinShopTopAction : CommonUIAction
{
	[SerializeField]
	private View view;
	
	#region FieldValues
	/// <summary>
	/// Cache behind the banners property; it stays null until the first read and is then kept for
	/// the life of the component.
	/// </summary>
	private System.Collections.Generic.List<InfoHomeBannerModel> banners_;
	#endregion
	
	#region ViewValue
	[System.Serializable]
	public class View 
	{
		public GameObject stoneBuyBtn; //ストーン購入ボタン
		public GameObject itemShopBtn; //アイテムショップボタン
		public GameObject packageBuyBtn; //パッケージ購入ボタン
		public GameObject paymentBonusBtn; //課金ボーナス
		
		public UILabel infoStoneAllLabel; //情報ストーン
		public UILabel infoStonePayLabel; //情報ストーン
		public UILabel infoStoneBonusLabel; //情報ストーン
		
		public BannerActionEx bannerAction;
	}
	#endregion
}
