// Stand-in for Plugin.InAppBilling's entry point (Plugin.InAppBilling.CrossInAppBilling): the billing client of the
// device. It answers unpaid; only a test's own call to SetPaidForTests makes it answer paid.
namespace Plugin.InAppBilling
{
    public static class CrossInAppBilling
    {
        public static InAppBillingImplementation Current { get; } = new InAppBillingImplementation();

        /// <summary>
        /// Test-only: while paid is true, purchases succeed and GetPurchasesAsync lists them; false
        /// (the start) is an unpaid device. Nothing but a test calls this.
        /// </summary>
        public static void SetPaidForTests(bool paid)
        {
            Current.IsPaid = paid;
        }
    }
}
