// Stand-in for NGUI (UISlider): a progress bar that the player can move.
public class UISlider : UIProgressBar
{
}
