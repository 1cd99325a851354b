// Stand-in for Google Cast (Android.Gms.Cast, Android.Gms.Cast.Framework, Android.Gms.Cast.Framework.Media): no cast
// device is ever found, so the shared CastContext has no current session, no session starts and the route button
// stays hidden.
using System.Collections.Generic;
using Android.Content;

namespace Android.Gms.Cast
{
    public sealed class MediaTrack : Java.Lang.Object
    {
        public const int TypeText = 1;

        public long Id { get; set; }

        public string Name { get; set; }

        public int Type { get; set; }
    }

    public sealed class MediaInfo : Java.Lang.Object
    {
        MediaInfo(string contentId)
        {
            ContentId = contentId;
        }

        public string ContentId { get; }

        public IList<MediaTrack> MediaTracks { get; } = new List<MediaTrack>();

        public sealed class Builder : Java.Lang.Object
        {
            readonly string contentId;

            public Builder(string contentId)
            {
                this.contentId = contentId;
            }

            public MediaInfo Build() => new MediaInfo(contentId);
        }
    }
}

namespace Android.Gms.Cast.Framework
{
    public sealed class CastContext : Java.Lang.Object
    {
        static readonly CastContext shared = new CastContext();

        CastContext()
        {
        }

        public static CastContext GetSharedInstance(Context context) => shared;

        public SessionManager SessionManager { get; } = new SessionManager();
    }

    /// <summary>Offers the cast devices on a route button: none are found, so the button stays hidden.</summary>
    public static class CastButtonFactory
    {
        public static void SetUpMediaRouteButton(Context context, AndroidX.MediaRouter.App.MediaRouteButton mediaRouteButton)
        {
            mediaRouteButton.Visibility = Android.Views.ViewStates.Gone;
        }
    }

    /// <summary>Hears cast sessions start and end (every callback has an empty default body).</summary>
    public interface ISessionManagerListener : Android.Runtime.IJavaObject
    {
        void OnSessionStarted(CastSession session, string sessionId) { }
        void OnSessionEnded(CastSession session, int error) { }
    }

    public sealed class SessionManager : Java.Lang.Object
    {
        /// <summary>The connected cast session: none, as no device is found.</summary>
        public CastSession CurrentCastSession => null;

        /// <summary>Listens for sessions; none starts here.</summary>
        public void AddSessionManagerListener(ISessionManagerListener listener)
        {
        }

        public void RemoveSessionManagerListener(ISessionManagerListener listener)
        {
        }
    }

    public sealed class CastSession : Java.Lang.Object
    {
        CastSession()
        {
        }

        public bool IsConnected => false;

        public Media.RemoteMediaClient RemoteMediaClient => null;
    }
}

namespace Android.Gms.Cast.Framework.Media
{
    public sealed class RemoteMediaClient : Java.Lang.Object
    {
        RemoteMediaClient()
        {
        }

        public MediaInfo MediaInfo => null;

        public long ApproximateStreamPosition => 0;

        public long StreamDuration => 0;

        public void Load(MediaInfo mediaInfo, bool autoplay, long playPosition)
        {
        }

        public void Play()
        {
        }

        public void Pause()
        {
        }

        public void Stop()
        {
        }

        public void Seek(long position)
        {
        }

        public void SetActiveMediaTracks(long[] trackIds)
        {
        }
    }
}
