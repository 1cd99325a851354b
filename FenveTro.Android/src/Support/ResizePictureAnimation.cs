/*
 * Animates a view's layout width and height from its size when the animation is constructed to the
 * given target, rewriting its layout params and requesting a layout pass on every frame.
 */
using Android.Views;
using Android.Views.Animations;
namespace FenveTro.Android.Support
{
    public class ResizePictureAnimation : Animation
    {
        private readonly View view;
        private readonly int width;
        private readonly int height;
        private readonly int startWidth;
        private readonly int startHeight;

        public ResizePictureAnimation(View view, int width, int height)
        {
            this.view = view;
            this.width = width;
            this.height = height;
            startHeight = view.Height;
            startWidth = view.Width;
        }

        protected override void ApplyTransformation(float interpolatedTime, Transformation t)
        {
            // This is a linear blend, truncated: going from 100 to 300, time 0.5 gives 100 + 100 =
            // 200. The start size is read in the constructor, so a view not yet laid out starts
            // from 0.
            var newWidth = startWidth + (int)((width - startWidth) * interpolatedTime);
            var newHeight = startHeight + (int)((height - startHeight) * interpolatedTime);
            view.LayoutParameters.Height = newHeight;
            view.LayoutParameters.Width = newWidth;
            view.RequestLayout();
        }

        public override bool WillChangeBounds()
        {
            return true;
        }
    }
}
