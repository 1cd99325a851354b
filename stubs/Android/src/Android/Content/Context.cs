// Stand-in for Mono.Android's Android.Content.Context: android.content.Context, the base of activities and services.
// All contexts of the app share the one device (Android.Runtime.AndroidDevice): its resources, files, preferences,
// activity stack and services.
using System;
using System.IO;
using Android.Runtime;

namespace Android.Content
{
    [Register("android/content/Context", DoNotGenerateAcw = true)]
    public abstract partial class Context : Java.Lang.Object
    {
        public const string AudioService = "audio";
        public const string CompanionDeviceService = "companiondevice";
        public const string ConnectivityService = "connectivity";
        public const string DownloadService = "download";
        public const string InputMethodService = "input_method";
        public const string LayoutInflaterService = "layout_inflater";
        public const string NotificationService = "notification";
        public const string UiModeService = "uimode";

        protected Context()
        {
        }

        protected Context(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        public virtual Context ApplicationContext => Android.App.Application.Context;

        public virtual Android.Content.Res.Resources Resources => AndroidDevice.Resources;

        public virtual Android.Content.Res.AssetManager Assets => AndroidDevice.Assets;

        public virtual string PackageName => AndroidDevice.PackageName;

        public virtual Android.Content.PM.PackageManager PackageManager => AndroidDevice.PackageManager;

        public virtual ContentResolver ContentResolver { get; } = new ContentResolver();

        public virtual Java.IO.File FilesDir => AndroidDevice.Folder("files");

        public virtual Java.IO.File CacheDir => AndroidDevice.Folder("cache");

        public virtual Java.IO.File GetExternalFilesDir(string type) =>
            type == null ? AndroidDevice.Folder("external") : AndroidDevice.Folder(Path.Combine("external", type));

        /// <summary>
        /// Throws for every package here, the app's own included, while Android returns a context
        /// for any installed package.
        /// </summary>
        public virtual Context CreatePackageContext(string packageName, PackageContextFlags flags) =>
            throw new Android.Content.PM.PackageManager.NameNotFoundException(packageName);

        public string GetString(int resId) => Resources.GetString(resId);

        public string GetString(int resId, params Java.Lang.Object[] formatArgs) => Resources.GetString(resId, formatArgs);

        public string GetText(int resId) => Resources.GetString(resId);

        public virtual ISharedPreferences GetSharedPreferences(string name, FileCreationMode mode) => AndroidDevice.Preferences(name);

        public virtual Android.Content.PM.Permission CheckSelfPermission(string permission) => AndroidDevice.CheckPermission(permission);

        public virtual Java.Lang.Object GetSystemService(string name) => AndroidDevice.SystemService(this, name);

        public virtual void StartActivity(Intent intent) => AndroidDevice.StartActivity(this, intent, -1);

        public virtual void StartActivity(Type type) => StartActivity(new Intent(this, type));

        public virtual ComponentName StartService(Intent service) => AndroidDevice.StartService(this, service);

        /// <summary>
        /// Passes straight to StartService here; Android also requires the started service to call
        /// StartForeground soon after.
        /// </summary>
        public virtual ComponentName StartForegroundService(Intent service) => StartService(service);

        public virtual bool StopService(Intent service) => AndroidDevice.StopService(service);

        /// <summary>No broadcasts are sent here; a sticky filter answers its last intent (the battery's: full, not charging).</summary>
        public virtual Intent RegisterReceiver(BroadcastReceiver receiver, IntentFilter filter) =>
            receiver != null ? null
            : filter?.Action == Intent.ActionBatteryChanged ? new Intent(filter.Action).PutExtra("level", 100).PutExtra("scale", 100).PutExtra("status", 3)
            : new Intent(filter?.Action);

        /// <summary>
        /// Does nothing here, while Android throws IllegalArgumentException for a receiver that was
        /// never registered.
        /// </summary>
        public virtual void UnregisterReceiver(BroadcastReceiver receiver)
        {
        }
    }

    /// <summary>A context that hands on to a base context.</summary>
    public class ContextWrapper : Context
    {
        public ContextWrapper()
        {
        }

        /// <summary>
        /// Unlike Android's ContextWrapper, which forwards each call to its base context, the
        /// inherited members here ignore BaseContext and use the shared device.
        /// </summary>
        public ContextWrapper(Context baseContext)
        {
            BaseContext = baseContext;
        }

        protected ContextWrapper(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        public Context BaseContext { get; private set; }

        protected virtual void AttachBaseContext(Context @base) => BaseContext = @base;

        internal void Attach(Context @base) => AttachBaseContext(@base);
    }

    public enum FileCreationMode
    {
        Private = 0,
    }

    [Flags]
    public enum PackageContextFlags
    {
        IncludeCode = 1,
        IgnoreSecurity = 2,
    }
}
