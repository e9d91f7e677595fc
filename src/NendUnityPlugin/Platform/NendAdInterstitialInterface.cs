namespace NendUnityPlugin.Platform
{
    /// <summary>
    /// Plugin to manage the life cycle of an interstitial advertisement
    /// </summary>
    internal interface NendAdInterstitialInterface
    {
			/// <summary>
			/// Load to display the interstitial advertisement. It can be set to automatic or manual reload.
			/// </summary>
			/// <param name="apiKey">The API key.</param>
			/// <param name="spotId">The spot identifier.</param>
			/// <param name="isOutputLog">If set to <c>true</c> is output log.</param>
			void LoadInterstitialAd (string apiKey, string spotId, bool isOutputLog);
			/// <summary>
			/// display an interstitial advertisement.
			/// </summary>
			/// <param name="spotId">The spot identifier.</param>
			void ShowInterstitialAd(string spotId);
			/// <summary>
			/// You can enable or disable the auto-reload setting (default is off).
			/// </summary>
			/// <param name="enabled">If set to <c>true</c> enabled.</param>
			void SetAutoReloadEnabled(bool enabled);
			/// <summary>
			/// erase an interstitial advertisement.
			/// </summary>
			void DismissInterstitialAd();
    }
}
