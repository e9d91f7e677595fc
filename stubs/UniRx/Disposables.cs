// Stand-in for UniRx (UniRx.Disposable, UniRx.CompositeDisposable): disposables that run an action
// once, and a collection of disposables disposed together.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UniRx
{
    public static class Disposable
    {
        public static readonly IDisposable Empty = new ActionDisposable(null);

        public static IDisposable Create(Action dispose)
        {
            return new ActionDisposable(dispose);
        }

        sealed class ActionDisposable : IDisposable
        {
            Action dispose;

            public ActionDisposable(Action dispose)
            {
                this.dispose = dispose;
            }

            public void Dispose()
            {
                var action = dispose;
                dispose = null;
                action?.Invoke();
            }
        }
    }

    /// <summary>Disposables disposed together; one added after Dispose is disposed at once.</summary>
    public sealed class CompositeDisposable : ICollection<IDisposable>, IDisposable
    {
        readonly List<IDisposable> items = new List<IDisposable>();

        public bool IsDisposed { get; private set; }
        public int Count => items.Count;
        public bool IsReadOnly => false;

        public void Add(IDisposable item)
        {
            if (item == null) return;
            if (IsDisposed) item.Dispose();
            else items.Add(item);
        }

        public bool Remove(IDisposable item)
        {
            if (!items.Remove(item)) return false;
            item.Dispose();
            return true;
        }

        /// <summary>Disposes and removes every item; the collection stays usable.</summary>
        public void Clear()
        {
            var old = items.ToArray();
            items.Clear();
            foreach (var item in old) item.Dispose();
        }

        public void Dispose()
        {
            if (IsDisposed) return;
            IsDisposed = true;
            Clear();
        }

        public bool Contains(IDisposable item) => items.Contains(item);
        public void CopyTo(IDisposable[] array, int arrayIndex) => items.CopyTo(array, arrayIndex);
        public IEnumerator<IDisposable> GetEnumerator() => items.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => items.GetEnumerator();
    }
}
