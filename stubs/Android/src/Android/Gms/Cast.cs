// Stand-in for Google Cast (Android.Gms.Cast, Android.Gms.Cast.Framework, Android.Gms.Cast.Framework.Media): no cast
// device is ever found, so the shared CastContext has no current session.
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
        public IList<MediaTrack> MediaTracks { get; } = new List<MediaTrack>();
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

    public sealed class SessionManager : Java.Lang.Object
    {
        /// <summary>The connected cast session: none, as no device is found.</summary>
        public CastSession CurrentCastSession => null;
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

        public void SetActiveMediaTracks(long[] trackIds)
        {
        }
    }
}
