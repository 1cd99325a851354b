using System;
using System.Threading.Tasks;

namespace FenveTro.MVVM
{
    /// <summary>
    /// The type parameter named SubscriptionRequestModel is a generic placeholder, not the model
    /// class of that name; each store implementation chooses the type that PurchaseItem and
    /// CheckRestorePurchase return. The string half of their tuples travels alongside it, so
    /// callers must read both items. QueryAndConsumeNonRenewable alone takes a concrete
    /// SubscriptionViewModel, which ties this contract to the MVVM layer even where the platform
    /// billing code has no other use for it.
    /// </summary>
    public interface IInAppBillingService<SubscriptionRequestModel> 
    {
        /// <summary>
        /// Request to purchase an item.
        /// </summary>
        /// <param name="productId">ID of the product being purchased.</param>
        /// <param name="itemType">Type of the product being purchased.</param>
        /// <param name="payload">Developer-specified string; must be less than 256 characters.</param>
        /// <returns name="purchase">Purchase object of the item purchased.</returns>
        Task<Tuple<SubscriptionRequestModel, string>> PurchaseItem(string productId, int itemType, string payload);


        /// <summary>
        /// Queries the store inventory for the product ID passed in
        /// </summary>
        /// <param name="productId">ID of the product being queried.</param>
        Task<string> QueryInventoryAsync(string productId);

        /// <summary>
        /// Queries for a payment that has not yet been consumed and consumes it.
        /// If the product is found, it consumes the purchase and returns to let the 
        /// calling process know it can grant the items for that product in their app.
        /// </summary>
        /// <param name="vm">Subscription view model requesting the consumption.</param>
        /// <returns>Tuple containing a bool indicating success/fail of the consumption, 
        /// and a string containing a msg indicating the transaction result.
        /// </returns>
        Task<Tuple<bool, string>> QueryAndConsumeNonRenewable(FenveTro.MVVM.ViewModels.SubscriptionViewModel vm);

        /// <summary>
        /// Checks for a previous purchase that can be restored
        /// </summary>
        Task<Tuple<SubscriptionRequestModel, String>> CheckRestorePurchase();

        /// <summary>
        /// Checks and returns true if the specified product has been purchased
        /// </summary>
        /// <param name="productId">ID of the product being checked.</param>
        Task<bool> WasItemPurchased(string productId);

    }
}
