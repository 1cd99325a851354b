using System;
using System.Threading;
using Android.Content.PM;
using Android.OS;
using Android.Views;
using AndroidX.MediaRouter.App;
using Com.Google.Android.Exoplayer2;
using Com.Google.Android.Exoplayer2.Source;
using Com.Google.Android.Exoplayer2.Source.Hls;
using Com.Google.Android.Exoplayer2.UI;
using Com.Google.Android.Exoplayer2.Upstream;
using FenveTro.Android.Support;

namespace FenveTro.Android.Views
{
    /// <summary>
    /// The full-screen player the screens start with the extras title, cast (the URL a cast device
    /// plays; with it the route button is handed to CastHelper with the img), img, fileRes (the URL or
    /// file to play) and pos (where to start, in ms). While it plays it sends MessageHandler its
    /// position each second (What 3, Obj the position in ms); when the video ends (What 1) or the
    /// user leaves (What 2) a last message carries Obj the position, and Data playedDuration (s) and
    /// totalDuration (ms), and the player closes.
    /// </summary>
    [Activity(Label = "VideoPlayer", Theme = "@style/Theme.MyAppTheme.FullScreen", ScreenOrientation = ScreenOrientation.SensorLandscape, ConfigurationChanges = ConfigChanges.Orientation | ConfigChanges.ScreenSize | ConfigChanges.KeyboardHidden)]
    public class VideoPlayer : Activity, IPlayer.IListener, ICastHelperStateListener
    {
        public const int PositionMessage = 3, EndedMessage = 1, LeftMessage = 2;

        /// <summary>How a video is streamed: an HLS playlist or a single file.</summary>
        public enum MediaContentType
        {
            Hls,
            Other
        }

        /// <summary>Where the player reports; the screen that starts it sets it.</summary>
        public static Handler MessageHandler { get; set; }

        private SimpleExoPlayer player;
        private SeekBar seekBar;
        private TextView txtPosition;
        private Timer ticker;
        private bool closed;
        private CastHelper castHelper;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.video_player);
            FindViewById<TextView>(Resource.Id.txtVideoTitle).Text = Intent.GetStringExtra("title");
            seekBar = FindViewById<SeekBar>(Resource.Id.exo_progress);
            txtPosition = FindViewById<TextView>(Resource.Id.exo_position);

            var file = Intent.GetStringExtra("fileRes") ?? string.Empty;
            var item = new MediaItem.Builder().SetUri(file).Build();
            var http = new DefaultHttpDataSource.Factory().SetUserAgent(Com.Google.Android.Exoplayer2.Util.Util.GetUserAgent(this, "Workout"));
            IMediaSource source = file.Contains("m3u8") ? new HlsMediaSource.Factory(http).CreateMediaSource(item)
                : file.StartsWith("http") ? new ProgressiveMediaSource.Factory(http).CreateMediaSource(item)
                : new ProgressiveMediaSource.Factory(new DefaultDataSourceFactory(this, "Workout")).CreateMediaSource(item);

            player = new SimpleExoPlayer.Builder(this).Build();
            FindViewById<PlayerView>(Resource.Id.playerView).Player = player;
            player.AddListener(this);
            player.Prepare(source);
            player.SeekTo(Intent.GetIntExtra("pos", 0));
            player.PlayWhenReady = true;

            // Dragging the time bar seeks, as the player's controls do.
            seekBar.ProgressChanged += (s, e) =>
            {
                if (e.FromUser && player.Duration > 0)
                    player.SeekTo(player.Duration * e.Progress / seekBar.Max);
            };
            ticker = new Timer(_ => RunOnUiThread(() => Report(PositionMessage)), null, 1000, 1000);
            ShowPosition();

            var cast = Intent.GetStringExtra("cast");
            var routeButton = FindViewById<MediaRouteButton>(Resource.Id.mediaRouteButton);
            if (string.IsNullOrEmpty(cast))
                routeButton.Visibility = ViewStates.Gone;
            else
                castHelper = CastHelper.GetInstance(this, routeButton, FindViewById<PlayerView>(Resource.Id.playerView), null, null, cast, Intent.GetStringExtra("title"), Intent.GetStringExtra("title"), Intent.GetStringExtra("img"));
        }

        public void OnPlaybackStateChanged(int playbackState)
        {
            if (playbackState == Player.StateEnded)
                RunOnUiThread(() => Close(EndedMessage));
        }

        public override void OnBackPressed() => Close(LeftMessage);

        protected override void OnDestroy()
        {
            base.OnDestroy();
            ticker?.Dispose();
            player?.Release();
            castHelper?.Release();
        }

        /// <summary>While a cast device plays the video the phone's player pauses.</summary>
        public void OnCastStarted() => RunOnUiThread(() => player.PlayWhenReady = false);

        public void OnCastPaused()
        {
        }

        /// <summary>The phone's player goes on from where the cast device stopped (and so ends with it).</summary>
        public void OnCastStopped(bool isCompleted) => RunOnUiThread(() =>
        {
            var position = castHelper?.GetRemotePlayerCurrentPosition() ?? -1;
            if (position >= 0)
                player.SeekTo(position);
            player.PlayWhenReady = true;
        });

        public long GetLocalPlayerPosition() => player?.CurrentPosition ?? 0;

        private void ShowPosition()
        {
            var duration = Math.Max(0, player.Duration);
            seekBar.Max = (int)(duration / 1000);
            seekBar.Progress = (int)(player.CurrentPosition / 1000);
            txtPosition.Text = $"{TimeSpan.FromMilliseconds(player.CurrentPosition):mm\\:ss} / {TimeSpan.FromMilliseconds(duration):mm\\:ss}";
        }

        private void Report(int what)
        {
            if (closed && what == PositionMessage)
                return;
            ShowPosition();
            var message = new Message { What = what, Obj = (int)player.CurrentPosition };
            message.Data.PutInt("playedDuration", (int)(player.CurrentPosition / 1000));
            message.Data.PutInt("totalDuration", (int)Math.Max(0, player.Duration));
            MessageHandler?.SendMessage(message);
        }

        private void Close(int what)
        {
            if (closed)
                return;
            Report(what);
            closed = true;
            ticker.Dispose();
            Finish();
        }
    }
}
