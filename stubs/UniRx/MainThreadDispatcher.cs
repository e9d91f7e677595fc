// Stand-in for UniRx (UniRx.MainThreadDispatcher): the hidden behaviour that runs UniRx's work on
// the engine's frame loop. It lives on a DontDestroyOnLoad object made at first need, and made
// anew when the old one is gone (Engine.Reset destroys it, and with it whatever was waiting).
// At each Update it runs the work posted since the last one, then fires each timer that is due:
// time timers by the engine's virtual clocks (Time.time, or Time.unscaledTime when they ignore the
// time scale), frame timers by the engine's frame count (Time.frameCount) from the frame they were
// made in.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace UniRx
{
    internal sealed class MainThreadDispatcher : MonoBehaviour
    {
        static MainThreadDispatcher instance;

        [NonSerialized] List<Action> posted = new List<Action>();
        [NonSerialized] List<TimerItem> timers = new List<TimerItem>();

        static MainThreadDispatcher Instance
        {
            get
            {
                if (instance == null)
                {
                    var go = new GameObject("MainThreadDispatcher");
                    DontDestroyOnLoad(go);
                    instance = go.AddComponent<MainThreadDispatcher>();
                }
                return instance;
            }
        }

        internal static void Post(Action action)
        {
            Instance.posted.Add(action);
        }

        internal static void StartCoroutineOnDispatcher(IEnumerator routine)
        {
            Instance.StartCoroutine(routine);
        }

        /// <summary>A timer on the virtual clock: first after dueSeconds, then every periodSeconds if given.</summary>
        internal static IDisposable AddTimer(IObserver<long> observer, bool unscaled, double dueSeconds, double? periodSeconds)
        {
            var d = Instance;
            var item = new TimerItem
            {
                observer = observer,
                unscaled = unscaled,
                due = Now(unscaled) + Math.Max(0, dueSeconds),
                period = periodSeconds,
            };
            d.timers.Add(item);
            return item;
        }

        /// <summary>A timer counting frames: first after dueFrames, then every periodFrames if given.</summary>
        internal static IDisposable AddFrameTimer(IObserver<long> observer, int dueFrames, int? periodFrames)
        {
            var d = Instance;
            var item = new TimerItem
            {
                observer = observer,
                frames = true,
                dueFrame = Time.frameCount + Math.Max(0, dueFrames),
                periodFrames = periodFrames,
            };
            d.timers.Add(item);
            return item;
        }

        static double Now(bool unscaled)
        {
            return unscaled ? Time.unscaledTime : Time.time;
        }

        void Update()
        {
            var work = posted;
            posted = new List<Action>();
            foreach (var action in work)
                Run(action);

            foreach (var item in timers.ToArray())
            {
                if (item.disposed) continue;
                if (item.IsDue()) Run(item.Fire);
            }
            timers.RemoveAll(t => t.disposed);
        }

        static void Run(Action action)
        {
            try
            {
                action();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
        }

        sealed class TimerItem : IDisposable
        {
            const double Epsilon = 1e-4;

            public IObserver<long> observer;
            public bool unscaled;
            public double due;
            public double? period;
            public bool frames;
            public long dueFrame;
            public int? periodFrames;
            public long count;
            public bool disposed;

            public bool IsDue()
            {
                return frames ? Time.frameCount >= dueFrame : Now(unscaled) + Epsilon >= due;
            }

            /// <summary>Fires once (at most once a frame); a one-shot timer then ends.</summary>
            public void Fire()
            {
                bool repeats = frames ? periodFrames.HasValue : period.HasValue;
                if (repeats)
                {
                    if (frames) dueFrame = Time.frameCount + Math.Max(1, periodFrames.Value);
                    else due += Math.Max(0, period.Value);
                }
                else
                {
                    disposed = true;
                }
                observer.OnNext(count++);
                if (!repeats) observer.OnCompleted();
            }

            public void Dispose()
            {
                disposed = true;
            }
        }
    }
}
