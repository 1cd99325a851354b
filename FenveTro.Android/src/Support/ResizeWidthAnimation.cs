/*
 * Animates only a view's layout width, from its width at construction to the target, updating its
 * layout params on each frame.
 */
using Android.Views;
using Android.Views.Animations;
namespace FenveTro.Android.Support
{
    public class ResizeWidthAnimation : Animation
    {
        private readonly View view;
        private readonly int width;
        private readonly int startWidth;

        public ResizeWidthAnimation(View view, int width)
        {
            this.view = view;
            this.width = width;
            startWidth = view.Width;
        }

        protected override void ApplyTransformation(float interpolatedTime, Transformation t)
        {
            // Shrinking from 200 to 50, time 0.4 gives 200 + (int)(-60) = 140.
            int newWidth = startWidth + (int)((width - startWidth) * interpolatedTime);
            view.Invalidate();
            view.LayoutParameters.Width = newWidth;
            view.RequestLayout();
        }

        public override bool WillChangeBounds()
        {
            return true;
        }

    }
}
