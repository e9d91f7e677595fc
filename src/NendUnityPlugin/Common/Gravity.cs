namespace NendUnityPlugin.Common
{
    /// <summary>
    /// バナーと情報アイコンの表示位置枠で指定する場合に使用する配置定数
    /// </summary>
    public enum Gravity {
        /// <summary>Left</summary>
        LEFT = 1,

        /// <summary>Top</summary>
        TOP = 2,

        /// <summary>Right</summary>
        RIGHT = 4,

        /// <summary>Bottom</summary>
        BOTTOM = 8,

        /// <summary>Center vertical</summary>
        CENTER_VERTICAL = 16,

        /// <summary>Center horizontal</summary>
        CENTER_HORIZONTAL = 32
    }
}
