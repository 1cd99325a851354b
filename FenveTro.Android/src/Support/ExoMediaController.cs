/*
 * Adapts a PlayerView and SimpleExoPlayer for the app's screens. It toggles the controller on
 * touch, reveals a subtitle button once a text renderer has tracks, and runs fullscreen in one of
 * three ways: launching a separate VideoPlayer activity, opening a dialog that borrows the player,
 * or resizing the parent view in place. As the player's listener, it requests transient audio
 * focus and sets the window's Secure flag whenever playback is wanted. It undoes both on pause,
 * buffering or end. The constructor saves the parent's layout params before anything resizes it,
 * which is what lets the in-place fullscreen be restored. TrackSelector has to be assigned before
 * any track-related code runs.
 */
using Android.App;
using Android.Bluetooth;
using Android.Content;
using Android.Graphics;
using Android.Media;
using Android.OS;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;
using Com.Google.Android.Exoplayer2;
using Com.Google.Android.Exoplayer2.Audio;
using Com.Google.Android.Exoplayer2.Source;
using Com.Google.Android.Exoplayer2.Text;
using Com.Google.Android.Exoplayer2.Trackselection;
using Com.Google.Android.Exoplayer2.UI;
using Com.Google.Android.Exoplayer2.Video;
using FenveTro.Android.Views;
using Java.Lang;
using System;
using static Android.Media.AudioManager;
using Exception = System.Exception;
using View = Android.Views.View;
using AudioAttributes = Com.Google.Android.Exoplayer2.Audio.AudioAttributes;
using Stream = Android.Media.Stream;

namespace FenveTro.Android.Support
{
    public class ExoMediaController : Java.Lang.Object, IOnAudioFocusChangeListener, IPlayer.IListener, TextureView.ISurfaceTextureListener, IDialogInterfaceOnCancelListener
    {
        private readonly Context context;

        /// <summary>
        /// Root view whose touches toggle the controller. Its parent is searched for the screen's
        /// companion views when fullscreen changes.
        /// </summary>
        public readonly View viewParent;
        public readonly View btnSubtitle;
        public readonly View btnFullscreen;
        /// <summary>
        /// Only one of the two saved layouts is filled, depending on whether the context is a
        /// DashboardView; the fullscreen toggle restores that same one.
        /// </summary>
        private readonly RelativeLayout.LayoutParams oldParams;
        private readonly FrameLayout.LayoutParams oldParamsFrame;
        private SimpleExoPlayer simpleExoPlayer;
        private readonly PlayerView playerView;
        private PlayerView preferencesPlayerView;
        private PlayerControlExo playerControlExo;
        private readonly string resUrl;
        private readonly string title;
        private readonly string chromecastUrl;
        private readonly string imageUrl;

        /// <summary>
        /// Flipped at the start of every fullscreen click. Setting it true in the constructor hides
        /// the fullscreen button.
        /// </summary>
        public bool IsOnFullScreen;
        /// <summary>
        /// Starts false, so the first tap-up shows the controller. It changes only in
        /// ToggleControlsVisibility.
        /// </summary>
        private bool IsControllerVisible;
        private Dialog dialogPrefencesViewVideo;
        private readonly AudioManager audioManager;
        private ImageView btnClosePreferencesVideoDialogFullScreen;

        /// <summary>
        /// Must be set by the owner before CheckTrackInfo, a subtitle click or
        /// OnTracksChanged(Tracks) runs, because each of them reads it.
        /// </summary>
        public DefaultTrackSelector TrackSelector { get; set; }

        /// <summary>
        /// Created each time the in-place fullscreen exits on a screen that has the EKG texture
        /// view.
        /// </summary>
        public MediaPlayer ekgMedia;

        public ExoMediaController(
            Context context,
            View viewParent, 
            SimpleExoPlayer simpleExoPlayer, 
            PlayerView playerView,
            string res = "",
            string title = "",
            string chromecastUrl = "",
            string imageUrl = "",
            bool isOnFullScreen = false
        )
        {
            this.context = context;
            this.viewParent = viewParent;
            this.playerView = playerView;
            resUrl = res;
            this.title = title;
            this.chromecastUrl = chromecastUrl;
            this.imageUrl = imageUrl;
            IsOnFullScreen = isOnFullScreen;

            // Either lookup may return null, and every later use of these buttons checks for that
            // except RemoveFullScreenClickListener.
            btnSubtitle = playerView.FindViewById(2131362383);
            btnFullscreen = playerView.FindViewById(2131362358);

            // Captured here, before Init or any click, so the original size survives the resize to
            // screen dimensions.
            if (context is DashboardView)
                oldParamsFrame = viewParent.LayoutParameters as FrameLayout.LayoutParams;
            else
                oldParams = viewParent.LayoutParameters as RelativeLayout.LayoutParams;

            // Runs before Init so that playerControlExo exists before any fullscreen click can
            // read its position.
            SetSimpleExoPlayer(simpleExoPlayer);
            audioManager = (AudioManager)context.GetSystemService(Context.AudioService);
            Init();
        }

