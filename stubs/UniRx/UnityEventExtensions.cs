// Stand-in for UniRx (UniRx.UnityEventExtensions): a UnityEvent as an observable; each Invoke is a
// value (Unit for an event with no argument, a Tuple for one with three), and disposing removes the
// listener.
using System;
using UnityEngine.Events;

namespace UniRx
{
    public static class UnityEventExtensions
    {
        public static IObservable<Unit> AsObservable(this UnityEvent unityEvent)
        {
            return Observable.Create<Unit>(o =>
            {
                UnityAction listener = () => o.OnNext(default);
                unityEvent.AddListener(listener);
                return Disposable.Create(() => unityEvent.RemoveListener(listener));
            });
        }

        public static IObservable<T> AsObservable<T>(this UnityEvent<T> unityEvent)
        {
            return Observable.Create<T>(o =>
            {
                UnityAction<T> listener = x => o.OnNext(x);
                unityEvent.AddListener(listener);
                return Disposable.Create(() => unityEvent.RemoveListener(listener));
            });
        }

        public static IObservable<Tuple<T0, T1, T2>> AsObservable<T0, T1, T2>(this UnityEvent<T0, T1, T2> unityEvent)
        {
            return Observable.Create<Tuple<T0, T1, T2>>(o =>
            {
                UnityAction<T0, T1, T2> listener = (a, b, c) => o.OnNext(new Tuple<T0, T1, T2>(a, b, c));
                unityEvent.AddListener(listener);
                return Disposable.Create(() => unityEvent.RemoveListener(listener));
            });
        }
    }
}
