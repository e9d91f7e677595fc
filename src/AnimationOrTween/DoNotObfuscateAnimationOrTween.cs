/*
 * Two enums with signed values: negative means reverse, positive means forward, and zero is
 * neither.
 */
namespace AnimationOrTween
{
    [DoNotObfuscateNGUI]
    public enum Direction
    {
        Reverse = -1,
        Toggle = 0,
        Forward = 1
    }
    [DoNotObfuscateNGUI]
    public enum DisableCondition
    {
        DisableAfterReverse = -1,
        DoNotDisable = 0,
        DisableAfterForward = 1,
    }
}
