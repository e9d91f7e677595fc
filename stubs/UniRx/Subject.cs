// Stand-in for UniRx (UniRx.Subject): an observable that hands what it is given to every current
// observer. After OnCompleted or OnError, a late observer gets that end at once.
using System;
using System.Collections.Generic;

namespace UniRx
{
    public sealed class Subject<T> : IObserver<T>, IObservable<T>, IDisposable
    {
        readonly List<IObserver<T>> observers = new List<IObserver<T>>();
        bool stopped;
        Exception error;

        public bool HasObservers => observers.Count > 0;

        public void OnNext(T value)
        {
            if (stopped) return;
            foreach (var o in observers.ToArray()) o.OnNext(value);
        }

        public void OnError(Exception error)
        {
            if (stopped) return;
            stopped = true;
            this.error = error;
            var all = observers.ToArray();
            observers.Clear();
            foreach (var o in all) o.OnError(error);
        }

        public void OnCompleted()
        {
            if (stopped) return;
            stopped = true;
            var all = observers.ToArray();
            observers.Clear();
            foreach (var o in all) o.OnCompleted();
        }

        public IDisposable Subscribe(IObserver<T> observer)
        {
            if (stopped)
            {
                if (error != null) observer.OnError(error);
                else observer.OnCompleted();
                return Disposable.Empty;
            }
            observers.Add(observer);
            return Disposable.Create(() => observers.Remove(observer));
        }

        public void Dispose()
        {
            stopped = true;
            observers.Clear();
        }
    }
}
