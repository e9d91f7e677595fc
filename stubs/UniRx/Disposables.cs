// Stand-in for UniRx (UniRx.Disposable), used inside the stand-in only: disposables that run an
// action once, or nothing.
using System;

namespace UniRx
{
    internal static class Disposable
    {
        public static readonly IDisposable Empty = new ActionDisposable(null);

        public static IDisposable Create(Action dispose)
        {
            return new ActionDisposable(dispose);
        }

        sealed class ActionDisposable : IDisposable
        {
            Action dispose;

            public ActionDisposable(Action dispose)
            {
                this.dispose = dispose;
            }

            public void Dispose()
            {
                var action = dispose;
                dispose = null;
                action?.Invoke();
            }
        }
    }
}
