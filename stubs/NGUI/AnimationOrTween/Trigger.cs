// Stand-in for NGUI (AnimationOrTween.Trigger): the events that make a UIPlayTween play.
namespace AnimationOrTween
{
    [DoNotObfuscateNGUI]
    public enum Trigger
    {
        OnClick,
        OnPress,
        OnPressTrue,
        OnPressFalse,
    }
}
