// Stand-in for UniRx (UniRx.Observable's operators): Where, and ObserveOnMainThread, which hands
// each notification to the next Update of the frame loop.
using System;

namespace UniRx
{
    public static partial class Observable
    {
        public static IObservable<T> Where<T>(this IObservable<T> source, Func<T, bool> predicate)
        {
            return Create<T>(o => source.Subscribe(new AnonymousObserver<T>(x =>
            {
                bool pass;
                try { pass = predicate(x); }
                catch (Exception e) { o.OnError(e); return; }
                if (pass) o.OnNext(x);
            }, o.OnError, o.OnCompleted)));
        }

        /// <summary>Delivers each notification at the frame loop's next Update, in order.</summary>
        public static IObservable<T> ObserveOnMainThread<T>(this IObservable<T> source)
        {
            return Create<T>(o =>
            {
                var flag = new CancellationFlag();
                var subscription = source.Subscribe(new AnonymousObserver<T>(
                    x => MainThreadDispatcher.Post(() => { if (!flag.IsCancelled) o.OnNext(x); }),
                    e => MainThreadDispatcher.Post(() => { if (!flag.IsCancelled) o.OnError(e); }),
                    () => MainThreadDispatcher.Post(() => { if (!flag.IsCancelled) o.OnCompleted(); })));
                return Disposable.Create(() =>
                {
                    flag.Dispose();
                    subscription.Dispose();
                });
            });
        }
    }
}
