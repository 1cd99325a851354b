// Stand-in for Plugin.InAppBilling's product (Plugin.InAppBilling.InAppBillingProduct): a product the store sells.
namespace Plugin.InAppBilling
{
    public class InAppBillingProduct
    {
        public string ProductId { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        public string CurrencyCode { get; set; }
        public string LocalizedPrice { get; set; }
        public long MicrosPrice { get; set; }
    }
}
