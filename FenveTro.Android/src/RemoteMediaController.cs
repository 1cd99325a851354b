/*
 * Controls a Cast receiver from an on-screen overlay: play/pause, 20-second forward and 7-second
 * back skips, a seek bar, an elapsed-time label, full screen and, when text tracks exist, a
 * caption picker. The constructor finds the controls inside the anchor on the UI thread and sets
 * the bar's range to the remote media length. It then starts a RemoteSeekBarTimer that moves the
 * bar from the remote position. Touching the bar pauses playback and the timer, each move seeks
 * the receiver, and releasing it starts a new timer and resumes play. DisposeController undoes the
 * handler wiring and stops the timer.
 */
using Android.App;
using Android.Content;
using Android.Util;
using Android.Views;
using Android.Widget;
using FenveTro.Android.Support;
using FenveTro.MVVM.Models;
using FenveTro.MVVM.ViewModels;
using FFImageLoading;
using FFImageLoading.Cross;
using System.Linq;
using Java.Net;
using System;
using Android.Gms.Cast.Framework;
using Android.Gms.Cast;
using System.Collections.Generic;
using Android.OS;
using AndroidX.RecyclerView.Widget;
using AndroidX.AppCompat.App;
using AlertDialog = AndroidX.AppCompat.App.AlertDialog;

namespace FenveTro.Android
{
    public class RemoteMediaController : FrameLayout 
    {
        Activity activity;
        private readonly CastHelper castHelper;

        /// <summary>
        /// The anchor's layout params at construction, put back when full screen is turned off.
        /// </summary>
        ViewGroup.LayoutParams oldParams;

        ViewGroup anchor;

        ImageButton btnFf;
        ImageButton btnFull;
        ImageButton btnPlay;
        ImageButton btnRew;

        TextView txtTime;

        SeekBar progressBar;
        /// <summary>
        /// True while the user drags the bar; ProgressChanged seeks the receiver only while this is
        /// set, so timer updates never trigger seeks.
        /// </summary>
        bool progressTouched;

        RemoteSeekBarTimer seekBarTimer;

        AlertDialog dialogSubtitles;

