/// <summary>
/// CommonUIのImplementation
/// </summary>
public partial class CoinShopTradeListAction : CommonUIAction
{		
	/// <summary>
	/// ヘッダー項目名
	/// </summary>
	public override string GetTitleName()
	{
		// Key for the trade list title in the localization table.
		return  Localization.Get("CoinShopTradeList_CoinHeader_Title");
	}
	/// <summary>
	/// ヘッダーのバックボタンの種類
	/// </summary>
	public override int GetFooterType()
	{
		return FooterType.Shop;
	}
}
