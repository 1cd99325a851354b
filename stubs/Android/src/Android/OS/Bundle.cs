// Stand-in for Android.OS.Bundle (Mono.Android): a map of saved values.
namespace Android.OS
{
    public sealed partial class Bundle : Java.Lang.Object
    {
    }
}
