// Stand-in for the platform's UI thread: one SynchronizationContext whose queue the host pumps, so that
// async handlers resume on the host's thread and what it shows afterwards is settled.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;

namespace Xamarin.Forms.Internals
{
    public sealed class UiThread : SynchronizationContext
    {
        readonly Queue<(SendOrPostCallback, object)> queue = new Queue<(SendOrPostCallback, object)>();
        int running;

        /// <summary>Makes a UI thread of the calling thread.</summary>
        public static UiThread Install()
        {
            var ui = new UiThread();
            SetSynchronizationContext(ui);
            return ui;
        }

        public override void Post(SendOrPostCallback d, object state)
        {
            lock (queue)
            {
                queue.Enqueue((d, state));
                Monitor.PulseAll(queue);
            }
        }

        public override void OperationStarted() => Interlocked.Increment(ref running);

        public override void OperationCompleted()
        {
            Interlocked.Decrement(ref running);
            lock (queue) Monitor.PulseAll(queue);
        }

        /// <summary>Runs the posted work until every async handler has ended or waits on a dialog.</summary>
        public void Pump(int timeoutMilliseconds = 15000)
        {
            var clock = Stopwatch.StartNew();
            while (true)
            {
                (SendOrPostCallback, object) work;
                lock (queue)
                {
                    while (queue.Count == 0)
                    {
                        if (Volatile.Read(ref running) == 0 || Dialogs.Pending.Count > 0 || clock.ElapsedMilliseconds > timeoutMilliseconds) return;
                        Monitor.Wait(queue, 50);
                    }
                    work = queue.Dequeue();
                }
                work.Item1(work.Item2);
            }
        }
    }
}
