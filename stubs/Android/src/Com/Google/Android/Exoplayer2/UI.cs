// Stand-in for ExoPlayer 2's views (Com.Google.Android.Exoplayer2.UI): PlayerView shows a player and its controller
// (its settings are kept, nothing is drawn); the track selection dialog is an empty dialog.
using Android.App;
using Android.Content;
using Android.Util;
using Android.Widget;

namespace Com.Google.Android.Exoplayer2.UI
{
    public class AspectRatioFrameLayout : FrameLayout
    {
        public const int ResizeModeFit = 0;
        public const int ResizeModeFill = 3;

        public AspectRatioFrameLayout(Context context) : base(context)
        {
        }

        public AspectRatioFrameLayout(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }
    }

    public class PlayerView : FrameLayout
    {
        public PlayerView(Context context) : base(context)
        {
            SubtitleView = new SubtitleView(context);
        }

        public PlayerView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            SubtitleView = new SubtitleView(context);
        }

        /// <summary>
        /// The player is only stored here, whereas PlayerView would attach the player's video
        /// output and listeners to its views.
        /// </summary>
        public IPlayer Player { get; set; }

        public SubtitleView SubtitleView { get; }

        public int ResizeMode { get; set; } = AspectRatioFrameLayout.ResizeModeFit;

        public bool UseController { get; set; } = true;

        public bool UseArtwork { get; set; } = true;

        public bool ControllerAutoShow { get; set; } = true;

        public bool ControllerHideOnTouch { get; set; } = true;

        public int ControllerShowTimeoutMs { get; set; } = 5000;

        /// <summary>
        /// This does nothing here, whereas PlayerView shows or hides its playback controls.
        /// </summary>
        public void ShowController()
        {
        }

        public void HideController()
        {
        }
    }

    public class SubtitleView : FrameLayout
    {
        public SubtitleView(Context context) : base(context)
        {
        }
    }

    public sealed class TrackSelectionDialogBuilder : Java.Lang.Object
    {
        readonly Context context;

        public TrackSelectionDialogBuilder(Context context, string title, IPlayer player, int trackType)
        {
            this.context = context;
        }

        public TrackSelectionDialogBuilder SetShowDisableOption(bool showDisableOption) => this;

        public TrackSelectionDialogBuilder SetAllowAdaptiveSelections(bool allowAdaptiveSelections) => this;

        /// <summary>A dialog listing the player's tracks: none are known here.</summary>
        public Dialog Build() => new Dialog(context);
    }
}
