using System;
using System.Collections.Concurrent;
using System.Runtime.ExceptionServices;
using System.Threading;

namespace ETModel
{
    /// <summary>
    /// Runs posted callbacks on the main thread (the thread that first used Instance) when Init
    /// calls Update. Post may be called from any thread and never runs the callback itself.
    /// </summary>
    public class OneThreadSynchronizationContext : SynchronizationContext
    {
        public static OneThreadSynchronizationContext Instance { get; } = new OneThreadSynchronizationContext();

        private readonly int mainThreadId = Thread.CurrentThread.ManagedThreadId;

        private readonly ConcurrentQueue<Action> queue = new ConcurrentQueue<Action>();

        /// <summary>
        /// Runs the callbacks queued before this call began; those posted while it runs wait for
        /// the next Update. An exception in one is logged and the others still run.
        /// </summary>
        public void Update()
        {
            int count = this.queue.Count;
            for (int i = 0; i < count; i++)
            {
                Action action;
                if (!this.queue.TryDequeue(out action))
                {
                    return;
                }
                try
                {
                    action();
                }
                catch (Exception e)
                {
                    Log.Error(e);
                }
            }
        }

        public override void Post(SendOrPostCallback callback, object state)
        {
            this.queue.Enqueue(() => callback(state));
        }

        /// <summary>
        /// On the main thread the callback runs at once; another thread queues it and waits until
        /// an Update has run it.
        /// </summary>
        public override void Send(SendOrPostCallback callback, object state)
        {
            if (Thread.CurrentThread.ManagedThreadId == this.mainThreadId)
            {
                callback(state);
                return;
            }

            Exception error = null;
            using (ManualResetEventSlim done = new ManualResetEventSlim(false))
            {
                this.queue.Enqueue(() =>
                {
                    try
                    {
                        callback(state);
                    }
                    catch (Exception e)
                    {
                        error = e;
                    }
                    finally
                    {
                        done.Set();
                    }
                });
                done.Wait();
            }
            if (error != null)
            {
                ExceptionDispatchInfo.Capture(error).Throw();
            }
        }

        /// <summary>
        /// There is one main thread, so the copy is this context.
        /// </summary>
        public override SynchronizationContext CreateCopy()
        {
            return this;
        }
    }
}
