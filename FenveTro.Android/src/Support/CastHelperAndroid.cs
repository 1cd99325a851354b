using Android.Gms.Cast;
using Android.Gms.Cast.Framework;
using Android.Gms.Cast.Framework.Media;

namespace FenveTro.Android.Support
{
    /// <summary>
    /// Casting through Google Cast: the route button offers the cast devices; when a session starts the video is
    /// loaded on the device from the local position and the screen is told, and when it ends the screen takes over.
    /// Without a session every remote call does nothing and the position is unknown (-1).
    /// </summary>
    public class CastHelperAndroid : CastHelper, ISessionManagerListener
    {
        public CastHelperAndroid(Activity activity)
        {
            this.activity = activity;
        }

        private SessionManager Sessions => CastContext.GetSharedInstance(activity)?.SessionManager;

        /// <summary>The remote player of the connected session; null without one.</summary>
        public RemoteMediaClient RemoteMediaClient => Sessions?.CurrentCastSession is { IsConnected: true } session ? session.RemoteMediaClient : null;

        public override void SetupMediaRouteButton()
        {
            CastButtonFactory.SetUpMediaRouteButton(activity, mediaRouteButtonAndroidX);
            Sessions?.AddSessionManagerListener(this);
        }

        public override long GetRemotePlayerCurrentPosition() => RemoteMediaClient?.ApproximateStreamPosition ?? -1;

        public override long GetRemotePlayerTotalLength() => RemoteMediaClient?.StreamDuration ?? -1;

        public override void Play()
        {
            RemoteMediaClient?.Play();
            CastPlayerState = CastPlayerState.Playing;
            base.Play();
        }

        public override void Pause()
        {
            RemoteMediaClient?.Pause();
            CastPlayerState = CastPlayerState.Paused;
        }

        public override void SeekTo(long position) => RemoteMediaClient?.Seek(position);

        public override void Stop()
        {
            RemoteMediaClient?.Stop();
            CastPlayerState = CastPlayerState.Idle;
            base.Stop();
        }

        public override void Release()
        {
            Sessions?.RemoveSessionManagerListener(this);
            base.Release();
        }

        public void OnSessionStarted(CastSession session, string sessionId)
        {
            CastState = CastState.Connected;
            session.RemoteMediaClient?.Load(new MediaInfo.Builder(_contentUri).Build(), true, castHelperStateListener?.GetLocalPlayerPosition() ?? 0);
            Play();
            castHelperStateListener?.OnCastStarted();
        }

        public void OnSessionEnded(CastSession session, int error)
        {
            CastState = CastState.Disconnected;
            castHelperStateListener?.OnCastStopped(false);
        }
    }
}