        public RemoteMediaController(Activity activity, ViewGroup anchor, CastHelper castHelper) : base(activity)
        {
            this.activity = activity;
            this.anchor = anchor;
            this.castHelper = castHelper;

            // All lookups and wiring run inside this action, which may be posted, so fields such
            // as btnPlay stay null until it has run.
            activity.RunOnUiThread(() =>
            {
                // Get the old layout params to allow reset on FullScreen false
                try
                {
                    // The cast to RelativeLayout.LayoutParams throws when the anchor sits in
                    // another kind of layout, and the fallback then treats the params as
                    // FrameLayout ones.
                    oldParams = (RelativeLayout.LayoutParams)anchor.LayoutParameters;
                }
                catch (Exception e)
                {
                    oldParams = (FrameLayout.LayoutParams)anchor.LayoutParameters;
                }

                btnFf = anchor.FindViewById<ImageButton>(Resource.Id.btnFf);
                btnFull = anchor.FindViewById<ImageButton>(Resource.Id.btnFull);
                btnPlay = anchor.FindViewById<ImageButton>(Resource.Id.btnPlay);
                btnRew = anchor.FindViewById<ImageButton>(Resource.Id.btnRew);

                txtTime = anchor.FindViewById<TextView>(Resource.Id.txtTime);

                progressBar = anchor.FindViewById<SeekBar>(Resource.Id.progressBar);
                // The bar's range is the remote total length; the time label and the skip buttons
                // treat positions as milliseconds.
                progressBar.Max = (int)castHelper.GetRemotePlayerTotalLength();
                txtTime.Text = "00:00";

                // TIMER ...
                seekBarTimer = new RemoteSeekBarTimer(activity, progressBar.Max, 100, progressBar, castHelper);
                // The timer counts down the full length in 100 ms ticks and updates the bar on
                // each tick.
                seekBarTimer.Start();

                btnPlay.Click += BtnPlay_Click;
                btnFull.Click += FullScreen_Click;

                btnFf.Click += BtnFf_Click;
                btnRew.Click += BtnRew_Click;


                progressBar.ProgressChanged += ProgressBar_ProgressChanged;
                progressBar.StartTrackingTouch += ProgressBar_StartTrackingTouch;
                progressBar.StopTrackingTouch += ProgressBar_StopTrackingTouch;

                SetSubtitlesButton();
            });
        }
        /// <summary>
        /// Builds a caption list with a no-caption entry at index 0 (key -1), followed by each text
        /// track in order. It adds the subtitle button once and prepares the choice dialog. Without
        /// text tracks nothing is added. Example: text tracks with ids 3 and 7 give None plus two
        /// names. Picking index 2 activates track 7, and picking index 0 sends an empty array,
        /// which clears the active tracks.
        /// </summary>
        void SetSubtitlesButton()
        {
            var tracks = ((CastHelperAndroid)castHelper).RemoteMediaClient?.MediaInfo?.MediaTracks;
            if (tracks is null) return;

            var captions = new List<KeyValuePair<long, string>>();
            var namesOnly = new List<string>();

            captions.Add(new KeyValuePair<long, string>(-1, "None"));
            namesOnly.Add("None");
            foreach (var track in tracks)
            {
                if (track.Type == MediaTrack.TypeText)
                {
                    captions.Add(new KeyValuePair<long, string>(track.Id, track.Name));
                    namesOnly.Add(track.Name);
                }
            }

            if (captions.Count < 2) return;

            // Add the caption button semi-dynamically
            var storedParent = (ViewGroup)btnPlay.Parent;

            // The Tag lookup stops a second call from adding another button to the same parent.
            if (storedParent.FindViewWithTag("button_subtitle") == null)
            {
                var subtitleButton = new ImageButton(activity)
                {
                    Tag = "button_subtitle"
                };
                subtitleButton.SetBackgroundResource(Resource.Drawable.subtitle_icon);

                // If it's a LinearLayout ...
                if (storedParent is LinearLayout)
                {
                    // In a LinearLayout the button is 40 dp square with an 8 dp top margin, and
                    // elsewhere it is 30 dp square; both are scaled by density, so 40 dp becomes
                    // 80 px at density 2.
                    var lp = new LinearLayout.LayoutParams(
                        (int)(40 * activity.Resources.DisplayMetrics.Density),
                        (int)(40 * activity.Resources.DisplayMetrics.Density))
                    {
                        TopMargin = (int)(8 * activity.Resources.DisplayMetrics.Density)
                    };
                    storedParent.AddView(subtitleButton, lp);
                }
                else
                {
                    var lp = new ViewGroup.LayoutParams(
                        (int)(30 * activity.Resources.DisplayMetrics.Density),
                        (int)(30 * activity.Resources.DisplayMetrics.Density));
                    storedParent.AddView(subtitleButton, lp);
                }

                subtitleButton.Click -= BtnSubtitle_Click;
                subtitleButton.Click += BtnSubtitle_Click;
            }

            var builder = new AlertDialog.Builder(activity);
            builder.SetTitle("Caption Selection");
            // Item 0 is checked first, whatever track the receiver currently shows.
            builder.SetSingleChoiceItems(namesOnly.ToArray(), 0, (sender, e) =>
            {
                var s = sender as AlertDialog;
                var i = e.Which;

                long[] activeTracks = { };
                if (i > 0)
                {
                    // The index is into the captions list, which matches the dialog entries.
                    activeTracks = new long[] { captions[i].Key };
                }

                // Tracks change only while a connected cast session exists; the dialog closes
                // either way.
                var session = CastContext.GetSharedInstance(activity)?.SessionManager?.CurrentCastSession;
                if (session is not null && session.IsConnected)
                    session.RemoteMediaClient.SetActiveMediaTracks(activeTracks);

                s.Dismiss();
            });
            builder.SetNegativeButton("CANCEL", (a, c) =>
            {
            });

            dialogSubtitles = builder.Create();
        }

        private void BtnSubtitle_Click(object sender, EventArgs e)
        {
            dialogSubtitles.Show();
        }

        private void BtnRew_Click(object sender, System.EventArgs e)
        {
            activity.RunOnUiThread(() =>
            {
                if (castHelper.CastState == CastState.Connected)
                {
                    // Seeks 7000 ms back from the remote position and sets the bar to that target
                    // at once instead of waiting for the timer. The bar goes to 0 when the
                    // position read after the seek is not positive. Example: at 30000 ms the
                    // receiver is asked for 23000 and the bar shows 23000.
                    long newCurrentPosition = castHelper.GetRemotePlayerCurrentPosition();
                    newCurrentPosition -= 7 * 1000; // Backwards 7 seconds

                    castHelper.SeekTo(newCurrentPosition);

                    long currentPercent;
                    if (castHelper.GetRemotePlayerCurrentPosition() > 0)
                    {
                        // The seek bar works in milliseconds, so the target position is used as is.
                        currentPercent = newCurrentPosition;
                    }
                    else
                        currentPercent = 0;

                    progressBar.Progress = (int)currentPercent;

                }
            });
        }

        private void BtnFf_Click(object sender, System.EventArgs e)
        {
            activity.RunOnUiThread(() =>
            {
                if (castHelper.CastState == CastState.Connected)
                {
                    // Follows the same steps as rewind with +20000 ms; from 30000 the target is
                    // 50000.
                    long newCurrentPosition = castHelper.GetRemotePlayerCurrentPosition();
                    newCurrentPosition += 20 * 1000; // Forwards 20 seconds

                    castHelper.SeekTo(newCurrentPosition);

                    long currentPercent;
                    if (castHelper.GetRemotePlayerCurrentPosition() > 0)
                        currentPercent = newCurrentPosition;
                    else
                        currentPercent = 0;

                    progressBar.Progress = (int)currentPercent;

                }
            });
        }

