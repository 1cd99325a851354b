// Stand-in for Microsoft.Maui Essentials' app information (Microsoft.Maui.ApplicationModel: AppInfo, VersionTracking),
// Microsoft.Maui.Storage.FileResult and the Microsoft.Maui.Media namespace (MediaPicker).
using System.Collections.Generic;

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
        private static readonly List<string> history = new List<string>();

        public static string CurrentVersion => AppInfo.VersionString;

        /// <summary>Records the running version in the version history.</summary>
        public static void Track()
        {
            if (!history.Contains(CurrentVersion))
                history.Add(CurrentVersion);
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
