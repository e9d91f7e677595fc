/// <summary>
/// Fits a sprite (a label's background) to the label's printed size plus a margin: the same job
/// as UISpriteSize, under the name the debug warning window uses.
/// </summary>
public class FitSpriteLabel : UISpriteSize
{
}
