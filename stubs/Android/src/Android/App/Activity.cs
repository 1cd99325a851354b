// Stand-in for Android.App.Activity (Mono.Android): an app screen.
namespace Android.App
{
    public partial class Activity : Android.Content.Context
    {
    }
}
