// Stand-in for Plugin.InAppBilling's error kinds (Plugin.InAppBilling.PurchaseError): the ones the app handles.
namespace Plugin.InAppBilling
{
    public enum PurchaseError
    {
        AppStoreUnavailable,
        AlreadyOwned,
        InvalidProduct,
        ProductRequestFailed,
        UserCancelled
    }
}
