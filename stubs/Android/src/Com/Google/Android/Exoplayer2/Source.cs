// Stand-in for ExoPlayer 2's media sources and data sources (Com.Google.Android.Exoplayer2.Source, .Source.Hls,
// .Upstream, .Util): the factories make a source that only holds its media item. No data is fetched, so a source's
// duration is unknown (C.TimeUnset) unless the host sets DurationMs.
using Android.Content;

namespace Com.Google.Android.Exoplayer2.Source
{
    public interface IMediaSource : global::Android.Runtime.IJavaObject
    {
    }

    /// <summary>What every source here is: its media item and the duration it reports.</summary>
    public abstract class BaseMediaSource : Java.Lang.Object, IMediaSource
    {
        protected BaseMediaSource(MediaItem mediaItem)
        {
            MediaItem = mediaItem;
        }

        public MediaItem MediaItem { get; }

        /// <summary>The duration the player reports for this source (C.TimeUnset: unknown).</summary>
        public long DurationMs { get; set; } = C.TimeUnset;
    }

    public sealed class ProgressiveMediaSource : BaseMediaSource
    {
        ProgressiveMediaSource(MediaItem mediaItem) : base(mediaItem)
        {
        }

        public sealed class Factory : Java.Lang.Object
        {
            public Factory(Upstream.IDataSourceFactory dataSourceFactory)
            {
            }

            public ProgressiveMediaSource CreateMediaSource(MediaItem mediaItem) => new ProgressiveMediaSource(mediaItem);
        }
    }

    public sealed class TrackGroupArray : Java.Lang.Object
    {
        public int Length => 0;
    }
}

namespace Com.Google.Android.Exoplayer2.Source.Hls
{
    public sealed class HlsMediaSource : BaseMediaSource
    {
        HlsMediaSource(MediaItem mediaItem) : base(mediaItem)
        {
        }

        public sealed class Factory : Java.Lang.Object
        {
            public Factory(Upstream.IDataSourceFactory dataSourceFactory)
            {
            }

            public HlsMediaSource CreateMediaSource(MediaItem mediaItem) => new HlsMediaSource(mediaItem);
        }
    }
}

namespace Com.Google.Android.Exoplayer2.Upstream
{
    public interface IDataSourceFactory : global::Android.Runtime.IJavaObject
    {
    }

    public sealed class DefaultDataSourceFactory : Java.Lang.Object, IDataSourceFactory
    {
        public DefaultDataSourceFactory(Context context, string userAgent)
        {
        }
    }

    public sealed class DefaultHttpDataSource : Java.Lang.Object
    {
        public sealed class Factory : Java.Lang.Object, IDataSourceFactory
        {
            public Factory SetUserAgent(string userAgent) => this;

            public Factory SetConnectTimeoutMs(int connectTimeoutMs) => this;

            public Factory SetReadTimeoutMs(int readTimeoutMs) => this;

            public Factory SetAllowCrossProtocolRedirects(bool allowCrossProtocolRedirects) => this;
        }
    }
}

namespace Com.Google.Android.Exoplayer2.Util
{
    public static class Util
    {
        public static string GetUserAgent(Context context, string applicationName) => applicationName + " (Linux; Android) ExoPlayerLib/2.18";
    }
}
