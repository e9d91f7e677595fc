/*
 * Two environment choices, Sandbox and Production; Sandbox is the default zero value.
 */
namespace com.adjust.sdk
{
    public enum AdjustEnvironment
    {
        Sandbox,
        Production
    }
}
