public partial class CoinShopTopAction : CommonUIAction
{		
	/// <summary>
	/// ヘッダー項目名
	/// </summary>
	public override string GetTitleName()
	{
		// The title comes from the localization table, so a missing key shows whatever
		// Localization.Get returns for it.
		return  Localization.Get("CoinShopTop_CoinHeader_Title");
	}
	/// <summary>
	/// ヘッダーのバックボタンの種類
	/// </summary>
	public override int GetFooterType()
	{
		// Same footer type as the trade list screen.
		return FooterType.Shop;
	}
}
