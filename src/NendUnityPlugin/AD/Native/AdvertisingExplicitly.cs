/*
 * Four labels, PR, Sponsored, AD and Promotion, taking the default values 0 to 3.
 */
namespace NendUnityPlugin.AD.Native {
    public enum AdvertisingExplicitly
    {
	PR, Sponsored, AD, Promotion
    }
}