        public void DisableScreenshotAndRecording()
        {
            // The Secure flag is set only when isMirroring reports false; otherwise the window is
            // left unchanged. The context must be an Activity.
            if (MirroringHelper.isMirroring(context) == false)
                ((Activity)context).Window.SetFlags(WindowManagerFlags.Secure, WindowManagerFlags.Secure); //prevents screenshots/recording
        }

        public void EnableScreenshotAndRecording()
        {
            ((Activity)context).Window.ClearFlags(WindowManagerFlags.Secure);
        }

        /// <summary>
        /// Counterpart of DuckAudio: it gives up focus and clears the Secure flag that DuckAudio
        /// set.
        /// </summary>
        public void AbandonAudio()
        {
            /* remove playback audio focus*/
            audioManager.AbandonAudioFocus(this);
            /*Restablish functionality to take screeshots and record the screen*/
            EnableScreenshotAndRecording();
        }

        private void DuckAudio()
        {
            // Transient focus with ducking on the music stream, requested each time the player
            // reports it wants to play.
            audioManager.RequestAudioFocus(this, Stream.Music, AudioFocus.GainTransientMayDuck);
            /* prevents taking screenshots or record the screen */
            DisableScreenshotAndRecording();
        }

        private void Init()
        {
            playerView.UseController = true;
            playerView.ControllerAutoShow = true;
            SetSubtitleButton();
            SetFullscreenButton();
            SetControllerVisibilityListener();
        }

        /// <summary>
        /// The first non-null player sticks. If the constructor receives null, a later call can
        /// still attach a player and replace playerControlExo; after that, every call returns
        /// immediately.
        /// </summary>
        public void SetSimpleExoPlayer(SimpleExoPlayer simpleExoPlayer)
        {
            if (this.simpleExoPlayer != null)
                return;
            this.simpleExoPlayer = simpleExoPlayer;
            playerControlExo = new PlayerControlExo(simpleExoPlayer);

            // playerControlExo is created even for a null player, but no listener is registered
            // until a real player arrives.
            if (simpleExoPlayer == null)
                return;
            simpleExoPlayer.AddListener(this);
        }

        private void SetSubtitleButton()
        {
            if (btnSubtitle == null)
                return;

            // Removing before adding keeps a single subscription if Init runs more than once.
            btnSubtitle.Click -= BtnSubtitle_Click;
            btnSubtitle.Click += BtnSubtitle_Click;
        }

        private void SetFullscreenButton()
        {
            if (btnFullscreen == null)
                return;

            // On a screen that is already fullscreen the button is hidden and gets no handler, so
            // it cannot toggle.
            if (!IsOnFullScreen)
            {
                btnFullscreen.Visibility = ViewStates.Visible;
                btnFullscreen.Click -= BtnFullscreen_Click;
                btnFullscreen.Click += BtnFullscreen_Click;
            }
            else
            {
                btnFullscreen.Visibility = ViewStates.Gone;
            }
        }

        private void SetControllerVisibilityListener()
        {
            viewParent.Touch -= ViewParent_Touch;
            viewParent.Touch += ViewParent_Touch;
        }

        /// <summary>
        /// Every touch is marked handled so the parent keeps receiving the gesture. On Android a
        /// view that does not consume Down gets no Up, and Up is the only action that toggles.
        /// </summary>
        private void ViewParent_Touch(object sender, View.TouchEventArgs args)
        {
            var e = args.Event;
            switch (e.Action)
            {
                case MotionEventActions.Down: //0
                    break;
                case MotionEventActions.Up: //1
                    ToggleControlsVisibility();
                    break;
            }

            args.Handled = true;
        }

