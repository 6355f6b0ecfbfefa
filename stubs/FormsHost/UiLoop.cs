// Stands in for the Xamarin.Forms platform head (Android/iOS) in a headless text host:
// the UI thread's message loop, which is also its SynchronizationContext.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;

namespace FormsHost
{
    /// <summary>
    /// The UI thread. Posted work and timer callbacks run here one at a time; an exception from
    /// any of them (also one rethrown by an async void method) is printed to stderr and ends the
    /// loop, as it ends the app on a device. Counts the async void handlers still running (OperationStarted/Completed).
    /// </summary>
    public sealed class UiLoop : SynchronizationContext
    {
        private sealed class LoopTimer
        {
            public TimeSpan Due;
            public TimeSpan Interval;
            public Func<bool> Callback;
        }

        private readonly object gate = new object();
        private readonly Queue<Action> queue = new Queue<Action>();
        private readonly List<LoopTimer> timers = new List<LoopTimer>();
        private readonly Stopwatch clock = Stopwatch.StartNew();
        private int pendingHandlers;
        private bool running = true;

        public int ThreadId { get; private set; } = -1;

        public TimeSpan Now => clock.Elapsed;

        /// <summary>When the last posted item or timer callback finished.</summary>
        public TimeSpan LastWork { get; private set; }

        public int PendingHandlers => Volatile.Read(ref pendingHandlers);

        /// <summary>An exception reached the loop and ended it.</summary>
        public bool Crashed { get; private set; }

        public bool IsLoopThread => Environment.CurrentManagedThreadId == ThreadId;

        /// <summary>Runs after every work item (the host follows page changes here).</summary>
        public Action AfterWork { get; set; }

        /// <summary>Runs whenever nothing is due (the host checks whether the UI settled).</summary>
        public Action Idle { get; set; }

        public override void Post(SendOrPostCallback d, object state) => Enqueue(() => d(state));

        public override void Send(SendOrPostCallback d, object state)
        {
            if (IsLoopThread)
            {
                d(state);
                return;
            }
            Exception error = null;
            using (var done = new ManualResetEventSlim())
            {
                Enqueue(() =>
                {
                    try { d(state); }
                    catch (Exception e) { error = e; }
                    finally { done.Set(); }
                });
                done.Wait();
            }
            if (error != null)
                throw error;
        }

        public override SynchronizationContext CreateCopy() => this;

        public override void OperationStarted() => Interlocked.Increment(ref pendingHandlers);

        public override void OperationCompleted() => Interlocked.Decrement(ref pendingHandlers);

        public void Enqueue(Action action)
        {
            lock (gate)
            {
                queue.Enqueue(action);
                Monitor.Pulse(gate);
            }
        }

        /// <summary>Calls <paramref name="callback"/> on this loop every interval while it returns true.</summary>
        public void StartTimer(TimeSpan interval, Func<bool> callback)
        {
            lock (gate)
            {
                timers.Add(new LoopTimer { Due = Now + interval, Interval = interval, Callback = callback });
                Monitor.Pulse(gate);
            }
        }

        /// <summary>Counts as work done now (the host made item views while idle).</summary>
        public void MarkWork() => LastWork = Now;

        public void Stop()
        {
            lock (gate)
            {
                running = false;
                Monitor.Pulse(gate);
            }
        }

        /// <summary>Runs the loop on the calling thread until <see cref="Stop"/>.</summary>
        public void Run()
        {
            ThreadId = Environment.CurrentManagedThreadId;
            SetSynchronizationContext(this);
            while (true)
            {
                Action work = null;
                lock (gate)
                {
                    if (!running)
                        return;
                    if (queue.Count > 0)
                        work = queue.Dequeue();
                    else
                    {
                        var timer = timers.Find(t => t.Due <= Now);
                        if (timer != null)
                        {
                            timers.Remove(timer);
                            work = () => RunTimer(timer);
                        }
                    }
                }
                if (work != null)
                {
                    Execute(work);
                    LastWork = Now;
                    Execute(AfterWork);
                    continue;
                }
                Execute(Idle);
                lock (gate)
                {
                    if (running && queue.Count == 0)
                        Monitor.Wait(gate, TimeSpan.FromMilliseconds(20));
                }
            }
        }

        private void RunTimer(LoopTimer timer)
        {
            if (!timer.Callback())
                return;
            timer.Due = Now + timer.Interval;
            lock (gate)
                timers.Add(timer);
        }

        private void Execute(Action action)
        {
            try
            {
                action?.Invoke();
            }
            catch (Exception e)
            {
                Console.Out.Flush();
                Console.Error.WriteLine("[host] the app ends: exception on the UI thread: " + e);
                Crashed = true;
                Stop();
            }
        }
    }
}
