// Stand-in for the Amazon In-App Purchasing SDK (Com.Amazon.Device.Iap): the Amazon store is not available here, so a
// registered listener is never called and nothing can be bought.
using Android.Content;

namespace Com.Amazon.Device.Iap
{
    /// <summary>Receives the store's responses.</summary>
    public interface IPurchasingListener : global::Android.Runtime.IJavaObject
    {
    }

    public static class PurchasingService
    {
        public static void RegisterListener(Context context, IPurchasingListener listener)
        {
        }
    }
}
