// Stand-in for Microsoft.Maui Essentials' Android entry points (Microsoft.Maui.ApplicationModel.Platform): Init with
// the activity, and the hand-on of permission results (nothing waits for them here).
namespace Microsoft.Maui.ApplicationModel
{
    public static class Platform
    {
        public static Android.App.Activity CurrentActivity { get; private set; }

        public static void Init(Android.App.Activity activity, Android.OS.Bundle bundle) => CurrentActivity = activity;

        public static void OnRequestPermissionsResult(int requestCode, string[] permissions, Android.Content.PM.Permission[] grantResults)
        {
        }
    }
}
