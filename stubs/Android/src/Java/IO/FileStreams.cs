// Stand-in for Mono.Android's Java.IO.FileInputStream / FileOutputStream and Java.Nio.Channels.FileChannel: file
// streams over real files.
using System.Threading.Tasks;

namespace Java.IO
{
    public class FileInputStream : Java.Lang.Object
    {
        readonly System.IO.FileStream stream;

        public FileInputStream(File file)
        {
            stream = System.IO.File.OpenRead(file.AbsolutePath);
        }

        public Java.Nio.Channels.FileChannel Channel => new Java.Nio.Channels.FileChannel(stream);

        public void Close() => stream.Dispose();
    }

    public class FileOutputStream : Java.Lang.Object
    {
        readonly System.IO.FileStream stream;

        public FileOutputStream(string path) : this(new File(path))
        {
        }

        public FileOutputStream(File file)
        {
            stream = System.IO.File.Create(file.AbsolutePath);
        }

        public Java.Nio.Channels.FileChannel Channel => new Java.Nio.Channels.FileChannel(stream);

        public Task WriteAsync(byte[] buffer) => stream.WriteAsync(buffer, 0, buffer.Length);

        public void Close() => stream.Dispose();
    }
}

namespace Java.Nio.Channels
{
    public class FileChannel : Java.Lang.Object
    {
        readonly System.IO.FileStream stream;

        internal FileChannel(System.IO.FileStream stream)
        {
            this.stream = stream;
        }

        public long Size() => stream.Length;

        /// <summary>Copies count bytes from position into target.</summary>
        public long TransferTo(long position, long count, FileChannel target)
        {
            // This moves the source stream's position, unlike Java's transferTo, which leaves this
            // channel's position unchanged.
            stream.Position = position;
            var buffer = new byte[count];
            int read = stream.Read(buffer, 0, (int)count);
            target.stream.Write(buffer, 0, read);
            target.stream.Flush();
            return read;
        }

        public void Close() => stream.Dispose();
    }
}
