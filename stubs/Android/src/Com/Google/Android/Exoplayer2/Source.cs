// Stand-in for ExoPlayer 2's media sources and data sources (Com.Google.Android.Exoplayer2.Source, .Source.Hls,
// .Upstream, .Util): the factories make a source that holds its media item. Nothing is decoded: a progressive source's
// duration is unknown (C.TimeUnset) unless set or read from a device file's MP4 movie header (mvhd); an HLS source over
// HTTP reads its playlist when prepared, and its duration is the sum of the segments' #EXTINF durations.
using System;
using System.Buffers.Binary;
using System.Linq;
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

        /// <summary>Reads what the player needs before it is ready (the player's Prepare calls it).</summary>
        internal virtual void Load()
        {
        }
    }

    public sealed class ProgressiveMediaSource : BaseMediaSource
    {
        ProgressiveMediaSource(MediaItem mediaItem) : base(mediaItem)
        {
        }

        /// <summary>A device file's duration from its movie header (mvhd of version 0: time scale, then duration), as ExoPlayer's MP4 extractor reads it.</summary>
        internal override void Load()
        {
            if (DurationMs != C.TimeUnset || MediaItem.Uri?.StartsWith("/") != true || !System.IO.File.Exists(MediaItem.Uri))
                return;
            var bytes = System.IO.File.ReadAllBytes(MediaItem.Uri);
            var at = bytes.AsSpan().IndexOf("mvhd"u8);
            if (at >= 0 && at + 24 <= bytes.Length && bytes[at + 4] == 0)
                DurationMs = BinaryPrimitives.ReadUInt32BigEndian(bytes.AsSpan(at + 20)) * 1000L / Math.Max(1u, BinaryPrimitives.ReadUInt32BigEndian(bytes.AsSpan(at + 16)));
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
        static readonly System.Net.Http.HttpClient http = new System.Net.Http.HttpClient { Timeout = System.TimeSpan.FromSeconds(5) };

        HlsMediaSource(MediaItem mediaItem) : base(mediaItem)
        {
        }

        /// <summary>Fetches the playlist (http or https) and sums its segments' durations; unknown when it cannot be read.</summary>
        internal override void Load()
        {
            if (DurationMs != C.TimeUnset || MediaItem.Uri?.StartsWith("http") != true)
                return;
            try
            {
                var seconds = http.GetStringAsync(MediaItem.Uri).Result.Split('\n')
                    .Where(line => line.StartsWith("#EXTINF:"))
                    .Sum(line => double.Parse(line.Substring(8).Split(',')[0], System.Globalization.CultureInfo.InvariantCulture));
                DurationMs = (long)(seconds * 1000);
            }
            catch (System.Exception)
            {
            }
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
