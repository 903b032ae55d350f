// Stand-in of Mono.Android (the Android host), written for this project: the main thread's message loop.
// The host prepares it on its main thread (PrepareMainLooper), which then awaits continue on that thread,
// and pumps it (RunUntilIdle) after each thing it does to the screen, as Android's main looper would run.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;

namespace Android.OS
{
    public sealed partial class Looper : Java.Lang.Object
    {
        private readonly object _gate = new object();
        private readonly List<(long Due, long Order, Action Action)> _queue = new List<(long, long, Action)>();
        private readonly Stopwatch _clock = Stopwatch.StartNew();
        private long _order;

        private Looper(Thread thread)
        {
            Thread = thread;
        }

        public static Looper MainLooper { get; private set; } = new Looper(null);

        public Thread Thread { get; private set; }

        public bool IsCurrentThread => Thread == null || Thread == Thread.CurrentThread;

        public static Looper MyLooper() => MainLooper.IsCurrentThread ? MainLooper : null;

        /// <summary>Makes the calling thread the main thread: its awaits continue through this looper.</summary>
        public static void PrepareMainLooper()
        {
            MainLooper.Thread = Thread.CurrentThread;
            System.Threading.SynchronizationContext.SetSynchronizationContext(MainLooper.SynchronizationContext);
        }

        /// <summary>The context whose posts run on this looper.</summary>
        public System.Threading.SynchronizationContext SynchronizationContext => _context ??= new LooperSynchronizationContext(this);

        private System.Threading.SynchronizationContext _context;

        internal long Now => _clock.ElapsedMilliseconds;

        internal void Enqueue(Action action, long delayMillis)
        {
            lock (_gate)
            {
                _queue.Add((Now + Math.Max(0, delayMillis), _order++, action));
                Monitor.PulseAll(_gate);
            }
        }

        internal void Remove(Action action)
        {
            lock (_gate)
            {
                _queue.RemoveAll(item => item.Action == action);
            }
        }

        /// <summary>
        /// Runs the posted work on the calling (main) thread until nothing has become due for <paramref name="quietMillis"/>
        /// or <paramref name="maxMillis"/> have passed; work that is due later than the quiet spell stays queued.
        /// </summary>
        public void RunUntilIdle(int quietMillis = 300, int maxMillis = 30000)
        {
            var end = Now + maxMillis;
            var quietUntil = Now + quietMillis;
            while (Now < end)
            {
                Action next = null;
                lock (_gate)
                {
                    var index = -1;
                    for (var i = 0; i < _queue.Count; i++)
                    {
                        if (_queue[i].Due <= Now && (index < 0 || _queue[i].Due < _queue[index].Due
                            || (_queue[i].Due == _queue[index].Due && _queue[i].Order < _queue[index].Order)))
                        {
                            index = i;
                        }
                    }
                    if (index >= 0)
                    {
                        next = _queue[index].Action;
                        _queue.RemoveAt(index);
                    }
                    else if (Now >= quietUntil)
                    {
                        return;
                    }
                    else
                    {
                        Monitor.Wait(_gate, (int)Math.Max(1, Math.Min(50, quietUntil - Now)));
                    }
                }
                if (next != null)
                {
                    next();
                    quietUntil = Now + quietMillis;
                }
            }
        }

        private sealed class LooperSynchronizationContext : SynchronizationContext
        {
            private readonly Looper _looper;

            public LooperSynchronizationContext(Looper looper)
            {
                _looper = looper;
            }

            public override void Post(SendOrPostCallback d, object state) => _looper.Enqueue(() => d(state), 0);

            public override void Send(SendOrPostCallback d, object state)
            {
                if (_looper.IsCurrentThread)
                {
                    d(state);
                    return;
                }
                using var done = new ManualResetEventSlim();
                _looper.Enqueue(() => { try { d(state); } finally { done.Set(); } }, 0);
                done.Wait();
            }

            public override SynchronizationContext CreateCopy() => this;
        }
    }

    public partial class Handler : Java.Lang.Object
    {
        private readonly Looper _looper;

        public Handler() : this(Looper.MainLooper)
        {
        }

        public Handler(Looper looper)
        {
            _looper = looper ?? Looper.MainLooper;
        }

        public Looper Looper => _looper;

        public bool Post(Action action)
        {
            _looper.Enqueue(action, 0);
            return true;
        }

        public bool PostDelayed(Action action, long delayMillis)
        {
            _looper.Enqueue(action, delayMillis);
            return true;
        }

        public void RemoveCallbacks(Action action) => _looper.Remove(action);
    }
}
