// Stand-in for AndroidX.Core.View (WindowCompat, WindowInsetsCompat, WindowInsetsControllerCompat): system bars; there
// are none to hide here.
namespace AndroidX.Core.View
{
    public static class WindowCompat
    {
        public static WindowInsetsControllerCompat GetInsetsController(Android.Views.Window window, Android.Views.View view) => new WindowInsetsControllerCompat();
    }

    public class WindowInsetsCompat : Java.Lang.Object
    {
        public static class Type
        {
            public static int NavigationBars() => 2;
        }
    }

    public class WindowInsetsControllerCompat : Java.Lang.Object
    {
        public const int BehaviorShowTransientBarsBySwipe = 2;

        /// <summary>
        /// Only stored in this stub; AndroidX applies it to how hidden bars reappear.
        /// </summary>
        public int SystemBarsBehavior { get; set; }

        public void Hide(int types)
        {
        }
    }
}
