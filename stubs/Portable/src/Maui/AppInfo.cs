// Stand-in for Microsoft.Maui Essentials' app information (Microsoft.Maui.ApplicationModel: AppInfo, VersionTracking),
// Microsoft.Maui.Storage.FileResult and the Microsoft.Maui.Media namespace (MediaPicker).

namespace Microsoft.Maui.ApplicationModel
{
    public static class AppInfo
    {
        /// <summary>The app's package name.</summary>
        public static string PackageName { get; set; } = "com.fenvetro.android";

        /// <summary>The app's version (stand-in only: settable).</summary>
        public static string VersionString { get; set; } = "1.0.0";
    }

    public static class VersionTracking
    {
        public static string CurrentVersion => AppInfo.VersionString;

        /// <summary>Records the running version (stand-in only: nothing reads the history, so nothing is kept).</summary>
        public static void Track()
        {
        }
    }
}

namespace Microsoft.Maui.Storage
{
    public class FileResult
    {
        public FileResult(string fullPath)
        {
            FullPath = fullPath;
        }

        public string FullPath { get; }
    }
}

namespace Microsoft.Maui.Media
{
    public static class MediaPicker
    {
    }
}
