using Android.Content;
using Android.Graphics;
using Android.Util;
using Android.Views;

namespace FenveTro.Android
{
    /// <summary>
    /// A progress arc (the score card's gauges): a value out of a maximum, with its colours and a
    /// pointer the user may drag when touch is enabled.
    /// </summary>
    public class CrescentProgressBar : View
    {
        public CrescentProgressBar(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        private int max = 100;
        private int progress;
        private Color circleProgressColor, pointerColor;
        private int pointerAlpha = 255;
        private bool isTouchEnabled = true;

        public void SetMax(int max) => this.max = max;

        public void SetProgress(int progress) => this.progress = System.Math.Min(progress, max);

        public void SetCircleProgressColor(Color color) => circleProgressColor = color;

        public void SetPointerColor(Color color) => pointerColor = color;

        public void SetPointerAlpha(int alpha) => pointerAlpha = alpha;

        public void SetIsTouchEnabled(bool enabled) => isTouchEnabled = enabled;
    }
}
