// Stand-in for ExoPlayer 2's player (Com.Google.Android.Exoplayer2: IPlayer with its listener, Player and C
// constants, SimpleExoPlayer and its Builder): a player that plays without decoding. Prepare loads the source (see
// Source) and makes it ready, it plays while ready and PlayWhenReady is set (a clock moves the position), SeekTo moves
// the position, and it ends when the position reaches a duration the source reports; the listeners hear each change in
// ExoPlayer's order, the end on the app's main looper as ExoPlayer calls them.
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;
using Android.Content;
using Android.Runtime;
using Com.Google.Android.Exoplayer2.Audio;
using Com.Google.Android.Exoplayer2.Source;
using Com.Google.Android.Exoplayer2.Text;
using Com.Google.Android.Exoplayer2.Trackselection;
using Com.Google.Android.Exoplayer2.Video;

namespace Com.Google.Android.Exoplayer2
{
    public interface IPlayer : IJavaObject
    {
        const int StateIdle = 1;
        const int StateBuffering = 2;
        const int StateReady = 3;
        const int StateEnded = 4;

        bool PlayWhenReady { get; set; }

        void AddListener(IListener listener);

        void RemoveListener(IListener listener);

        /// <summary>The player's events; every callback has an empty default body.</summary>
        public interface IListener : IJavaObject
        {
            void OnAudioAttributesChanged(AudioAttributes audioAttributes) { }
            void OnAudioSessionIdChanged(int audioSessionId) { }
            void OnAvailableCommandsChanged(Commands availableCommands) { }
            void OnCues(CueGroup cueGroup) { }
            void OnDeviceInfoChanged(DeviceInfo deviceInfo) { }
            void OnDeviceVolumeChanged(int volume, bool muted) { }
            void OnEvents(IPlayer player, Events events) { }
            void OnIsLoadingChanged(bool isLoading) { }
            void OnIsPlayingChanged(bool isPlaying) { }
            void OnLoadingChanged(bool isLoading) { }
            void OnMaxSeekToPreviousPositionChanged(long maxSeekToPreviousPositionMs) { }
            void OnMediaItemTransition(MediaItem mediaItem, int reason) { }
            void OnMediaMetadataChanged(MediaMetadata mediaMetadata) { }
            void OnMetadata(Metadata.Metadata metadata) { }
            void OnPlayWhenReadyChanged(bool playWhenReady, int reason) { }
            void OnPlaybackParametersChanged(PlaybackParameters playbackParameters) { }
            void OnPlaybackStateChanged(int playbackState) { }
            void OnPlaybackSuppressionReasonChanged(int playbackSuppressionReason) { }
            void OnPlayerError(PlaybackException error) { }
            void OnPlayerErrorChanged(PlaybackException error) { }
            void OnPlayerStateChanged(bool playWhenReady, int playbackState) { }
            void OnPlaylistMetadataChanged(MediaMetadata mediaMetadata) { }
            void OnPositionDiscontinuity(int reason) { }
            void OnRenderedFirstFrame() { }
            void OnRepeatModeChanged(int repeatMode) { }
            void OnSeekBackIncrementChanged(long seekBackIncrementMs) { }
            void OnSeekForwardIncrementChanged(long seekForwardIncrementMs) { }
            void OnSeekProcessed() { }
            void OnShuffleModeEnabledChanged(bool shuffleModeEnabled) { }
            void OnSkipSilenceEnabledChanged(bool skipSilenceEnabled) { }
            void OnSurfaceSizeChanged(int width, int height) { }
            void OnTimelineChanged(Timeline timeline, int reason) { }
            void OnTrackSelectionParametersChanged(TrackSelectionParameters parameters) { }
            void OnTracksChanged(Tracks tracks) { }
            void OnTracksChanged(TrackGroupArray trackGroups, TrackSelectionArray trackSelections) { }
            void OnVideoSizeChanged(VideoSize videoSize) { }
            void OnVolumeChanged(float volume) { }
        }

        public sealed class Commands : Java.Lang.Object
        {
        }

        public sealed class Events : Java.Lang.Object
        {
        }
    }

    /// <summary>The playback states (the constants of IPlayer).</summary>
    public static class Player
    {
        public const int StateIdle = IPlayer.StateIdle;
        public const int StateBuffering = IPlayer.StateBuffering;
        public const int StateReady = IPlayer.StateReady;
        public const int StateEnded = IPlayer.StateEnded;
    }

    public static class C
    {
        public const long TimeUnset = long.MinValue + 1;
        public const int TrackTypeAudio = 1;
        public const int TrackTypeVideo = 2;
        public const int TrackTypeText = 3;
    }

    public class SimpleExoPlayer : Java.Lang.Object, IPlayer
    {
        const int PlayWhenReadyChangeReasonUserRequest = 1;

        readonly object sync = new object();
        readonly List<IPlayer.IListener> listeners = new List<IPlayer.IListener>();
        readonly Stopwatch clock = new Stopwatch();
        IMediaSource source;
        long startPosition;
        bool playWhenReady;
        Timer endTimer;

        SimpleExoPlayer()
        {
        }

        public int PlaybackState { get; private set; } = IPlayer.StateIdle;

        public bool PlayWhenReady
        {
            get => playWhenReady;
            set => Change(value, PlaybackState);
        }

        public bool IsPlaying => PlaybackState == IPlayer.StateReady && playWhenReady;

        /// <summary>The duration the media source reports; nothing is read, so C.TimeUnset unless the source gives one.</summary>
        public long Duration => (source as BaseMediaSource)?.DurationMs ?? C.TimeUnset;

