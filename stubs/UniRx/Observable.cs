// Stand-in for UniRx (UniRx.Observable): observables that run on the engine's frame loop in
// virtual time, through the hidden MainThreadDispatcher. Timers and intervals count the
// engine's clock (Time.time, or Time.unscaledTime for MainThreadIgnoreTimeScale) and frame
// timers count frames; coroutines run on the dispatcher; Start runs its work at the next Update.
// Nothing here reads the wall clock or starts a thread.
using System;
using System.Collections;

namespace UniRx
{
    public static partial class Observable
    {
        internal static IObservable<T> Create<T>(Func<IObserver<T>, IDisposable> subscribe)
        {
            return new AnonymousObservable<T>(subscribe);
        }

        // ---- time

        /// <summary>0 once dueTime has passed on the main-thread clock, then the end.</summary>
        public static IObservable<long> Timer(TimeSpan dueTime)
        {
            return Timer(dueTime, Scheduler.MainThread);
        }

        public static IObservable<long> Timer(TimeSpan dueTime, IScheduler scheduler)
        {
            bool unscaled = IgnoresTimeScale(scheduler);
            return Create<long>(o => MainThreadDispatcher.AddTimer(o, unscaled, dueTime.TotalSeconds, null));
        }

        /// <summary>0, 1, 2... every period on the main-thread clock, the first after one period.</summary>
        public static IObservable<long> Interval(TimeSpan period)
        {
            return Interval(period, Scheduler.MainThread);
        }

        public static IObservable<long> Interval(TimeSpan period, IScheduler scheduler)
        {
            bool unscaled = IgnoresTimeScale(scheduler);
            return Create<long>(o => MainThreadDispatcher.AddTimer(o, unscaled, period.TotalSeconds, period.TotalSeconds));
        }

        static bool IgnoresTimeScale(IScheduler scheduler)
        {
            return scheduler is MainThreadScheduler main && main.IgnoreTimeScale;
        }

        /// <summary>0 after dueFrameCount frames, then the end.</summary>
        public static IObservable<long> TimerFrame(int dueFrameCount, FrameCountType frameCountType = FrameCountType.Update)
        {
            return Create<long>(o => MainThreadDispatcher.AddFrameTimer(o, dueFrameCount, null));
        }

        /// <summary>0, 1, 2... every intervalFrameCount frames.</summary>
        public static IObservable<long> IntervalFrame(int intervalFrameCount, FrameCountType frameCountType = FrameCountType.Update)
        {
            return Create<long>(o => MainThreadDispatcher.AddFrameTimer(o, intervalFrameCount, intervalFrameCount));
        }

        /// <summary>0, 1, 2... at every frame's Update after the subscription.</summary>
        public static IObservable<long> EveryUpdate()
        {
            return Create<long>(o => MainThreadDispatcher.AddFrameTimer(o, 1, 1));
        }

        // ---- work

        /// <summary>Runs action at the next Update of the frame loop, then gives Unit and ends.</summary>
        public static IObservable<Unit> Start(Action action)
        {
            return Start(() =>
            {
                action();
                return default(Unit);
            });
        }

        /// <summary>Runs function at the next Update of the frame loop, then gives its result and ends.</summary>
        public static IObservable<T> Start<T>(Func<T> function)
        {
            return Create<T>(o =>
            {
                var flag = new CancellationFlag();
                MainThreadDispatcher.Post(() =>
                {
                    if (flag.IsCancelled) return;
                    T result;
                    try { result = function(); }
                    catch (Exception e) { o.OnError(e); return; }
                    o.OnNext(result);
                    o.OnCompleted();
                });
                return flag;
            });
        }

        // ---- coroutines

        /// <summary>
        /// Runs the coroutine on the dispatcher; Unit when it ends (and at every yield when
        /// publishEveryYield), then the end. Disposing stops it at its next step.
        /// </summary>
        public static IObservable<Unit> FromCoroutine(Func<IEnumerator> coroutine, bool publishEveryYield = false)
        {
            return Create<Unit>(o =>
            {
                var flag = new CancellationFlag();
                MainThreadDispatcher.StartCoroutineOnDispatcher(RunCoroutine(coroutine(), o, flag, publishEveryYield));
                return flag;
            });
        }

        static IEnumerator RunCoroutine(IEnumerator routine, IObserver<Unit> observer, CancellationFlag flag, bool publishEveryYield)
        {
            while (!flag.IsCancelled)
            {
                object current;
                try
                {
                    if (!routine.MoveNext()) break;
                    current = routine.Current;
                }
                catch (Exception e)
                {
                    observer.OnError(e);
                    yield break;
                }
                if (publishEveryYield) observer.OnNext(default);
                yield return current;
            }
            if (flag.IsCancelled) yield break;
            if (!publishEveryYield) observer.OnNext(default);
            observer.OnCompleted();
        }

        /// <summary>
        /// Runs the coroutine on the dispatcher and gives each value of type T it yields, then the
        /// end. A null yield waits a frame (when nullAsNextUpdate); any other yield (a nested
        /// coroutine, a yield instruction, a web request) is awaited as the engine awaits it.
        /// </summary>
        public static IObservable<T> FromCoroutineValue<T>(Func<IEnumerator> coroutine, bool nullAsNextUpdate = true)
        {
            return FromCoroutineValue<T>(_ => coroutine(), nullAsNextUpdate);
        }

        public static IObservable<T> FromCoroutineValue<T>(Func<CancellationToken, IEnumerator> coroutine, bool nullAsNextUpdate = true)
        {
            return Create<T>(o =>
            {
                var flag = new CancellationFlag();
                MainThreadDispatcher.StartCoroutineOnDispatcher(RunCoroutineValue(coroutine(default), o, flag, nullAsNextUpdate));
                return flag;
            });
        }

        static IEnumerator RunCoroutineValue<T>(IEnumerator routine, IObserver<T> observer, CancellationFlag flag, bool nullAsNextUpdate)
        {
            while (!flag.IsCancelled)
            {
                object current;
                try
                {
                    if (!routine.MoveNext()) break;
                    current = routine.Current;
                }
                catch (Exception e)
                {
                    observer.OnError(e);
                    yield break;
                }
                if (current is T value)
                {
                    observer.OnNext(value);
                }
                else if (current == null && !nullAsNextUpdate)
                {
                    observer.OnNext(default);
                }
                else
                {
                    yield return current;
                }
            }
            if (!flag.IsCancelled) observer.OnCompleted();
        }

        // ---- waiting in a coroutine

        /// <summary>A yield instruction that waits until the observable ends.</summary>
        public static ObservableYieldInstruction<T> ToYieldInstruction<T>(this IObservable<T> source)
        {
            return new ObservableYieldInstruction<T>(source);
        }
    }
}