        /// <summary>
        /// Resumes playback on release whatever the state was before the drag, using a new timer
        /// that starts from the bar's current progress. Nothing restarts once DisposeController has
        /// cleared the timer.
        /// </summary>
        private void ProgressBar_StopTrackingTouch(object sender, SeekBar.StopTrackingTouchEventArgs e)
        {
            if (castHelper.CastState != CastState.Connected) return;

            progressTouched = false;
            if (seekBarTimer is not null)
            {
                btnPlay.SetImageResource(Resource.Drawable.ic_pause_controller);
                seekBarTimer = new RemoteSeekBarTimer(activity, progressBar.Max, 100, progressBar, castHelper);
                seekBarTimer.Start();
                castHelper.Play();
            }
        }

        private void ProgressBar_StartTrackingTouch(object sender, SeekBar.StartTrackingTouchEventArgs e)
        {
            if (castHelper.CastState != CastState.Connected) return;
            
            progressTouched = true;
            // Pauses only if the receiver is playing, and cancels the timer so it stops moving the
            // bar while the user drags.
            if (castHelper.CastPlayerState == CastPlayerState.Playing && seekBarTimer is not null)
            {
                castHelper.Pause();

                seekBarTimer?.Cancel();
            }
        }

        private void ProgressBar_ProgressChanged(object sender, SeekBar.ProgressChangedEventArgs e)
        {
            if (castHelper.CastState != CastState.Connected) return;
            if (progressTouched)
            {
                castHelper.SeekTo(progressBar.Progress);
            }

            // Formats the bar value as minutes and seconds, so 75000 gives 01:15; for an hour or
            // more only the minutes part of the time is shown.
            txtTime.Text = TimeSpan.FromMilliseconds((long)progressBar.Progress).ToString(@"mm\:ss");
        }

        /// <summary>
        /// Toggles by the receiver's player state rather than by the icon. Start on the existing
        /// timer restarts its countdown from the full length, and its ticks set the bar from the
        /// remote position while playing.
        /// </summary>
        public void BtnPlay_Click(object sender, System.EventArgs e)
        {
            if (castHelper.CastState != CastState.Connected) return;
            
            // Stop the video if is playing
            if (castHelper.CastPlayerState == CastPlayerState.Playing)
            {
                castHelper?.Pause();
                seekBarTimer?.Cancel();

                btnPlay?.SetImageResource(Resource.Drawable.ic_play_controller);
            }
            else
            {
                castHelper?.Play();
                seekBarTimer?.Start();
                
                btnPlay?.SetImageResource(Resource.Drawable.ic_pause_controller);
            }
        }

        /// <summary>
        /// Detaches the button and seek bar handlers, then cancels and disposes the timer. Any
        /// exception is swallowed, so the call returns even when the controls were never found.
        /// </summary>
        public void DisposeController()
        {
            try
            {
                    // Play/Pause
                    btnPlay.Click -= BtnPlay_Click;

                    // Full screen button
                    btnFull.Click -= FullScreen_Click;

                    // Forward 20 secs
                    btnFf.Click -= BtnFf_Click;

                    // Back 7 secs
                    btnRew.Click -= BtnRew_Click;

                    if (progressBar is not null)
                    {
                        progressBar.ProgressChanged -= ProgressBar_ProgressChanged;

                        progressBar.StartTrackingTouch -= ProgressBar_StartTrackingTouch;
                        progressBar.StopTrackingTouch -= ProgressBar_StopTrackingTouch;
                    }

                    if (seekBarTimer is not null)
                    {
                        seekBarTimer.Cancel();
                        seekBarTimer.Dispose();
                        seekBarTimer = null;
                    }

            }
            catch (Exception e)
            {

            }
        }

        /// <summary>
        /// Compares the anchor's height with the screen height in pixels. If they differ, the
        /// anchor gets screen-sized params of the type its parent expects and is raised above its
        /// siblings; otherwise the params saved at construction are put back.
        /// </summary>
        public void FullScreen_Click(object sender, System.EventArgs e)
        {
            DisplayMetrics metrics = Resources.DisplayMetrics;
            int screenHeight = metrics.HeightPixels;
            int screenWidth = metrics.WidthPixels;

            // Need full layout
            // https://stackoverflow.com/questions/6019586/android-layoutparams-for-different-layout-types
            if (anchor.LayoutParameters.Height != screenHeight)
            {
                anchor.LayoutParameters = anchor.Parent is FrameLayout
                    ? (ViewGroup.LayoutParams)new FrameLayout.LayoutParams(screenWidth, screenHeight)
                    : new RelativeLayout.LayoutParams(screenWidth, screenHeight);
                anchor.BringToFront();
            }
            else
            {
                anchor.LayoutParameters = oldParams;
            }
        }

    }
}
