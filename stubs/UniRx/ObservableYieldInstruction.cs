// Stand-in for UniRx (UniRx.ObservableYieldInstruction): what ToYieldInstruction gives, a nested
// coroutine for the engine that waits a frame at a time until the observable ends, then ends
// itself; an error is thrown into the waiting coroutine.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.ExceptionServices;

namespace UniRx
{
    public class ObservableYieldInstruction<T> : IEnumerator<T>
    {
        readonly IDisposable subscription;
        bool done;
        Exception error;

        internal ObservableYieldInstruction(IObservable<T> source)
        {
            subscription = source.Subscribe(new AnonymousObserver<T>(
                x => { },
                e => { error = e; done = true; },
                () => done = true));
        }

        public T Current => default;
        object IEnumerator.Current => null;

        public bool MoveNext()
        {
            if (!done) return true;
            if (error != null) ExceptionDispatchInfo.Capture(error).Throw();
            return false;
        }

        public void Reset()
        {
        }

        public void Dispose()
        {
            subscription.Dispose();
        }
    }
}
