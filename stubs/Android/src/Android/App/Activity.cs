// Stand-in for Android.App.Activity (Mono.Android): an app screen. The device's activity stack
// (Android.Runtime.AndroidDevice) creates activities and runs their lifecycle in Android's order; the activity holds
// its window (the view tree), intent, result and state.
using System;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Runtime;
using Android.Views;

namespace Android.App
{
    [Register("android/app/Activity", DoNotGenerateAcw = true)]
    public partial class Activity : ContextThemeWrapper
    {
        Window window;

        public Activity()
        {
        }

        protected Activity(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        public Application Application { get; internal set; }

        public override Context ApplicationContext => Application ?? base.ApplicationContext;

        public Intent Intent { get; set; }

        public Window Window => window ??= new Window(this);

        public IWindowManager WindowManager { get; } = new DisplayWindowManager();

        public LayoutInflater LayoutInflater => LayoutInflater.From(this);

        public View CurrentFocus => Window.DecorView.FindFocus();

        public ScreenOrientation RequestedOrientation { get; set; }

        public bool IsFinishing { get; internal set; }

        public bool IsDestroyed { get; internal set; }

        /// <summary>Where the activity is in its lifecycle (stand-in only).</summary>
        public ActivityState State { get; internal set; }

        internal Result ResultCode { get; private set; } = Result.Canceled;

        internal Intent ResultData { get; private set; }

        /// <summary>The activity that started this one for a result, and the request code.</summary>
        internal Activity ResultTo { get; set; }

        internal int RequestCode { get; set; } = -1;

        protected virtual void OnCreate(Bundle savedInstanceState)
        {
        }

        protected virtual void OnStart()
        {
        }

        protected virtual void OnRestart()
        {
        }

        protected virtual void OnResume()
        {
        }

        protected virtual void OnPause()
        {
        }

        protected virtual void OnStop()
        {
        }

        protected virtual void OnDestroy()
        {
        }

        protected virtual void OnNewIntent(Intent intent)
        {
        }

        protected virtual void OnSaveInstanceState(Bundle outState)
        {
        }

        protected virtual void OnActivityResult(int requestCode, [GeneratedEnum] Result resultCode, Intent data)
        {
        }

        public virtual void OnRequestPermissionsResult(int requestCode, string[] permissions, [GeneratedEnum] Permission[] grantResults)
        {
        }

        public virtual void OnWindowFocusChanged(bool hasFocus)
        {
        }

        public virtual bool OnKeyDown([GeneratedEnum] Keycode keyCode, KeyEvent e)
        {
            // Back calls OnBackPressed on the key press itself here, while Android only starts
            // tracking the key on press and calls onBackPressed when it is released.
            if (keyCode != Keycode.Back)
                return false;
            OnBackPressed();
            return true;
        }

        public virtual bool OnTouchEvent(MotionEvent e) => false;

        /// <summary>
        /// Touches go straight to OnTouchEvent here and skip the window's views, whereas Android
        /// first dispatches them to the view tree and calls onTouchEvent only when no view consumes
        /// them.
        /// </summary>
        public virtual bool DispatchTouchEvent(MotionEvent ev) => OnTouchEvent(ev);

        /// <summary>The back key: finishes the activity.</summary>
        public virtual void OnBackPressed() => Finish();

        public virtual void SetContentView(int layoutResID) => Window.SetContentView(layoutResID);

        public void SetContentView(View view) => Window.SetContentView(view);

        public View FindViewById(int id) => Window.DecorView.FindViewById(id);

        public T FindViewById<T>(int id) where T : View => (T)FindViewById(id);

        /// <summary>Runs the action on the UI thread: inline when called there, else queued to it.</summary>
        public void RunOnUiThread(Action action) => Looper.MainLooper.Post(action);

        public void StartActivityForResult(Intent intent, int requestCode) => AndroidDevice.StartActivity(this, intent, requestCode);

        public void StartActivityForResult(Type activityType, int requestCode) => StartActivityForResult(new Intent(this, activityType), requestCode);

        /// <summary>
        /// This does nothing here, unlike Android, which starts the sender's activity and later
        /// delivers its result to OnActivityResult.
        /// </summary>
        public void StartIntentSenderForResult(IntentSender intent, int requestCode, Intent fillInIntent, ActivityFlags flagsMask, ActivityFlags flagsValues, int extraFlags)
        {
        }

        public void SetResult(Result resultCode) => SetResult(resultCode, null);

        public void SetResult(Result resultCode, Intent data)
        {
            ResultCode = resultCode;
            ResultData = data;
        }

        public virtual void Finish() => AndroidDevice.Finish(this);

        /// <summary>Finishes the activity this one started with the request code.</summary>
        public void FinishActivity(int requestCode) => AndroidDevice.FinishActivity(this, requestCode);

        /// <summary>Finishes this activity and every one below it in the task.</summary>
        public void FinishAffinity() => AndroidDevice.FinishAffinity(this);

        /// <summary>
        /// No transition runs here, while Android plays the given enter and exit animations.
        /// </summary>
        public void OverridePendingTransition(int enterAnim, int exitAnim)
        {
        }

        public bool RequestWindowFeature(WindowFeatures featureId) => true;

        /// <summary>
        /// This is ignored here, while Android finishes a dialog-themed activity that is touched
        /// outside its window when this is set.
        /// </summary>
        public void SetFinishOnTouchOutside(bool finish)
        {
        }

        /// <summary>Asks for permissions; the device grants each one the manifest lists.</summary>
        public void RequestPermissions(string[] permissions, int requestCode)
        {
            var results = Array.ConvertAll(permissions, CheckSelfPermission);
            Looper.MainLooper.Enqueue(() => OnRequestPermissionsResult(requestCode, permissions, results));
        }

        internal void PerformCreate(Bundle savedInstanceState) => OnCreate(savedInstanceState);

        internal virtual void PerformStart() => OnStart();

        internal void PerformRestart() => OnRestart();

        internal virtual void PerformResume() => OnResume();

        internal virtual void PerformPause() => OnPause();

        internal virtual void PerformStop() => OnStop();

        internal virtual void PerformDestroy() => OnDestroy();

        internal void PerformNewIntent(Intent intent) => OnNewIntent(intent);

        internal void PerformActivityResult(int requestCode, Result resultCode, Intent data) => OnActivityResult(requestCode, resultCode, data);

        sealed class DisplayWindowManager : Java.Lang.Object, IWindowManager
        {
            public Display DefaultDisplay { get; } = new Display();
        }
    }

    /// <summary>The lifecycle state of an activity (stand-in only).</summary>
    public enum ActivityState
    {
        Initialized,
        Created,
        Started,
        Resumed,
        Paused,
        Stopped,
        Destroyed,
    }

    public enum Result
    {
        Canceled = 0,
        FirstUser = 1,
        Ok = -1,
    }
}
