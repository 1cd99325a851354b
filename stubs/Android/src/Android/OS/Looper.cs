// Stand-in for Android.OS.Looper (Mono.Android): the UI thread's message loop. The host runs it: one thread with a
// SynchronizationContext that queues posts, so awaits in UI code come back to the UI thread as on Android.
using System;
using System.Collections.Concurrent;
using System.Threading;

namespace Android.OS
{
    public sealed class Looper : Java.Lang.Object
    {
        readonly BlockingCollection<Action> queue = new BlockingCollection<Action>();
        int pending;
        Thread thread;

        Looper()
        {
        }

        /// <summary>The UI thread's loop.</summary>
        public static Looper MainLooper { get; } = new Looper();

        public static Looper MyLooper() => MainLooper.IsCurrentThread ? MainLooper : null;

        public Thread Thread => thread;

        /// <summary>True on the UI thread (or when no UI thread runs yet, so code runs inline).</summary>
        public bool IsCurrentThread => thread == null || thread == Thread.CurrentThread;

        /// <summary>No action is queued, waiting (delayed) or running on the UI thread.</summary>
        public bool IsIdle => Volatile.Read(ref pending) == 0;

        /// <summary>Unhandled exceptions thrown on the UI thread (the host reports them).</summary>
        public event Action<Exception> UnhandledException;

        /// <summary>Runs inline on the UI thread, else queues to it.</summary>
        public void Post(Action action)
        {
            if (IsCurrentThread)
                action();
            else
                Enqueue(action);
        }

        /// <summary>Always queues, even from the UI thread.</summary>
        public void Enqueue(Action action)
        {
            Interlocked.Increment(ref pending);
            queue.Add(action);
        }

        public void PostDelayed(Action action, long delayMillis)
        {
            if (delayMillis <= 0)
            {
                Enqueue(action);
                return;
            }
            Interlocked.Increment(ref pending);
            System.Threading.Tasks.Task.Delay(TimeSpan.FromMilliseconds(delayMillis)).ContinueWith(_ =>
            {
                Enqueue(action);
                Interlocked.Decrement(ref pending);
            });
        }

        /// <summary>Starts the UI thread with its SynchronizationContext (once).</summary>
        public void Start()
        {
            if (thread != null)
                return;
            var started = new ManualResetEventSlim();
            thread = new Thread(() =>
            {
                SynchronizationContext.SetSynchronizationContext(new LooperSynchronizationContext(this));
                started.Set();
                foreach (var action in queue.GetConsumingEnumerable())
                {
                    try
                    {
                        action();
                    }
                    catch (Exception e)
                    {
                        UnhandledException?.Invoke(e);
                    }
                    finally
                    {
                        Interlocked.Decrement(ref pending);
                    }
                }
            }) { IsBackground = true, Name = "main" };
            thread.Start();
            started.Wait();
        }

        /// <summary>Runs a function on the UI thread and waits for its result.</summary>
        public T Invoke<T>(Func<T> function)
        {
            if (IsCurrentThread)
                return function();
            T result = default;
            Exception error = null;
            using var done = new ManualResetEventSlim();
            Enqueue(() =>
            {
                try
                {
                    result = function();
                }
                catch (Exception e)
                {
                    error = e;
                }
                done.Set();
            });
            done.Wait();
            if (error != null)
                System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(error).Throw();
            return result;
        }

        sealed class LooperSynchronizationContext : SynchronizationContext
        {
            readonly Looper looper;

            public LooperSynchronizationContext(Looper looper)
            {
                this.looper = looper;
            }

            public override void Post(SendOrPostCallback d, object state) => looper.Enqueue(() => d(state));

            public override void Send(SendOrPostCallback d, object state) => looper.Invoke(() => { d(state); return 0; });

            public override SynchronizationContext CreateCopy() => this;
        }
    }
}