        /// <summary>
        /// Scans the renderers for a non-empty text renderer, then tags the subtitle button with
        /// that renderer's index, keyed by the button's own id, and shows it. For renderers typed
        /// video, audio and text at indices 0, 1 and 2, the tag becomes 2. The button is never
        /// hidden here.
        /// </summary>
        public void CheckTrackInfo()
        {
            MappingTrackSelector.MappedTrackInfo mappedTrackInfo = TrackSelector.CurrentMappedTrackInfo;
            if (mappedTrackInfo == null)
                return;

            for (int rendererIndex = 0; rendererIndex < mappedTrackInfo.RendererCount; ++rendererIndex)
            {
                TrackGroupArray trackGroupArray = mappedTrackInfo.GetTrackGroups(rendererIndex);
                if (trackGroupArray.Length != 0)
                {
                    int resourceId;
                    switch (simpleExoPlayer.GetRendererType(rendererIndex))
                    {
                        case C.TrackTypeVideo:
                            resourceId = Resource.String.exo_track_selection_title_video;
                            break;
                        case C.TrackTypeAudio:
                            resourceId = Resource.String.exo_track_selection_title_audio;
                            break;
                        case C.TrackTypeText:
                            resourceId = Resource.String.exo_track_selection_title_text;
                            break;
                        default:
                            // Renderers other than video, audio or text are skipped without any
                            // change to the button.
                            continue;
                    }

                    if (resourceId.Equals(Resource.String.exo_track_selection_title_text))
                    {
                        if (btnSubtitle != null)
                        {
                            btnSubtitle.SetTag(btnSubtitle.Id, rendererIndex);
                            btnSubtitle.Visibility = ViewStates.Visible;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Opens a caption chooser limited to text tracks, with a disable option. Any exception,
        /// including one from an unset TrackSelector, is swallowed, and then no dialog appears.
        /// </summary>
        public void BtnSubtitle_Click(object sender, System.EventArgs e)
        {
            try
            {
                if (TrackSelector.CurrentMappedTrackInfo != null)
                {
                    string title = "Caption Selection";
                    new TrackSelectionDialogBuilder((Activity)context, title, simpleExoPlayer, C.TrackTypeText)
                        .SetShowDisableOption(true)
                        .SetAllowAdaptiveSelections(true)
                        .Build()
                        ?.Show();

                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Detaches the three handlers added in Init and SetFullscreenButton. The dialog close
        /// button is unhooked separately in OnCancel.
        /// </summary>
        public void RemoveListeners()
        {
            if (btnSubtitle != null)
                btnSubtitle.Click -= BtnSubtitle_Click;
            if (btnFullscreen != null)
                btnFullscreen.Click -= BtnFullscreen_Click;
            if (viewParent != null)
                viewParent.Touch -= ViewParent_Touch;
        }

        public void BtnFullscreen_Click(object sender, System.EventArgs e)
        {
            // Toggled before branching, so the flag describes the state being entered.
            IsOnFullScreen = !IsOnFullScreen;

            // Exact type comparison is used, so a subclass of these screens takes the in-place
            // path instead of launching VideoPlayer.
            if (context.GetType() == typeof(PriverenDetailsView) ||
                context.GetType() == typeof(NutritionPlanDailyDetailsView) ||
                context.GetType() == typeof(NutritionRecipeDetailView) ||
                context.GetType() == typeof(NutritionRecipeSummaryView) ||
                context.GetType() == typeof(DashboardView)
                )
            {
                Intent intent = new Intent(context, typeof(Views.VideoPlayer));
                intent.PutExtra("title", title);
                intent.PutExtra("cast", chromecastUrl);
                intent.PutExtra("img", imageUrl);
                intent.PutExtra("fileRes", resUrl);
                // The player's position is passed so the new activity can resume there. It falls
                // back to 0 when no controller wrapper exists.
                intent.PutExtra("pos", playerControlExo?.CurrentPosition ?? 0);
                context.StartActivity(intent);
            }
            else
            {
                DisplayMetrics dm = context.Resources.DisplayMetrics;
                int screenHeight = dm.HeightPixels;
                int screenWidth = dm.WidthPixels;

                // A parent not yet at screen height means fullscreen is being entered, so the
                // companion views are hidden. For example, on a 2340 px tall screen, a height of
                // 600 gives Invisible and a height of 2340 gives Visible.
                ViewStates viewStates = viewParent.LayoutParameters.Height != screenHeight ? ViewStates.Invisible : ViewStates.Visible;
                var mBluetoothAdapter = BluetoothAdapter.DefaultAdapter;
                bool isBluetoothEnable = mBluetoothAdapter != null && mBluetoothAdapter.IsEnabled;

                var viewBackground = ((View)viewParent.Parent).FindViewById(2131362072);
                if (viewBackground != null)
                    viewBackground.Visibility = viewStates;

                var imageHeartRate = ((View)viewParent.Parent).FindViewById(2131362043);
                if (imageHeartRate != null)
                    imageHeartRate.Visibility = isBluetoothEnable ? viewStates : ViewStates.Invisible;

                var textTopDescription = ((View)viewParent.Parent).FindViewById(2131362124);
                if (textTopDescription != null)
                    textTopDescription.Visibility = viewStates;

                var textRecentWorkout = ((View)viewParent.Parent).FindViewById(2131362506);
                if (textRecentWorkout != null)
                    textRecentWorkout.Visibility = viewStates;

                var txtEKG = ((View)viewParent.Parent).FindViewById<TextureView>(2131362316);
                if (txtEKG != null)
                {
                    txtEKG.Visibility = viewStates;
                    if (viewStates == ViewStates.Visible)
                    {
                        // Each return from fullscreen creates and starts a new MediaPlayer from
                        // the raw resource. Video output starts once the texture reports it is
                        // available through OnSurfaceTextureAvailable.
                        ekgMedia = MediaPlayer.Create(context, Session.GetResourceUri(context, Resource.Raw.heartbeatmonitor2));
                        ekgMedia.SeekTo(0);
                        ekgMedia.Start();
                        txtEKG.SurfaceTextureListener = this;
                    }

                }

                // PreferencesView never resizes its own view. Instead it shows a screen-sized
                // dialog with its own PlayerView and a close icon at the top right.
                if (context.GetType() == typeof(PreferencesView))
                {
                    dialogPrefencesViewVideo = new Dialog(context);
                    preferencesPlayerView = new PlayerView(context);
                    preferencesPlayerView.ResizeMode = AspectRatioFrameLayout.ResizeModeFill;
                    preferencesPlayerView.Focusable = true;

                    var relativeLayout = new RelativeLayout(context);
                    relativeLayout.AddView(preferencesPlayerView);
                    relativeLayout.LayoutParameters = new RelativeLayout.LayoutParams(screenWidth, screenHeight);
                    relativeLayout.SetBackgroundResource(2131100559);

                    btnClosePreferencesVideoDialogFullScreen = new ImageView(context);
                    btnClosePreferencesVideoDialogFullScreen.SetBackgroundResource(Resource.Drawable.ic_action_clear);
                    relativeLayout.AddView(btnClosePreferencesVideoDialogFullScreen);
                    var lp = (RelativeLayout.LayoutParams)btnClosePreferencesVideoDialogFullScreen.LayoutParameters;
                    lp.AddRule(LayoutRules.AlignParentRight);
                    lp.SetMargins(5, 15, 30, 5);
                    btnClosePreferencesVideoDialogFullScreen.LayoutParameters = lp;
                    btnClosePreferencesVideoDialogFullScreen.Click += BtnPreferencesDialogClose_Click;
                    btnClosePreferencesVideoDialogFullScreen.Focusable = true;

                    // The player is detached from the inline view before it is given to the
                    // dialog's view; OnCancel reverses this.
                    playerView.Player = null;

                    preferencesPlayerView.Player = simpleExoPlayer;
                    preferencesPlayerView.Player.AddListener(this);
                    // Playback continues in the dialog only if the player was ready and playing;
                    // while buffering or paused, it stays paused.
                    simpleExoPlayer.PlayWhenReady = isPlayerPlaying(simpleExoPlayer);
                    dialogPrefencesViewVideo.SetContentView(relativeLayout);
                    dialogPrefencesViewVideo.Show();
                    // The size is set after Show, because the window's layout is applied once the
                    // dialog is showing.
                    dialogPrefencesViewVideo.Window.SetLayout(screenWidth, screenHeight);
                    var attrs = dialogPrefencesViewVideo.Window.Attributes;
                    attrs.DimAmount = 0f;
                    dialogPrefencesViewVideo.Window.Attributes = attrs;
                    // Cancelling the dialog, by back press or the close icon, calls OnCancel,
                    // which hands the player back.
                    dialogPrefencesViewVideo.SetOnCancelListener(this);
                    preferencesPlayerView.UseController = true;
                }
                else if (viewParent.LayoutParameters.Height != screenHeight)
                {
                    // Only RelativeLayout and FrameLayout parents are resized, and the new params
                    // keep the parent's layout type. Any other layout type is left at its current
                    // size but is still brought to front.
                    if (viewParent.LayoutParameters is RelativeLayout.LayoutParams)
                    {
                        viewParent.LayoutParameters = new RelativeLayout.LayoutParams(screenWidth, screenHeight);
                    }

                    if (viewParent.LayoutParameters is FrameLayout.LayoutParams)
                    {
                        viewParent.LayoutParameters = new FrameLayout.LayoutParams(screenWidth, screenHeight);
                    }
                    viewParent.BringToFront();
                }
                else
                {
                    // Restores the params saved in the constructor, which puts the view back at
                    // its original size.
                    if (context is DashboardView)
                        viewParent.LayoutParameters = oldParamsFrame;
                    else
                        viewParent.LayoutParameters = oldParams;
                }
            }
        }

        public void ShowController()
        {
            playerView.ShowController();
        }

        /// <summary>
        /// Gives up audio focus but, unlike AbandonAudio, leaves the Secure flag set.
        /// </summary>
        public void HideController()
        {
            audioManager.AbandonAudioFocus(this);
            playerView.HideController();
        }

        /// <summary>
        /// The tracked flag is flipped rather than read from the view, so it can fall out of step
        /// with the real controller state if the controller hides on its own.
        /// </summary>
        public void ToggleControlsVisibility()
        {
            if (IsControllerVisible)
                playerView.HideController();
            else
                playerView.ShowController();

            IsControllerVisible = !IsControllerVisible;
        }

        public void OnAudioFocusChange([GeneratedEnum] AudioFocus focusChange)
        {
        }

        /// <summary>
        /// Of the player callbacks, only OnPlayerStateChanged and OnTracksChanged(Tracks) do any
        /// work; the rest are empty.
        /// </summary>
        public void OnLoadingChanged(bool isLoading)
        {
        }

        public void OnPlaybackParametersChanged(PlaybackParameters playbackParameters)
        {
        }

        public void OnPlayerError(ExoPlaybackException error)
        {
        }

        /// <summary>
        /// The playWhenReady branch runs first, and then buffering or ended abandon focus anyway.
        /// For example, playWhenReady true while buffering requests focus and sets Secure, then
        /// immediately abandons focus and clears Secure.
        /// </summary>
        public void OnPlayerStateChanged(bool playWhenReady, int playbackState)
        {
            if (playWhenReady)
                DuckAudio();
            else
                AbandonAudio();

            switch (playbackState)
            {
                case Com.Google.Android.Exoplayer2.Player.StateBuffering:
                    AbandonAudio();
                    break;
                case Com.Google.Android.Exoplayer2.Player.StateEnded:
                    AbandonAudio();
                    break;
                case Com.Google.Android.Exoplayer2.Player.StateIdle:
                    break;
                case Com.Google.Android.Exoplayer2.Player.StateReady:
                    break;
            }
        }

        public void OnPositionDiscontinuity(int reason)
        {
        }

        public void OnRepeatModeChanged(int repeatMode)
        {
        }

        public void OnSeekProcessed()
        {
        }

        public void OnShuffleModeEnabledChanged(bool shuffleModeEnabled)
        {
        }

        public void OnTimelineChanged(Timeline timeline, int reason)
        {
        }

        public void OnIsPlayingChanged(bool isPlaying)
        {
        }

        public void OnTracksChanged(TrackGroupArray trackGroups, TrackSelectionArray trackSelections)
        {
        }

        /// <summary>
        /// Relies on ekgMedia having been created just before this listener was attached in the
        /// fullscreen toggle.
        /// </summary>
        public void OnSurfaceTextureAvailable(SurfaceTexture surface, int width, int height)
        {
            ekgMedia.SetSurface(new Surface(surface));
        }

        /// <summary>
        /// Returning true lets the TextureView release the SurfaceTexture itself.
        /// </summary>
        public bool OnSurfaceTextureDestroyed(SurfaceTexture surface)
        {
            return true;
        }

        public void OnSurfaceTextureSizeChanged(SurfaceTexture surface, int width, int height)
        {

        }

        public void OnSurfaceTextureUpdated(SurfaceTexture surface)
        {

        }

        /// <summary>
        /// The player is read through the dialog view before that field is cleared. Then the player
        /// is reattached to the inline view and the close handler is removed, so a new dialog
        /// starts clean.
        /// </summary>
        public void OnCancel(IDialogInterface dialog)
        {
            preferencesPlayerView.Player.PlayWhenReady = isPlayerPlaying(simpleExoPlayer);
            preferencesPlayerView = null;
            playerView.Player = simpleExoPlayer;
            btnClosePreferencesVideoDialogFullScreen.Click -= BtnPreferencesDialogClose_Click;
        }

        /// <summary>
        /// True only when the state is Ready and PlayWhenReady is set; Buffering, Idle and Ended
        /// all give false.
        /// </summary>
        public bool isPlayerPlaying(SimpleExoPlayer simpleExoPlayer)
        {
            return (simpleExoPlayer.PlaybackState == Com.Google.Android.Exoplayer2.Player.StateReady && simpleExoPlayer
            .PlayWhenReady);
        }

        /// <summary>
        /// Cancel, rather than Dismiss, routes through OnCancel, so the player is handed back.
        /// </summary>
        public void BtnPreferencesDialogClose_Click(object sender, System.EventArgs e)
        {
            dialogPrefencesViewVideo.Cancel();
        }

        /// <summary>
        /// btnFullscreen must be non-null here, since this is the one use without a null check.
        /// </summary>
        public void RemoveFullScreenClickListener()
        {
            btnFullscreen.Click -= BtnFullscreen_Click;
        }

        /// <summary>
        /// Does nothing if the Preferences dialog was never opened.
        /// </summary>
        public void CloseFullScreenPreferencesDialogView()
        {
            dialogPrefencesViewVideo?.Cancel();
        }

        public void OnAudioAttributesChanged(AudioAttributes audioAttributes)
        {
        }

        public void OnAudioSessionIdChanged(int audioSessionId)
        {
        }

        public void OnAvailableCommandsChanged(IPlayer.Commands availableCommands)
        {
        }

        public void OnCues(CueGroup cueGroup)
        {
        }

        public void OnDeviceInfoChanged(DeviceInfo deviceInfo)
        {
        }

        public void OnDeviceVolumeChanged(int volume, bool muted)
        {
        }

        public void OnEvents(IPlayer player, IPlayer.Events events)
        {
        }

        public void OnIsLoadingChanged(bool isLoading)
        {
        }

        public void OnMaxSeekToPreviousPositionChanged(long maxSeekToPreviousPositionMs)
        {
        }

        public void OnMediaItemTransition(MediaItem mediaItem, int reason)
        {
        }

        public void OnMediaMetadataChanged(MediaMetadata mediaMetadata)
        {
        }

        public void OnMetadata(Com.Google.Android.Exoplayer2.Metadata.Metadata metadata)
        {
        }

        public void OnPlayWhenReadyChanged(bool playWhenReady, int reason)
        {
        }

        public void OnPlaybackStateChanged(int playbackState)
        {
        }

        public void OnPlaybackSuppressionReasonChanged(int playbackSuppressionReason)
        {
        }

        public void OnPlayerError(PlaybackException error)
        {
        }

        public void OnPlayerErrorChanged(PlaybackException error)
        {
        }

        public void OnPlaylistMetadataChanged(MediaMetadata mediaMetadata)
        {
        }

        public void OnRenderedFirstFrame()
        {
        }

        public void OnSeekBackIncrementChanged(long seekBackIncrementMs)
        {
        }

        public void OnSeekForwardIncrementChanged(long seekForwardIncrementMs)
        {
        }

        public void OnSkipSilenceEnabledChanged(bool skipSilenceEnabled)
        {
        }

        public void OnSurfaceSizeChanged(int width, int height)
        {
        }

        public void OnTrackSelectionParametersChanged(TrackSelectionParameters parameters)
        {
        }

        /// <summary>
        /// Waits until the selector has mapped track info; CheckTrackInfo then reads that info
        /// again itself.
        /// </summary>
        public void OnTracksChanged(Tracks tracks)
        {
            MappingTrackSelector.MappedTrackInfo mappedTrackInfo = TrackSelector.CurrentMappedTrackInfo;
            if (mappedTrackInfo != null)
                CheckTrackInfo();
        }

        public void OnVideoSizeChanged(VideoSize videoSize)
        {
        }

        public void OnVolumeChanged(float volume)
        {
        }
    }
}
