// Stand-in for Android.OS.Environment and StatFs (Mono.Android): the device's storage folders, which live in the
// host's device folder, and their free space (the real free space of that folder's drive).
using System.IO;
using Android.Runtime;

namespace Android.OS
{
    public static class Environment
    {
        public static string DirectoryDownloads => "Download";

        public static Java.IO.File RootDirectory => AndroidDevice.Folder("system");

        public static Java.IO.File ExternalStorageDirectory => AndroidDevice.Folder("sdcard");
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
    }
}
