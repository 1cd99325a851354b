// Stand-in for Android.Widget.TextView (Mono.Android): a view that shows text.
namespace Android.Widget
{
    public partial class TextView : Java.Lang.Object
    {
    }
}
