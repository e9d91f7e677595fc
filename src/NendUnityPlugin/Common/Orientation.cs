namespace NendUnityPlugin.Common
{
    /// <summary>
    /// Video広告（プレイヤー）・アイコン広告の表示向き
    /// </summary>
    public enum Orientation {
        /// <summary>横向き</summary>
        HORIZONTAL,

        /// <summary>縦向き</summary>
        VERTICAL,

        /// <summary>広告に一任</summary>
        UNSPECIFIED
    }
}
