// Stand-in for UniRx (UniRx.Observable's operators): Where, Select, First, Take and
// ObserveOnMainThread, which hands each notification to the next Update of the frame loop.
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

        public static IObservable<TResult> Select<T, TResult>(this IObservable<T> source, Func<T, TResult> selector)
        {
            return Create<TResult>(o => source.Subscribe(new AnonymousObserver<T>(x =>
            {
                TResult result;
                try { result = selector(x); }
                catch (Exception e) { o.OnError(e); return; }
                o.OnNext(result);
            }, o.OnError, o.OnCompleted)));
        }

        /// <summary>The first value, then the end; an error if the source ends with none.</summary>
        public static IObservable<T> First<T>(this IObservable<T> source)
        {
            return Create<T>(o => source.Subscribe(new AnonymousObserver<T>(x =>
            {
                o.OnNext(x);
                o.OnCompleted();
            }, o.OnError, () => o.OnError(new InvalidOperationException("sequence is empty")))));
        }

        public static IObservable<T> Take<T>(this IObservable<T> source, int count)
        {
            if (count <= 0) return Create<T>(o => { o.OnCompleted(); return Disposable.Empty; });
            return Create<T>(o =>
            {
                int left = count;
                return source.Subscribe(new AnonymousObserver<T>(x =>
                {
                    if (left <= 0) return;
                    left--;
                    o.OnNext(x);
                    if (left == 0) o.OnCompleted();
                }, o.OnError, o.OnCompleted));
            });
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
