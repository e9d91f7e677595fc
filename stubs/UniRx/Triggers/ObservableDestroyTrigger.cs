// Stand-in for UniRx (UniRx.Triggers.ObservableDestroyTrigger): the behaviour AddTo and
// OnDestroyAsObservable put on a GameObject; its OnDestroy, which the engine calls when the object
// is destroyed, disposes what was added and reports the destruction.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace UniRx.Triggers
{
    internal sealed class ObservableDestroyTrigger : MonoBehaviour
    {
        [NonSerialized] bool destroyed;
        [NonSerialized] List<IObserver<Unit>> observers;
        [NonSerialized] List<IDisposable> disposables;

        internal static ObservableDestroyTrigger Of(GameObject gameObject)
        {
            var trigger = gameObject.GetComponent<ObservableDestroyTrigger>();
            if (trigger == null) trigger = gameObject.AddComponent<ObservableDestroyTrigger>();
            return trigger;
        }

        void OnDestroy()
        {
            if (destroyed) return;
            destroyed = true;
            if (observers != null)
                foreach (var o in observers.ToArray())
                {
                    o.OnNext(default);
                    o.OnCompleted();
                }
            if (disposables != null)
                foreach (var d in disposables) d.Dispose();
        }

        internal void AddDisposableOnDestroy(IDisposable disposable)
        {
            if (destroyed)
            {
                disposable.Dispose();
                return;
            }
            (disposables ??= new List<IDisposable>()).Add(disposable);
        }

        /// <summary>Unit when the object is destroyed (at once if it already is), then the end.</summary>
        internal IObservable<Unit> OnDestroyAsObservable()
        {
            return Observable.Create<Unit>(o =>
            {
                if (destroyed)
                {
                    o.OnNext(default);
                    o.OnCompleted();
                    return Disposable.Empty;
                }
                (observers ??= new List<IObserver<Unit>>()).Add(o);
                return Disposable.Create(() => observers.Remove(o));
            });
        }
    }
}
