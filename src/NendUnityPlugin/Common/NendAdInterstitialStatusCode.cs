namespace NendUnityPlugin.Common
{
    /// <summary>
    /// Interstitial広告のAPIエラーについて
    /// </summary>
    public enum NendAdInterstitialStatusCode {
        /// <summary>エラーなし</summary>
        SUCCESS,

        /// <summary>発信専用SDKで対応していないフォーマットで広告を配信しようとしました</summary>
        INVALID_RESPONSE_TYPE,

        /// <summary>・広告リクエスト送信に失敗しました 　　・ネットワークが遅い状態です 　　・APIKEY、SPOTIDが間違っています</summary>
        FAILED_AD_REQUEST,

        /// <summary>広告の取得失敗 （ダウンロードした画像が取得できませんでした）</summary>
        FAILED_AD_DOWNLOAD
    }
}
