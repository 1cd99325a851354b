/*
 * Moves a seek bar on a countdown timer. Without a cast helper it uses elapsed time from the bar's
 * starting value; with one, it uses the remote player's position while that player is playing.
 */
using Android.App;
using Android.Gms.Cast.Framework;
using Android.OS;
using Android.Widget;
using FenveTro.Android.Support;
using System;

namespace FenveTro.Android
{
    class RemoteSeekBarTimer : CountDownTimer
    {
        Activity activity;
        SeekBar seekBar;
        int seekBarBeginValue = 0;
        CastHelper castHelper;
        public RemoteSeekBarTimer(Activity activity, long millisInFuture, long countDownInterval, SeekBar seekBar, CastHelper castHelper = null)
                : base(millisInFuture, countDownInterval)
        {
            this.activity = activity;
            this.seekBar = seekBar;
            // Read once here, so a timer created after a seek carries on from where the bar was.
            seekBarBeginValue = seekBar.Progress;
            this.castHelper = castHelper as CastHelper;
        }

        /// <summary>
        /// Sets the bar to its end whether or not a cast helper is in use.
        /// </summary>
        public override void OnFinish()
        {
            // when the timer is finished, just set to the max (end of progressbar)
            seekBar.Progress = seekBar.Max;
        }

        /// <summary>
        /// Without a cast helper the bar shows Max minus the remaining time plus the start value,
        /// so Max 60000, start 10000 and 55000 ms left give 15000. With a cast helper the bar moves
        /// only while the remote player is playing.
        /// </summary>
        public override void OnTick(long millisUntilFinished)
        {
            // this is called at each interval
            activity.RunOnUiThread(() =>
            {
                if (castHelper is null && seekBar.Max > 0)
                {
                    // just increment the progress bar 
                    seekBar.Progress = (int)(seekBar.Max - millisUntilFinished + seekBarBeginValue);
                }
                else if (castHelper?.CastPlayerState == CastPlayerState.Playing)
                {
                    seekBar.Progress = (int)castHelper.GetRemotePlayerCurrentPosition();
                }
            });
        }
    }
}
