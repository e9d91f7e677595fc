// Stand-in for UniRx (UniRx.FrameCountType): which frames the frame-counting timers count; here
// the frame loop's Update, the only kind the files use.
namespace UniRx
{
    public enum FrameCountType
    {
        Update
    }
}
