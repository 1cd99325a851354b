// Stand-in for Plugin.InAppBilling's purchase error (Plugin.InAppBilling.InAppBillingPurchaseException).
using System;

namespace Plugin.InAppBilling
{
    public class InAppBillingPurchaseException : Exception
    {
        public InAppBillingPurchaseException(PurchaseError error) : base("Billing failed: " + error)
        {
            PurchaseError = error;
        }

        public PurchaseError PurchaseError { get; }
    }
}
