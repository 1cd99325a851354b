/*
 * Wraps the Plugin.InAppBilling client for Google Play behind
 * IInAppBillingService<GooglePlayRequestModel>. It looks up a product, buys it, consumes one-time
 * purchases that have already been processed, picks a purchase to restore, and checks ownership.
 * Each public method connects with ConnectAsync and disconnects in a finally block, so no billing
 * session is kept between calls. Purchase errors come back as localized messages built from
 * resources on the current activity, and user cancellation gives an empty message. Purchases are
 * matched to the logged-in user by comparing their Payload with SecurityContext.UserId. That id is
 * also written into every GooglePlayRequestModel built here.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Android.App;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using FenveTro.MVVM;
using FenveTro.MVVM.Models;
using FenveTro.MVVM.ViewModels;
using Microsoft.Maui.ApplicationModel;
using MvvmCross;
using MvvmCross.Base;
using Newtonsoft.Json;
using Plugin.CurrentActivity;
using Plugin.InAppBilling;

namespace FenveTro.Android.Support
{
    /// <summary>
    /// The class has no fields. Every method works on the plugin's shared CrossInAppBilling.Current
    /// instance and on the static SecurityContext.UserId.
    /// </summary>
    public class InAppBillingService : IInAppBillingService<GooglePlayRequestModel>
    {
        /// <summary>
        /// Uses AppInfo.PackageName when it holds non-whitespace text and otherwise falls back to a
        /// fixed package name. The result is copied into every GooglePlayRequestModel this class
        /// builds.
        /// </summary>
        public string PackageName => string.IsNullOrWhiteSpace(AppInfo.PackageName) ? "com.fenvetro.android" : AppInfo.PackageName;

        /// <summary>
        /// Gets the product based on the productId to subscribe
        /// </summary>
        /// <param name="productId">Product id</param>
        /// <returns>Serialized product with its item type, or null</returns>
        public async Task<string> QueryInventoryAsync(string productId)
        {
            // The lookups sit inside try so that the finally block disconnects on every exit,
            // including the early null return below.
            try
            {
                // The converter is resolved from the MvvmCross container on each call and is used
                // only to serialize the found product.
                var jsonConverter = Mvx.IoCProvider.Resolve<IMvxJsonConverter>();

                var connected = await CrossInAppBilling.Current.ConnectAsync(true);
                // A failed connection yields null, the same value the caller gets when the product
                // is not found or an error occurs.
                if (!connected) return null;

                // Subscriptions are queried first, so an id that exists as both a subscription and
                // a one-time product is reported as a subscription.
                IEnumerable<InAppBillingProduct> productList = await CrossInAppBilling.Current.GetProductInfoAsync(ItemType.Subscription, new string[] { productId });

                if (productList != null && productList.Any())
                {
                    // Only one id was requested, so only the first returned product is used.
                    var product = productList.FirstOrDefault();

                    // Copies the product into InAppBillingProductWithType so the JSON also carries
                    // the item type as an int and a renewal flag. For a subscription, ItemType is
                    // (int)ItemType.Subscription and IsRenewal is true. PurchaseItem later
                    // receives that int back as its itemType.
                    var itemToSerialize = new InAppBillingProductWithType
                    {
                        CurrencyCode = product.CurrencyCode,
                        Description = product.Description,
                        LocalizedPrice = product.LocalizedPrice,
                        MicrosPrice = product.MicrosPrice,
                        Name = product.Name,
                        ProductId = product.ProductId,
                        ItemType = (Int32)ItemType.Subscription,
                        IsRenewal = true
                    };

                    return jsonConverter.SerializeObject(itemToSerialize);
                }
                else
                {
                    // The one-time product lookup runs only when the subscription query returned
                    // null or an empty list.
                    productList = await CrossInAppBilling.Current.GetProductInfoAsync(ItemType.InAppPurchase, new string[] { productId });
                    if (productList != null && productList.Any())
                    {
                        var product = productList.FirstOrDefault();

                        // Same copy as above, but ItemType holds the in-app purchase value and
                        // IsRenewal is false.
                        var itemToSerialize = new InAppBillingProductWithType
                        {
                            CurrencyCode = product.CurrencyCode,
                            Description = product.Description,
                            LocalizedPrice = product.LocalizedPrice,
                            MicrosPrice = product.MicrosPrice,
                            Name = product.Name,
                            ProductId = product.ProductId,
                            ItemType = (Int32)ItemType.InAppPurchase,
                            IsRenewal = false
                        };

                        return jsonConverter.SerializeObject(itemToSerialize);
                    }
                }
            }
            catch (InAppBillingPurchaseException purchaseEx)
            {
                // The error code is mapped to a localized message. Here the message is only
                // written to the console, and the caller still receives null.
                string message = string.Empty;
                switch (purchaseEx.PurchaseError)
                {
                    case PurchaseError.AlreadyOwned:
                        message = CrossCurrentActivity.Current.Activity.GetString(Resource.String.error_billing_already_owned_message);
                        break;

                    case PurchaseError.AppStoreUnavailable:
                        message = CrossCurrentActivity.Current.Activity.GetString(Resource.String.error_billing_appstore_unavailable_message);
                        break;

                    case PurchaseError.ProductRequestFailed:
                        message = CrossCurrentActivity.Current.Activity.GetString(Resource.String.error_billing_unavailable_message);
                        break;

                    case PurchaseError.InvalidProduct:
                        message = CrossCurrentActivity.Current.Activity.GetString(Resource.String.error_billing_invalid_product_message);
                        break;

                    case PurchaseError.UserCancelled:
                        // A user cancellation gets an empty message instead of an error text.
                        message = string.Empty;
                        break;

                    default:
                        message = CrossCurrentActivity.Current.Activity.GetString(Resource.String.error_message);
                        break;
                }

                // The message goes to the console only. The null return does not tell the caller
                // which error occurred.
                Console.WriteLine($"InAppBillingPurchaseException: {message}");
                return null;
            }
            catch (Exception ex)
            {
                // Any other exception also yields null, with nothing logged.
                return null;
            }
            finally
            {
                // Runs after any return inside try or catch, so the billing connection is closed
                // before the caller sees the result.
                await CrossInAppBilling.Current.DisconnectAsync();
            }

            // Reached when neither the subscription query nor the in-app query found the product.
            return null;
        }

        /// <summary>
        /// Purchase product
        /// </summary>
        /// <param name="productId">Product id</param>
        /// <returns>Tuple<GooglePlayRequestModel, string></returns>
        public async Task<Tuple<GooglePlayRequestModel, string>> PurchaseItem(string productId, int itemType, string payload)
        {
            try
            {
                var connected = await CrossInAppBilling.Current.ConnectAsync(true);
                // On a failed connection, the model is null and a fixed English text is returned.
                // The finally block still disconnects.
                if (!connected) return Tuple.Create<GooglePlayRequestModel, string>(null, "Could not connect to in app billing service.");

                // The int itemType is cast straight to the plugin's ItemType enum, so it must be
                // one of that enum's values, such as the ItemType field from QueryInventoryAsync's
                // JSON.
                var purchase = await CrossInAppBilling.Current.PurchaseAsync(productId, (ItemType)itemType, null, null, null);

                // Failed to purchase
                if (purchase == null) return Tuple.Create<GooglePlayRequestModel, string>(null, CrossCurrentActivity.Current.Activity.GetString(Resource.String.error_message));

                // Builds the record of the purchase. DeveloperPayload is the logged-in user's id,
                // and PackageName comes from the property above.
                var gPlayRequest = new GooglePlayRequestModel
                {
                    DeveloperPayload = SecurityContext.UserId,
                    OrderId = purchase.Id,
                    PackageName = PackageName,
                    ProductId = purchase.ProductId,
                    PurchaseTime = purchase.TransactionDateUtc,
                    PurchaseToken = purchase.PurchaseToken,
                    IsRenewal = itemType != (Int32)ItemType.InAppPurchase
                };

                // On success the message is the literal "Success". Callers can tell success from
                // failure by whether the model is null.
                return Tuple.Create<GooglePlayRequestModel, string>(gPlayRequest, "Success");
            }
            catch (InAppBillingPurchaseException purchaseEx)
            {
                // Same error mapping as in QueryInventoryAsync, but here the message is returned
                // to the caller. UserCancelled gives an empty message with a null model.
                string message = string.Empty;
                switch (purchaseEx.PurchaseError)
                {
                    case PurchaseError.AlreadyOwned:
                        message = CrossCurrentActivity.Current.Activity.GetString(Resource.String.error_billing_already_owned_message);
                        break;

                    case PurchaseError.AppStoreUnavailable:
                        message = CrossCurrentActivity.Current.Activity.GetString(Resource.String.error_billing_appstore_unavailable_message);
                        break;

                    case PurchaseError.ProductRequestFailed:
                        message = CrossCurrentActivity.Current.Activity.GetString(Resource.String.error_billing_unavailable_message);
                        break;

                    case PurchaseError.InvalidProduct:
                        message = CrossCurrentActivity.Current.Activity.GetString(Resource.String.error_billing_invalid_product_message);
                        break;

                    case PurchaseError.UserCancelled:
                        message = string.Empty;
                        break;

                    default:
                        message = CrossCurrentActivity.Current.Activity.GetString(Resource.String.error_message);
                        break;
                }

                Console.WriteLine($"Failed to purchase. Error: {message}");
                return Tuple.Create<GooglePlayRequestModel, string>(null, message);
            }
            catch (Exception ex)
            {
                // Unexpected errors are logged with their own text, but the caller only gets the
                // generic error_message resource.
                Console.WriteLine($"Failed to purchase. Error: {ex.Message}");
                return Tuple.Create<GooglePlayRequestModel, string>(null, CrossCurrentActivity.Current.Activity.GetString(Resource.String.error_message));
            }
            finally
            {
                // The connection is closed whatever the outcome, including after PurchaseAsync
                // throws.
                await CrossInAppBilling.Current.DisconnectAsync();
            }
        }

        /// <summary>
        /// Consume the logged-in user's non-renewable purchases that were already processed
        /// </summary>
        /// <param name="vm">Subscription view model</param>
        /// <returns>Tuple<bool, string></returns>
        public async Task<Tuple<bool, string>> QueryAndConsumeNonRenewable(SubscriptionViewModel vm)
        {
            // Stays false unless the loop meets a purchase that should not be consumed. Early
            // returns and errors report the value it had at that point.
            bool shouldCallRestore = false;

            try
            {
                var connected = await CrossInAppBilling.Current.ConnectAsync(true);
                // A failed connection and a null view model both return false with the same fixed
                // message.
                if (!connected || vm == null) return Tuple.Create<bool, string>(shouldCallRestore, "There is no gmail account associated with the device.");

                // Only one-time purchases are fetched, because only those can be consumed.
                var purchases = await CrossInAppBilling.Current.GetPurchasesAsync(ItemType.InAppPurchase);

                // Keeps purchases whose Payload equals the current user id as a string. If
                // purchases is null, the list is null, the count check is false, and the loop is
                // skipped.
                var purchasedItem = purchases?.Where(x => x.Payload == SecurityContext.UserId.ToString())?.ToList();
                if (purchasedItem?.Count > 0)
                {
                    foreach (var item in purchasedItem)
                    {
                        // The view model's check runs on a thread-pool thread through Task.Run.
                        // Its boolean result decides whether the purchase is consumed.
                        var shouldConsume = await Task.Run(() => { return vm.CheckGooglePlayNonRenewablePurchase(item.PurchaseToken); });
                        if(shouldConsume)
                        {
                            // Consuming a one-time Google Play purchase lets the same product be
                            // bought again.
                            await CrossInAppBilling.Current.ConsumePurchaseAsync(item.ProductId, item.PurchaseToken);
                        } else
                        {
                            // One unconsumed purchase is enough to set the flag. For example, with
                            // two purchases checked as true and false, one is consumed and the
                            // method returns (true, "").
                            shouldCallRestore = true;
                        }
                    }
                }
                return Tuple.Create<bool, string>(shouldCallRestore, "");
            }
            catch (InAppBillingPurchaseException purchaseEx)
            {
                string message = string.Empty;
                switch (purchaseEx.PurchaseError)
                {
                    case PurchaseError.AlreadyOwned:
                        message = CrossCurrentActivity.Current.Activity.GetString(Resource.String.error_billing_already_owned_message);
                        break;

                    case PurchaseError.AppStoreUnavailable:
                        message = CrossCurrentActivity.Current.Activity.GetString(Resource.String.error_billing_appstore_unavailable_message);
                        break;

                    case PurchaseError.ProductRequestFailed:
                        message = CrossCurrentActivity.Current.Activity.GetString(Resource.String.error_billing_unavailable_message);
                        break;

                    case PurchaseError.InvalidProduct:
                        message = CrossCurrentActivity.Current.Activity.GetString(Resource.String.error_billing_invalid_product_message);
                        break;

                    case PurchaseError.UserCancelled:
                        message = string.Empty;
                        break;

                    default:
                        message = CrossCurrentActivity.Current.Activity.GetString(Resource.String.error_message);
                        break;
                }

                // Returns the flag as it stood when the exception occurred, so consumptions and
                // flags from earlier loop passes are kept.
                return Tuple.Create<bool, string>(shouldCallRestore, message);
            }
            catch (Exception ex)
            {
                // For any other exception, the flag is returned with the generic error_message
                // resource.
                return Tuple.Create<bool, string>(shouldCallRestore, CrossCurrentActivity.Current.Activity.GetString(Resource.String.error_message));
            }
            finally
            {
                await CrossInAppBilling.Current.DisconnectAsync();
            }
        }

        /// <summary>
        /// Check if the purchase belongs to logged-in user
        /// </summary>
        /// <returns>Tuple<GooglePlayRequestModel, string></returns>
        public async Task<Tuple<GooglePlayRequestModel, string>> CheckRestorePurchase()
        {
            // Both candidates start as null. The checks below depend on which of them get
            // assigned.
            InAppBillingPurchase purchasedItem = null, purchasedProductItem = null;
            GooglePlayRequestModel model = null;
            try
            {
                var connected = await CrossInAppBilling.Current.ConnectAsync(true);
                if(!connected) return Tuple.Create<GooglePlayRequestModel, string>(null, "There is no gmail account associated with the device.");

                // Both purchase queries run at once. Task.WhenAll returns their results in
                // argument order, so index 0 holds subscriptions and index 1 holds in-app
                // purchases.
                var purchaseList = await Task.WhenAll(
                    CrossInAppBilling.Current.GetPurchasesAsync(ItemType.Subscription),
                    CrossInAppBilling.Current.GetPurchasesAsync(ItemType.InAppPurchase)
                );

                if (purchaseList == null) return null;
                var purchases = purchaseList[0].ToList(); // Get all subscriptions
                var productPurchases = purchaseList[1].ToList(); // Get all in app purchases

                // Picks the current user's newest one-time purchase by TransactionDateUtc. It
                // stays null when there are none.
                if(productPurchases.Count > 0) purchasedProductItem = productPurchases?.Where(x => x.Payload == SecurityContext.UserId.ToString())?.OrderByDescending(x => x.TransactionDateUtc)?.FirstOrDefault();
                // Picks the current user's newest subscription the same way.
                purchasedItem = purchases?.Where(x => x.Payload == SecurityContext.UserId.ToString())?.OrderByDescending(x => x.TransactionDateUtc)?.FirstOrDefault();
                // When the user owns neither kind, the model is null and the
                // error_not_bought_message text is returned.
                if (purchasedProductItem == null && purchasedItem == null) return Tuple.Create<GooglePlayRequestModel, string>(null, CrossCurrentActivity.Current.Activity.GetString(Resource.String.error_not_bought_message));

                if (purchasedProductItem != null && purchasedItem != null)
                {
                    // When both exist, the later transaction wins. The comparison is strict, so
                    // equal dates select the one-time purchase. For example, a subscription on the
                    // 5th against a product on the 3rd restores the subscription.
                    if (purchasedItem.TransactionDateUtc > purchasedProductItem.TransactionDateUtc)
                    {
                        var date = purchasedItem.TransactionDateUtc;
                        model = new GooglePlayRequestModel
                        {
                            DeveloperPayload = SecurityContext.UserId,
                            OrderId = purchasedItem.Id,
                            PackageName = PackageName,
                            ProductId = purchasedItem.ProductId,
                            PurchaseTime = date,
                            PurchaseToken = purchasedItem.PurchaseToken,
                            IsRenewal = true
                        };
                    }
                    else
                    {
                        var date = purchasedProductItem.TransactionDateUtc;
                        model = new GooglePlayRequestModel
                        {
                            DeveloperPayload = SecurityContext.UserId,
                            OrderId = purchasedProductItem.Id,
                            PackageName = PackageName,
                            ProductId = purchasedProductItem.ProductId,
                            PurchaseTime = date,
                            PurchaseToken = purchasedProductItem.PurchaseToken,
                            IsRenewal = false
                        };
                    }
                }
                else
                {
                    // Only one of the two candidates exists here, so whichever is non-null is
                    // used.
                    if (purchasedItem != null)
                    {
                        var date = purchasedItem.TransactionDateUtc;
                        model = new GooglePlayRequestModel
                        {
                            DeveloperPayload = SecurityContext.UserId,
                            OrderId = purchasedItem.Id,
                            PackageName = PackageName,
                            ProductId = purchasedItem.ProductId,
                            PurchaseTime = date,
                            PurchaseToken = purchasedItem.PurchaseToken,
                            IsRenewal = true
                        };
                    }
                    else
                    {
                        var date = purchasedProductItem.TransactionDateUtc;
                        model = new GooglePlayRequestModel
                        {
                            DeveloperPayload = SecurityContext.UserId,
                            OrderId = purchasedProductItem.Id,
                            PackageName = PackageName,
                            ProductId = purchasedProductItem.ProductId,
                            PurchaseTime = date,
                            PurchaseToken = purchasedProductItem.PurchaseToken,
                            IsRenewal = false
                        };
                    }
                }

                // "Success" is returned together with the chosen model, whose IsRenewal is true
                // for a subscription and false for a one-time purchase.
                return Tuple.Create<GooglePlayRequestModel, string>(model, "Success");
            }
            catch (InAppBillingPurchaseException purchaseEx)
            {
                string message = string.Empty;
                switch (purchaseEx.PurchaseError)
                {
                    case PurchaseError.AlreadyOwned:
                        message = CrossCurrentActivity.Current.Activity.GetString(Resource.String.error_billing_already_owned_message);
                        break;

                    case PurchaseError.AppStoreUnavailable:
                        message = CrossCurrentActivity.Current.Activity.GetString(Resource.String.error_billing_appstore_unavailable_message);
                        break;

                    case PurchaseError.ProductRequestFailed:
                        message = CrossCurrentActivity.Current.Activity.GetString(Resource.String.error_billing_unavailable_message);
                        break;

                    case PurchaseError.InvalidProduct:
                        message = CrossCurrentActivity.Current.Activity.GetString(Resource.String.error_billing_invalid_product_message);
                        break;

                    case PurchaseError.UserCancelled:
                        message = string.Empty;
                        break;

                    default:
                        message = CrossCurrentActivity.Current.Activity.GetString(Resource.String.error_message);
                        break;
                }

                // Same error mapping as in the other methods. The model is always null on this
                // path.
                return Tuple.Create<GooglePlayRequestModel, string>(null, message);
            }
            catch (Exception ex)
            {
                // Any other exception gives a null model and the generic error_message resource.
                return Tuple.Create<GooglePlayRequestModel, string>(null, CrossCurrentActivity.Current.Activity.GetString(Resource.String.error_message));
            }
            finally
            {
                // Disconnects after every outcome, including the early returns inside the try
                // block.
                await CrossInAppBilling.Current.DisconnectAsync();
            }
        }

        /// <summary>
        /// Check whether the product was subscribed or not
        /// </summary>
        /// <param name="productId">Product id</param>
        /// <returns>Boolean</returns>
        public async Task<bool> WasItemPurchased(string productId)
        {
            // The client is held in a local variable so the finally block disconnects the same
            // instance that was connected.
            var billing = CrossInAppBilling.Current;
            try
            {
                var connected = await billing.ConnectAsync(true);
                if (!connected) return false;

                // Product info for both item types is requested at the same time. Task.WhenAll
                // returns an array of the two results.
                var purchaseList = await Task.WhenAll(
                    billing.GetProductInfoAsync(ItemType.Subscription, new string[] { productId }),
                    billing.GetProductInfoAsync(ItemType.InAppPurchase, new string[] { productId })
                );

                if (purchaseList == null) return false;
                // Owned purchases of each type are fetched one after the other and then joined
                // into one list.
                var subscriptionList = await CrossInAppBilling.Current.GetPurchasesAsync(ItemType.Subscription);
                var inAppList = await CrossInAppBilling.Current.GetPurchasesAsync(ItemType.InAppPurchase);

                var subscriptions = subscriptionList.ToList();
                var inapps = inAppList.ToList();

                IEnumerable<InAppBillingPurchase> allPurchases = subscriptions.Concat(inapps);
                var purchases = allPurchases.ToList();

                // Returns true when any owned purchase, subscription or one-time, has a ProductId
                // exactly equal to productId. String.Equals is ordinal and case-sensitive.
                return purchases != null &&
                        purchases.Any(p => p.ProductId.Equals(productId));
            }
            catch (InAppBillingPurchaseException)
            {
            }
            catch (Exception)
            {
            }
            finally
            {
                await billing.DisconnectAsync();
            }

            // Reached only after an exception. Both catch blocks ignore the error, so any failure
            // reports the item as not purchased.
            return false;
        }
    }

    /// <summary>
    /// The plugin's product type plus two fields, so the serialized JSON from QueryInventoryAsync
    /// tells the caller how to buy the item.
    /// </summary>
    public class InAppBillingProductWithType : InAppBillingProduct
    {
        /// <summary>
        /// True for subscriptions and false for one-time products, as set in QueryInventoryAsync.
        /// </summary>
        public bool IsRenewal { get; set; }
        /// <summary>
        /// The plugin's ItemType enum value stored as an int. PurchaseItem casts it back to the
        /// enum.
        /// </summary>
        public int ItemType { get; set; }
    }
}
