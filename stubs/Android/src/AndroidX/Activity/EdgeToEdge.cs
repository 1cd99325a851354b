// Stand-in for AndroidX.Activity.EdgeToEdge (Xamarin.AndroidX.Activity): drawing behind the system bars; nothing to
// do here.
namespace AndroidX.Activity
{
    public static class EdgeToEdge
    {
        public static void Enable(Android.App.Activity activity)
        {
        }
    }
}
