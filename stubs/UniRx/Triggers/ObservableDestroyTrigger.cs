// Stand-in for UniRx (UniRx.Triggers.ObservableDestroyTrigger): the behaviour AddTo and
// OnDestroyAsObservable put on a GameObject; its OnDestroy, which the engine calls when the object
// is destroyed, disposes what was added and reports the destruction.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace UniRx.Triggers
{
    public class ObservableDestroyTrigger : MonoBehaviour
    {
        [NonSerialized] bool destroyed;
        [NonSerialized] Subject<Unit> onDestroy;
        [NonSerialized] CompositeDisposable disposables;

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
            onDestroy?.OnNext(Unit.Default);
            onDestroy?.OnCompleted();
            disposables?.Dispose();
        }

        internal void AddDisposableOnDestroy(IDisposable disposable)
        {
            if (destroyed)
            {
                disposable.Dispose();
                return;
            }
            (disposables ??= new CompositeDisposable()).Add(disposable);
        }

        internal IObservable<Unit> OnDestroyAsObservable()
        {
            if (destroyed) return Observable.Create<Unit>(o => { o.OnNext(Unit.Default); o.OnCompleted(); return Disposable.Empty; });
            return onDestroy ??= new Subject<Unit>();
        }
    }
}
