namespace NendUnityPlugin.Common
{
    /// <summary>
    /// Interstitial広告のクリック検知種別
    /// </summary>
    public enum NendAdInterstitialClickType {
        /// <summary>ダウンロード（動画プレーヤーの再生ボタンなど）</summary>
        DOWNLOAD = 0,

        /// <summary>クローズボタン</summary>
        CLOSE = 1,

        /// <summary>広告主URL</summary>
        INFORMATION = 2
    }
}
