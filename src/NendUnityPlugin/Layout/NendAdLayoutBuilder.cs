namespace NendUnityPlugin.Layout
{
    /// <summary>
    /// ネイティブ広告のレイアウト用文字列を作製
    /// </summary>
    public interface NendAdLayoutBuilder
    {
        /// <summary>
        /// Build the layout string.
        /// </summary>
        /// <returns>The built layout string.</returns>
        string Build();
    }
}
