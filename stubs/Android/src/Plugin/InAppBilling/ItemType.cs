// Stand-in for Plugin.InAppBilling's product kinds (Plugin.InAppBilling.ItemType).
namespace Plugin.InAppBilling
{
    public enum ItemType
    {
        InAppPurchase,
        Subscription
    }
}
