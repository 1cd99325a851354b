// Stand-in for AndroidX.MediaRouter.App.MediaRouteButton: the cast button (no cast device exists here).
using Android.Content;
using Android.Util;

namespace AndroidX.MediaRouter.App
{
    public class MediaRouteButton : Android.Views.View
    {
        public MediaRouteButton(Context context) : base(context)
        {
        }

        public MediaRouteButton(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }
    }
}
