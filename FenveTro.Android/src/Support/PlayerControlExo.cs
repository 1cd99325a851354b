/*
 * Adapts an ExoPlayer instance to MediaController's IMediaPlayerControl so a MediaController
 * widget can drive it. Start and Pause set PlayWhenReady, SeekTo forwards the position, and the
 * read properties pass the player's values through, narrowing long milliseconds to int.
 */
using Android.Views;
using Android.Widget;
using Com.Google.Android.Exoplayer2;

namespace FenveTro.Android.Support
{
    public class PlayerControlExo : Java.Lang.Object, MediaController.IMediaPlayerControl
    {
        public SimpleExoPlayer Player { get; set; }

        public PlayerControlExo(SimpleExoPlayer player)
        {
            this.Player = player;
        }

        public int AudioSessionId
        {
            get { return Player.AudioSessionId; }
        }

        public int BufferPercentage
        {
            get { return Player.BufferedPercentage; }
        }

        public int CurrentPosition
        {
            get { return (int)Player.CurrentPosition; }
        }

        public int Duration
        {
            // A negative player duration, meaning the length is not yet known, is reported as -1.
            get { return Player.Duration < 0 ? -1 : (int)Player.Duration; }
        }

        public bool IsPlaying
        {
            // Reflects the request to play, so it stays true while the player is buffering as long
            // as PlayWhenReady is set.
            get { return Player.PlayWhenReady; }
        }

        public bool CanPause()
        {
            return true;
        }

        public bool CanSeekBackward()
        {
            return true;
        }

        public bool CanSeekForward()
        {
            return true;
        }

        public void Pause()
        {
            Player.PlayWhenReady = false;
        }

        public void SeekTo(int pos)
        {
            Player.SeekTo((long)pos);
        }

        public void Start()
        {
            Player.PlayWhenReady = true;
        }
    }
}
