// Stand-in for Plugin.InAppBilling's purchase (Plugin.InAppBilling.InAppBillingPurchase): Id is the store's order id.
using System;

namespace Plugin.InAppBilling
{
    public class InAppBillingPurchase
    {
        public string Id { get; set; }
        public string ProductId { get; set; }
        public string PurchaseToken { get; set; }
        public DateTime TransactionDateUtc { get; set; }
        public string Payload { get; set; }
    }
}
