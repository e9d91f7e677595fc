// Stand-in for UniRx (UniRx.CancellationToken): the token a coroutine made into an observable
// receives; it reads as cancelled once the subscription is disposed.
namespace UniRx
{
    public struct CancellationToken
    {
        readonly CancellationFlag flag;

        internal CancellationToken(CancellationFlag flag)
        {
            this.flag = flag;
        }

        public bool IsCancellationRequested => flag != null && flag.IsCancelled;
    }

    internal sealed class CancellationFlag : System.IDisposable
    {
        public bool IsCancelled { get; private set; }

        public void Dispose()
        {
            IsCancelled = true;
        }
    }
}
