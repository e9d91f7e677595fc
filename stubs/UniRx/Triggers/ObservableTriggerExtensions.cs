// Stand-in for UniRx (UniRx.Triggers.ObservableTriggerExtensions): OnDestroyAsObservable gives Unit
// when the component's GameObject is destroyed (at once if it already is), then ends.
using System;
using UnityEngine;

namespace UniRx.Triggers
{
    public static class ObservableTriggerExtensions
    {
        public static IObservable<Unit> OnDestroyAsObservable(this Component component)
        {
            if (component == null || component.gameObject == null)
                return Observable.Create<Unit>(o => { o.OnNext(default); o.OnCompleted(); return Disposable.Empty; });
            return ObservableDestroyTrigger.Of(component.gameObject).OnDestroyAsObservable();
        }
    }
}
