// Stand-in for Mono.Android's Java.IO.File: a path in the device's file system (a real file here).
namespace Java.IO
{
    public class File : Java.Lang.Object
    {
        public File(string path)
        {
            AbsolutePath = System.IO.Path.GetFullPath(path);
        }

        public File(string parent, string child) : this(System.IO.Path.Combine(parent, child))
        {
        }

        public File(File parent, string child) : this(parent.AbsolutePath, child)
        {
        }

        public static string Separator => "/";

        public string AbsolutePath { get; }

        public string Path => AbsolutePath;

        public string Name => System.IO.Path.GetFileName(AbsolutePath);

        public bool IsDirectory => System.IO.Directory.Exists(AbsolutePath);

        public bool Exists() => System.IO.File.Exists(AbsolutePath) || IsDirectory;

        public long Length() => System.IO.File.Exists(AbsolutePath) ? new System.IO.FileInfo(AbsolutePath).Length : 0;

        public bool Mkdirs() => System.IO.Directory.CreateDirectory(AbsolutePath).Exists;

        public bool Delete()
        {
            if (IsDirectory)
                System.IO.Directory.Delete(AbsolutePath);
            else if (System.IO.File.Exists(AbsolutePath))
                System.IO.File.Delete(AbsolutePath);
            else
                return false;
            return true;
        }

        public override string ToString() => AbsolutePath;
    }
}
