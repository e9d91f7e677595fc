// Stand-in for UniRx: the plumbing under its observables. An observable made here delivers to its
// observer until the first OnError or OnCompleted, or until its subscription is disposed, and then
// lets go of its source.
using System;
using System.Runtime.ExceptionServices;

namespace UniRx
{
    internal sealed class AnonymousObservable<T> : IObservable<T>
    {
        readonly Func<IObserver<T>, IDisposable> subscribe;

        public AnonymousObservable(Func<IObserver<T>, IDisposable> subscribe)
        {
            this.subscribe = subscribe;
        }

        public IDisposable Subscribe(IObserver<T> observer)
        {
            var sink = new Sink<T>(observer);
            sink.SetUpstream(subscribe(sink));
            return sink;
        }
    }

    /// <summary>Stands between a source and its observer: stops at the first end or on Dispose.</summary>
    internal sealed class Sink<T> : IObserver<T>, IDisposable
    {
        IObserver<T> observer;
        IDisposable upstream;
        bool stopped;

        public Sink(IObserver<T> observer)
        {
            this.observer = observer;
        }

        public void SetUpstream(IDisposable disposable)
        {
            if (stopped) disposable?.Dispose();
            else upstream = disposable;
        }

        public void OnNext(T value)
        {
            if (!stopped) observer.OnNext(value);
        }

        public void OnError(Exception error)
        {
            if (stopped) return;
            var target = observer;
            Dispose();
            target.OnError(error);
        }

        public void OnCompleted()
        {
            if (stopped) return;
            var target = observer;
            Dispose();
            target.OnCompleted();
        }

        public void Dispose()
        {
            stopped = true;
            var disposable = upstream;
            upstream = null;
            disposable?.Dispose();
        }
    }

    internal sealed class AnonymousObserver<T> : IObserver<T>
    {
        readonly Action<T> onNext;
        readonly Action<Exception> onError;
        readonly Action onCompleted;

        public AnonymousObserver(Action<T> onNext, Action<Exception> onError, Action onCompleted)
        {
            this.onNext = onNext;
            this.onError = onError;
            this.onCompleted = onCompleted;
        }

        public void OnNext(T value) => onNext?.Invoke(value);

        public void OnError(Exception error)
        {
            if (onError != null) onError(error);
            else ExceptionDispatchInfo.Capture(error).Throw();
        }

        public void OnCompleted() => onCompleted?.Invoke();
    }
}