        public long CurrentPosition
        {
            get
            {
                lock (sync)
                {
                    var position = startPosition + clock.ElapsedMilliseconds;
                    return Duration >= 0 && position > Duration ? Duration : position;
                }
            }
        }

        /// <summary>The media item of the prepared source (null before Prepare).</summary>
        public MediaItem CurrentMediaItem => (source as BaseMediaSource)?.MediaItem;

        /// <summary>
        /// Always 0 here (ExoPlayer's unset session id), whereas ExoPlayer reports the session id
        /// its audio output uses, which it generates when the player is built.
        /// </summary>
        public int AudioSessionId => 0;

        /// <summary>
        /// Always 0 in this stub, whereas ExoPlayer reports how far the buffer reaches as a
        /// percentage of the duration, 100 once the media is fully loaded.
        /// </summary>
        public int BufferedPercentage => 0;

        /// <summary>The renderers of a default player: video, audio and text.</summary>
        public int GetRendererType(int index) => new[] { C.TrackTypeVideo, C.TrackTypeAudio, C.TrackTypeText }[index];

        public void AddListener(IPlayer.IListener listener)
        {
            lock (sync)
                listeners.Add(listener);
        }

        public void RemoveListener(IPlayer.IListener listener)
        {
            lock (sync)
                listeners.Remove(listener);
        }

        /// <summary>Takes the source and becomes ready (buffering first); the position is kept.</summary>
        public void Prepare(IMediaSource mediaSource)
        {
            source = mediaSource;
            // Unlike ExoPlayer, which prepares asynchronously and reports ready later from its
            // playback thread, this stub runs the source's Load on the calling thread (an HLS
            // playlist fetch can block up to its 5-second timeout) and goes from buffering to
            // ready before Prepare returns, so listeners hear both changes inside the call.
            Change(playWhenReady, IPlayer.StateBuffering);
            (source as BaseMediaSource)?.Load();
            Change(playWhenReady, IPlayer.StateReady);
        }

        public void Play() => PlayWhenReady = true;

        public void SeekTo(long positionMs)
        {
            lock (sync)
            {
                startPosition = System.Math.Max(0, Duration >= 0 ? System.Math.Min(positionMs, Duration) : positionMs);
                if (IsPlaying)
                    clock.Restart();
                ScheduleEnd();
            }
            if (PlaybackState == IPlayer.StateEnded)
                Change(playWhenReady, IPlayer.StateReady);
        }

        public void Stop() => Change(playWhenReady, IPlayer.StateIdle);

        /// <summary>Ends playback for good: the clock stops and no listener hears from this player again.</summary>
        public void Release()
        {
            lock (sync)
            {
                startPosition = CurrentPosition;
                clock.Reset();
                endTimer?.Dispose();
                listeners.Clear();
                PlaybackState = IPlayer.StateIdle;
            }
        }

        /// <summary>Sets the play flag and state, moves the clock, and tells the listeners event by event.</summary>
        void Change(bool newPlayWhenReady, int newState)
        {
            bool wasPlaying, stateChanged, playChanged;
            IPlayer.IListener[] targets;
            lock (sync)
            {
                stateChanged = newState != PlaybackState;
                playChanged = newPlayWhenReady != playWhenReady;
                if (!stateChanged && !playChanged)
                    return;
                wasPlaying = IsPlaying;
                startPosition = CurrentPosition;
                clock.Reset();
                playWhenReady = newPlayWhenReady;
                PlaybackState = newState;
                if (IsPlaying)
                    clock.Start();
                ScheduleEnd();
                targets = listeners.ToArray();
            }
            foreach (var listener in targets)
                listener.OnPlayerStateChanged(newPlayWhenReady, newState);
            if (stateChanged)
                foreach (var listener in targets)
                    listener.OnPlaybackStateChanged(newState);
            if (playChanged)
                foreach (var listener in targets)
                    listener.OnPlayWhenReadyChanged(newPlayWhenReady, PlayWhenReadyChangeReasonUserRequest);
            if (wasPlaying != (newState == IPlayer.StateReady && newPlayWhenReady))
                foreach (var listener in targets)
                    listener.OnIsPlayingChanged(!wasPlaying);
        }

        void ScheduleEnd()
        {
            endTimer?.Dispose();
            endTimer = null;
            if (IsPlaying && Duration >= 0)
                endTimer = new Timer(_ => global::Android.OS.Looper.MainLooper.Post(End), null, System.Math.Max(0, Duration - CurrentPosition), Timeout.Infinite);
        }

        /// <summary>Ends playback at the duration; a timer that fired early waits for the rest.</summary>
        void End()
        {
            if (IsPlaying && CurrentPosition >= Duration)
                Change(playWhenReady, IPlayer.StateEnded);
            else
                lock (sync)
                    ScheduleEnd();
        }

        public sealed class Builder : Java.Lang.Object
        {
            /// <summary>
            /// The context is ignored here, while ExoPlayer's builder uses it to create its default
            /// renderers and other components.
            /// </summary>
            public Builder(Context context)
            {
            }

            /// <summary>
            /// The selector is ignored here, so nothing set on it reaches the player, unlike
            /// ExoPlayer, which selects tracks through the selector it is given.
            /// </summary>
            public Builder SetTrackSelector(MappingTrackSelector trackSelector) => this;

            public SimpleExoPlayer Build() => new SimpleExoPlayer();
        }
    }
}
