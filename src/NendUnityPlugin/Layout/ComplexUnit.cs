namespace NendUnityPlugin.Layout
{
    /// <summary>
    /// バナー広告を配信する外枠サイズ（FrameLayout）の単位
    /// </summary>
    public enum ComplexUnit {
        /// <summary>dip</summary>
        DIP,

        /// <summary>px</summary>
        PX
    }
}
