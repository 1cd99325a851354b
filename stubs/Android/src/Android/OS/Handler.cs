// Stand-in for Android.OS.Handler, Looper and Message (Mono.Android): posting work to a thread's message loop. Here
// there is one loop, the UI thread's (Looper.MainLooper).
using System;

namespace Android.OS
{
    public class Handler : Java.Lang.Object
    {
        readonly Action<Message> handleMessage;

        public Handler()
        {
        }

        public Handler(Looper looper)
        {
        }

        public Handler(Action<Message> handler)
        {
            handleMessage = handler;
        }

        /// <summary>Runs the action on the UI thread: inline when called there, else queued to it.</summary>
        public bool Post(Action action)
        {
            Looper.MainLooper.Post(action);
            return true;
        }

        public bool PostDelayed(Action action, long delayMillis)
        {
            Looper.MainLooper.PostDelayed(action, delayMillis);
            return true;
        }

        public virtual void HandleMessage(Message msg) => handleMessage?.Invoke(msg);

        /// <summary>Queues the message to HandleMessage on the UI thread.</summary>
        public bool SendMessage(Message msg)
        {
            Looper.MainLooper.Enqueue(() => HandleMessage(msg));
            return true;
        }
    }

    public sealed class Message : Java.Lang.Object
    {
        public int What { get; set; }

        public Java.Lang.Object Obj { get; set; }

        public Bundle Data { get; set; } = new Bundle();
    }
}
