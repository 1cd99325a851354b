// Stand-in for FFImageLoading (FFImageLoading, .Work, .Cross, .Config, .Cache, .Views, .Transformations): nothing is
// fetched or decoded. Loading an image into a view sets a drawable that names its source (the URL, the file, or the
// error placeholder when a file or stream is missing); the disk cache is empty.
using System;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using Android.Content;
using Android.Graphics.Drawables;
using Android.Util;
using Android.Widget;

namespace FFImageLoading
{
    public sealed class ImageService
    {
        ImageService()
        {
        }

        public static ImageService Instance { get; } = new ImageService();

        public Config.Configuration Config { get; } = new Config.Configuration();

        public Work.TaskParameter LoadUrl(string url) => new Work.TaskParameter(url, () => true);

        public Work.TaskParameter LoadFile(string filepath) => new Work.TaskParameter(filepath, () => File.Exists(filepath));

        public Work.TaskParameter LoadStream(Func<CancellationToken, Task<Stream>> stream) =>
            new Work.TaskParameter("stream", () => stream(CancellationToken.None).GetAwaiter().GetResult() != null);
    }
}

namespace FFImageLoading.Config
{
    public sealed class Configuration
    {
        public Cache.IDiskCache DiskCache { get; } = new Cache.EmptyDiskCache();
    }
}

namespace FFImageLoading.Cache
{
    public interface IDiskCache
    {
        Task<Stream> TryGetStreamAsync(string key);
    }

    sealed class EmptyDiskCache : IDiskCache
    {
        public Task<Stream> TryGetStreamAsync(string key) => Task.FromResult<Stream>(null);
    }
}

namespace FFImageLoading.Work
{
    public enum ImageSource
    {
        Filepath,
        CompiledResource,
    }

    /// <summary>One image load: its source and placeholders, run by Into.</summary>
    public sealed class TaskParameter
    {
        readonly string source;
        readonly Func<bool> exists;
        string errorPlaceholder;

        internal TaskParameter(string source, Func<bool> exists)
        {
            this.source = source;
            this.exists = exists;
        }

        public TaskParameter DownSample(int width = 0, int height = 0, bool allowUpscale = false) => this;

        public TaskParameter LoadingPlaceholder(string path, ImageSource source = ImageSource.Filepath) => this;

        public TaskParameter ErrorPlaceholder(string path, ImageSource source = ImageSource.Filepath)
        {
            errorPlaceholder = path;
            return this;
        }

        /// <summary>Shows the image on the view (or the error placeholder when the source is missing).</summary>
        public void Into(ImageView imageView) => imageView.SetImageDrawable(new LoadedDrawable(exists() ? source : errorPlaceholder));

        /// <summary>What an image view shows once an image is loaded: the name of its source.</summary>
        public sealed class LoadedDrawable : Drawable
        {
            internal LoadedDrawable(string source)
            {
                Source = source;
            }

            public string Source { get; }

            public override string ToString() => Source;
        }
    }
}

namespace FFImageLoading.Cross
{
    /// <summary>An image view that loads the image its ImagePath names.</summary>
    public class MvxCachedImageView : ImageView
    {
        string imagePath;

        public MvxCachedImageView(Context context) : base(context)
        {
        }

        public MvxCachedImageView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        public string ImagePath
        {
            get => imagePath;
            set
            {
                imagePath = value;
                if (string.IsNullOrEmpty(value))
                    SetImageDrawable(null);
                else if (value.Contains("://"))
                    ImageService.Instance.LoadUrl(value).Into(this);
                else
                    ImageService.Instance.LoadFile(value).Into(this);
            }
        }
    }
}

namespace FFImageLoading.Views
{
    public class ImageViewAsync : ImageView
    {
        public ImageViewAsync(Context context) : base(context)
        {
        }
    }
}

namespace FFImageLoading.Transformations
{
    public sealed class CircleTransformation
    {
    }
}
