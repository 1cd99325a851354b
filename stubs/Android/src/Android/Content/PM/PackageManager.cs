// Stand-in for Mono.Android's Android.Content.PM.PackageManager, PackageInfo, ResolveInfo and ActivityInfo: what the
// device knows about installed apps. Only this app is installed; its permissions come from its manifest.
using System.Collections.Generic;
using Android.Runtime;

namespace Android.Content.PM
{
    public class PackageManager : Java.Lang.Object
    {
        /// <summary>
        /// Permissions come whatever the flags, and Activities stays empty; Android fills each only
        /// when its flag asks.
        /// </summary>
        public virtual PackageInfo GetPackageInfo(string packageName, PackageInfoFlags flags) =>
            packageName == AndroidDevice.PackageName
                ? new PackageInfo { PackageName = packageName, RequestedPermissions = new List<string>(AndroidDevice.ManifestPermissions) }
                : throw new NameNotFoundException(packageName);

        /// <summary>No other app handles intents here.</summary>
        public virtual IList<ResolveInfo> QueryIntentActivities(Intent intent, PackageInfoFlags flags) => new List<ResolveInfo>();

        /// <summary>
        /// This intent lacks the main action and new-task flag that Android's launch intent
        /// carries.
        /// </summary>
        public virtual Intent GetLaunchIntentForPackage(string packageName) =>
            packageName == AndroidDevice.PackageName ? new Intent(Android.App.Application.Context, AndroidDevice.LauncherActivity).AddCategory(Intent.CategoryLauncher) : null;

        public class NameNotFoundException : Java.Lang.Exception
        {
            public NameNotFoundException(string name) : base(name)
            {
            }
        }
    }

    public class PackageInfo : Java.Lang.Object
    {
        public string PackageName { get; set; }

        public IList<string> RequestedPermissions { get; set; }

        public IList<ActivityInfo> Activities { get; set; } = new List<ActivityInfo>();
    }

    public class ResolveInfo : Java.Lang.Object
    {
        public ActivityInfo ActivityInfo { get; set; }
    }

    public class ActivityInfo : Java.Lang.Object
    {
        public string Name { get; set; }

        public string PackageName { get; set; }
    }

    public enum Permission
    {
        Denied = -1,
        Granted = 0,
    }

    [System.Flags]
    public enum PackageInfoFlags
    {
        Activities = 1,
        Permissions = 4096,
    }
}
