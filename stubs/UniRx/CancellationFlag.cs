// Stand-in for UniRx, inside the stand-in only: the flag a subscription's Dispose sets, which the
// work it started (a coroutine step, posted work, a delivery) checks before going on.
namespace UniRx
{
    internal sealed class CancellationFlag : System.IDisposable
    {
        public bool IsCancelled { get; private set; }

        public void Dispose()
        {
            IsCancelled = true;
        }
    }
}
