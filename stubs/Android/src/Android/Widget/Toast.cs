// Stand-in for Mono.Android's Android.Widget.Toast: a short message. A shown toast is recorded on the device
// (AndroidDevice.Toasts) so the host can print it once.
using Android.Content;
using Android.Runtime;
using Android.Views;

namespace Android.Widget
{
    public class Toast : Java.Lang.Object
    {
        public Toast(Context context)
        {
        }

        /// <summary>The text given to MakeText (null for a toast with a custom view).</summary>
        public string Text { get; private set; }

        public ToastLength Duration { get; set; }

        public View View { get; set; }

        public static Toast MakeText(Context context, string text, ToastLength duration) => new Toast(context) { Text = text, Duration = duration };

        public static Toast MakeText(Context context, int resId, ToastLength duration) => MakeText(context, context.GetString(resId), duration);

        public void SetGravity(GravityFlags gravity, int xOffset, int yOffset)
        {
        }

        public void Show() => AndroidDevice.ShowToast(this);

        public void Cancel()
        {
        }
    }

    public enum ToastLength
    {
        Short = 0,
        Long = 1,
    }
}
