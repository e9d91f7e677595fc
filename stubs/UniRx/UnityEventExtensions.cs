// Stand-in for UniRx (UniRx.UnityEventExtensions): a UnityEvent as an observable; each Invoke is a
// value (Unit for an event with no argument), and disposing removes the listener.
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
                UnityAction listener = () => o.OnNext(Unit.Default);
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
    }
}
