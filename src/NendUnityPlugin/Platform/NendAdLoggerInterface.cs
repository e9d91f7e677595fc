namespace NendUnityPlugin.Platform
{
    /// <summary>
    /// ロガー
    /// </summary>
    internal interface NendAdLoggerInterface
    {
			/// <summary>
			/// ロガーにログレベルを設定
			/// </summary>
			/// <param name="level">Log level.</param>
			void SetLogLevel(int level);
    }
}
