namespace NendUnityPlugin.Common
{
    /// <summary>
    /// Interstitial広告の表示結果
    /// </summary>
    public enum NendAdInterstitialShowResult {
        /// <summary>広告の表示に成功しました</summary>
        AD_SHOW_SUCCESS,

        /// <summary>広告のロードが完了していません。表示する広告が不足しています</summary>
        AD_LOAD_INCOMPLETE,

        /// <summary>広告リクエストが完了していません</summary>
        AD_REQUEST_INCOMPLETE,

        /// <summary>広告のダウンロードが完了していないです</summary>
        AD_DOWNLOAD_INCOMPLETE,

        /// <summary>広告表示条件（広告リロード間隔など）を満たしていません</summary>
        AD_FREQUENCY_NOT_RECHABLE,

        /// <summary>広告の表示をしようとしましたが、すでに広告が表示されています</summary>
        AD_SHOW_ALREADY,

        ///<summary>広告が表示できる状態にありません。時間をおいてから試してください</summary>
        AD_CANNOT_DISPLAY
    }
}
