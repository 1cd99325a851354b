// Stand-in for Android.OS.Environment and StatFs (Mono.Android): the device's storage folders, which live in the
// host's device folder, and their free space (the real free space of that folder's drive).
using System.IO;

namespace Android.OS
{
    public static class Environment
    {
        public static string DirectoryDownloads => "Download";

        public static string DirectoryPictures => "Pictures";

        /// <summary>The device folder; set by the host before the app starts.</summary>
        public static string DeviceFolder { get; set; } = Path.Combine(Path.GetTempPath(), "android-device");

        public static Java.IO.File RootDirectory => Folder("system");

        public static Java.IO.File ExternalStorageDirectory => Folder("sdcard");

        public static Java.IO.File DataDirectory => Folder("data");

        internal static Java.IO.File Folder(string name)
        {
            var path = Path.Combine(DeviceFolder, name);
            Directory.CreateDirectory(path);
            return new Java.IO.File(path);
        }
    }

    public class StatFs : Java.Lang.Object
    {
        readonly DriveInfo drive;

        public StatFs(string path)
        {
            drive = new DriveInfo(Path.GetFullPath(path));
        }

        public long BlockSizeLong => 4096;

        public long AvailableBlocksLong => drive.AvailableFreeSpace / BlockSizeLong;

        public long BlockCountLong => drive.TotalSize / BlockSizeLong;
    }
}
