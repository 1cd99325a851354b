// Stand-in for ExoPlayer 2's media item and the values its listener callbacks carry (MediaItem, MediaMetadata,
// DeviceInfo, PlaybackParameters, Timeline, Tracks, AudioAttributes, Metadata, CueGroup, VideoSize) and its playback
// errors. Nothing is decoded, so the values carry no data.
namespace Com.Google.Android.Exoplayer2
{
    public sealed class MediaItem : Java.Lang.Object
    {
        MediaItem(string uri)
        {
            Uri = uri;
        }

        /// <summary>The address of the media (not read).</summary>
        public string Uri { get; }

        public override string ToString() => Uri;

        public sealed class Builder : Java.Lang.Object
        {
            string uri;

            public Builder SetUri(global::Android.Net.Uri uri) => SetUri(uri?.ToString());

            public Builder SetUri(string uri)
            {
                this.uri = uri;
                return this;
            }

            public MediaItem Build() => new MediaItem(uri);
        }
    }

    public sealed class MediaMetadata : Java.Lang.Object
    {
    }

    public sealed class DeviceInfo : Java.Lang.Object
    {
    }

    public sealed class PlaybackParameters : Java.Lang.Object
    {
    }

    public abstract class Timeline : Java.Lang.Object
    {
    }

    public sealed class Tracks : Java.Lang.Object
    {
    }

    public class PlaybackException : Java.Lang.Exception
    {
        public PlaybackException(string message) : base(message)
        {
        }
    }

    public sealed class ExoPlaybackException : PlaybackException
    {
        ExoPlaybackException(string message) : base(message)
        {
        }
    }
}

namespace Com.Google.Android.Exoplayer2.Audio
{
    public sealed class AudioAttributes : Java.Lang.Object
    {
    }
}

namespace Com.Google.Android.Exoplayer2.Metadata
{
    public sealed class Metadata : Java.Lang.Object
    {
    }
}

namespace Com.Google.Android.Exoplayer2.Text
{
    public sealed class CueGroup : Java.Lang.Object
    {
    }
}

namespace Com.Google.Android.Exoplayer2.Video
{
    public sealed class VideoSize : Java.Lang.Object
    {
    }
}
