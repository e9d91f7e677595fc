namespace NendUnityPlugin.Common
{
    /// <summary>
    /// エラーコード定数
    /// </summary>
    public enum NendErrorCode {
        /// <summary>バナー用フレームの指定が大きすぎます</summary>
        AD_SIZE_TOO_LARGE,

        /// <summary>発信専用SDKで対応していないフォーマットで広告を配信しようとしました</summary>
        INVALID_RESPONSE_TYPE,

        /// <summary>・広告リクエスト送信に失敗しました 　　・ネットワークが遅い状態です 　　・APIKEY、SPOTIDが間違っています</summary>
        FAILED_AD_REQUEST,

        /// <summary>広告の取得失敗 （ダウンロードした画像が取得できませんでした）</summary>
        FAILED_AD_DOWNLOAD,

        /// <summary>プレハブで設定したバナーサイズと広告サーバから返ってきたサイズが異なりました</summary>
        AD_SIZE_DIFFERENCES
    }
}
