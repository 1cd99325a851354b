// Stand-in for Mono.Android's Android.App.Application and Service: the app object (one per process, created by the
// host) and background services (created by Context.StartService).
using System;
using Android.Content;
using Android.OS;
using Android.Runtime;

namespace Android.App
{
    [Register("android/app/Application", DoNotGenerateAcw = true)]
    public class Application : ContextWrapper
    {
        public Application()
        {
        }

        protected Application(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        /// <summary>The running app's Application (set when the host creates it).</summary>
        public static Context Context { get; internal set; }

        public override Context ApplicationContext => this;

        public virtual void OnCreate()
        {
        }
    }

    [Register("android/app/Service", DoNotGenerateAcw = true)]
    public abstract class Service : ContextWrapper
    {
        protected Service()
        {
        }

        protected Service(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        public abstract IBinder OnBind(Intent intent);

        public virtual void OnCreate()
        {
        }

        public virtual StartCommandResult OnStartCommand(Intent intent, [GeneratedEnum] StartCommandFlags flags, int startId) => StartCommandResult.Sticky;

        public virtual void OnDestroy()
        {
        }

        /// <summary>
        /// StartForeground and StopForeground do nothing here, unlike Android, which shows the
        /// notification and moves the service into the foreground.
        /// </summary>
        public void StartForeground(int id, Notification notification)
        {
        }

        public void StartForeground(int id, Notification notification, Android.Content.PM.ForegroundService foregroundServiceType)
        {
        }

        public void StopForeground(StopForegroundFlags flags)
        {
        }

        public void StopSelf() => AndroidDevice.StopService(new Intent(this, GetType()));
    }

    public enum StartCommandResult
    {
        NotSticky = 2,
        Sticky = 1,
    }

    [Flags]
    public enum StartCommandFlags
    {
        Redelivery = 1,
        Retry = 2,
    }

    public enum StopForegroundFlags
    {
        Remove = 1,
    }
}
