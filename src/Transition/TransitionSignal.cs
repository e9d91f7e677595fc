/*
 * Delivers a single completion: Fire sends one value and OnCompleted to each waiting observer, and
 * a later subscriber gets both at once inside Subscribe.
 */
using System;
using System.Collections.Generic;
using UniRx;

namespace Transition
{
	/// <summary>
	/// 1度だけ起きる知らせ. 起きた後に購読しても, すぐに値を1つ送って完了する.
	/// </summary>
	class TransitionSignal : IObservable<Unit>
	{
		readonly List<IObserver<Unit>> observers = new List<IObserver<Unit>>();

		public bool IsFired { get; private set; }

		public TransitionSignal(bool fired)
		{
			IsFired = fired;
		}

		public void Fire()
		{
			if (IsFired) return;
			IsFired = true;
			// The list is copied and cleared before notifying, so an observer that disposes or
			// subscribes during OnNext does not change the list being walked.
			var list = observers.ToArray();
			observers.Clear();
			foreach (var o in list) {
				o.OnNext(default(Unit));
				o.OnCompleted();
			}
		}

		public IDisposable Subscribe(IObserver<Unit> observer)
		{
			if (IsFired) {
				observer.OnNext(default(Unit));
				observer.OnCompleted();
				// Nothing was registered, so this disposer does nothing.
				return new Subscription(null, null);
			}
			observers.Add(observer);
			return new Subscription(this, observer);
		}

		class Subscription : IDisposable
		{
			TransitionSignal signal;
			IObserver<Unit> observer;

			public Subscription(TransitionSignal signal, IObserver<Unit> observer)
			{
				this.signal = signal;
				this.observer = observer;
			}

			public void Dispose()
			{
				if (signal != null) {
					signal.observers.Remove(observer);
					signal = null;
					observer = null;
				}
			}
		}
	}
}
