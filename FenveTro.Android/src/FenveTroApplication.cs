using System;
using Android.Runtime;

namespace FenveTro.Android
{
    /// <summary>
    /// The app's Application. isAppInitialized is set by SplashScreen; an activity that finds it false was restored in a
    /// new process without the start and restarts the app.
    /// </summary>
    [Application]
    public class FenveTroApplication : Application
    {
        public bool isAppInitialized;

        public FenveTroApplication(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }
    }
}
