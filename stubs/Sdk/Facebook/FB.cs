// Stand-in for the Facebook SDK for Unity (Facebook.Unity.FB): no Facebook service is reached.
// Nothing here initializes the SDK, so IsInitialized stays false, as it does on a device before
// FB.Init.
namespace Facebook.Unity
{
    public static class FB
    {
        public static bool IsInitialized { get; private set; }

        /// <summary>Logs an app activation event: with no service behind it, there is nothing to send.</summary>
        public static void ActivateApp()
        {
        }
    }
}
