// Stand-in for UniRx (UniRx.Scheduler, UniRx.IScheduler): the main-thread schedulers, which time
// Timer and Interval on the frame loop in virtual time, scaled by Time.timeScale (MainThread) or
// not (MainThreadIgnoreTimeScale).
namespace UniRx
{
    public interface IScheduler
    {
    }

    public static class Scheduler
    {
        public static IScheduler MainThread { get; } = new MainThreadScheduler(false);
        public static IScheduler MainThreadIgnoreTimeScale { get; } = new MainThreadScheduler(true);
    }

    internal sealed class MainThreadScheduler : IScheduler
    {
        public readonly bool IgnoreTimeScale;

        public MainThreadScheduler(bool ignoreTimeScale)
        {
            IgnoreTimeScale = ignoreTimeScale;
        }
    }
}
