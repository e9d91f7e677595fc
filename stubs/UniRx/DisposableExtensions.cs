// Stand-in for UniRx (UniRx.DisposableExtensions): AddTo ties a subscription to a GameObject (or a
// component's GameObject), which disposes it when destroyed.
using System;
using UniRx.Triggers;
using UnityEngine;

namespace UniRx
{
    public static class DisposableExtensions
    {
        /// <summary>Disposes it when gameObject is destroyed; at once if it already is.</summary>
        public static T AddTo<T>(this T disposable, GameObject gameObject) where T : IDisposable
        {
            if (gameObject == null)
            {
                disposable.Dispose();
                return disposable;
            }
            ObservableDestroyTrigger.Of(gameObject).AddDisposableOnDestroy(disposable);
            return disposable;
        }

        public static T AddTo<T>(this T disposable, Component component) where T : IDisposable
        {
            if (component == null)
            {
                disposable.Dispose();
                return disposable;
            }
            return AddTo(disposable, component.gameObject);
        }
    }
}
