using Android.Content;
using Android.Graphics;
using Android.Util;

namespace FenveTro.Android
{
    /// <summary>
    /// The scorecard's crescent gauge: a progress bar drawn as an arc, with a pointer the user could drag when touch
    /// is on.
    /// </summary>
    public class CrescentProgressBar : ProgressBar
    {
        public CrescentProgressBar(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        public bool IsTouchEnabled { get; private set; } = true;

        public Color CircleProgressColor { get; private set; }

        public void SetProgress(int value) => Progress = value;

        public void SetMax(int value) => Max = value;

        public void SetIsTouchEnabled(bool enabled) => IsTouchEnabled = enabled;

        public void SetPointerAlpha(int alpha)
        {
        }

        public void SetPointerColor(Color color)
        {
        }

        public void SetCircleProgressColor(Color color) => CircleProgressColor = color;
    }
}
