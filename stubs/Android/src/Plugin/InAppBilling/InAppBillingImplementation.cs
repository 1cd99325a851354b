// Stand-in for Plugin.InAppBilling's Google Play billing client (Plugin.InAppBilling.InAppBillingImplementation): the
// store lists its products; unpaid, a purchase fails (null) and there are no purchases; paid (tests only), a purchase
// returns an order id, token and product id and can be finalized, listed and consumed.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using System.Threading.Tasks;

namespace Plugin.InAppBilling
{
    public class InAppBillingImplementation
    {
        private readonly object gate = new object();
        private readonly List<(InAppBillingPurchase Purchase, ItemType Type)> purchases = new List<(InAppBillingPurchase, ItemType)>();

        /// <summary>The store's products: the app's subscription tiers.</summary>
        private readonly InAppBillingProduct[] products =
        {
            new InAppBillingProduct { ProductId = "com.fenvetro.android.monthly", Name = "Monthly", Description = "Monthly subscription", CurrencyCode = "USD", LocalizedPrice = "$14.99", MicrosPrice = 14990000 },
            new InAppBillingProduct { ProductId = "com.fenvetro.android.annual", Name = "Annual", Description = "Annual subscription", CurrencyCode = "USD", LocalizedPrice = "$119.88", MicrosPrice = 119880000 }
        };

        internal bool IsPaid { get; set; }

        public Task<bool> ConnectAsync(bool enablePendingPurchases = true)
        {
            return Task.FromResult(true);
        }

        public Task DisconnectAsync()
        {
            return Task.CompletedTask;
        }

        /// <summary>The store's products among productIds; all of them are subscriptions.</summary>
        public Task<IEnumerable<InAppBillingProduct>> GetProductInfoAsync(ItemType itemType, params string[] productIds)
        {
            var found = itemType == ItemType.Subscription ? products.Where(p => productIds.Contains(p.ProductId)).ToList() : new List<InAppBillingProduct>();
            return Task.FromResult<IEnumerable<InAppBillingProduct>>(found);
        }

        /// <summary>Buys the product: null (the purchase failed) on an unpaid device; an unknown product is refused.</summary>
        public Task<InAppBillingPurchase> PurchaseAsync(string productId, ItemType itemType, string obfuscatedAccountId = null, string obfuscatedProfileId = null, string subOfferToken = null)
        {
            if (products.All(p => p.ProductId != productId))
                throw new InAppBillingPurchaseException(PurchaseError.InvalidProduct);
            if (!IsPaid)
                return Task.FromResult<InAppBillingPurchase>(null);
            var purchase = new InAppBillingPurchase
            {
                Id = "GPA." + RandomNumberGenerator.GetInt32(1000, 10000) + "-" + RandomNumberGenerator.GetInt32(1000, 10000),
                PurchaseToken = Convert.ToHexString(RandomNumberGenerator.GetBytes(24)).ToLowerInvariant(),
                ProductId = productId,
                TransactionDateUtc = DateTime.UtcNow,
                Payload = obfuscatedAccountId
            };
            lock (gate)
                purchases.Add((purchase, itemType));
            return Task.FromResult(purchase);
        }

        /// <summary>Acknowledges purchases: true for each token of a purchase this store made.</summary>
        public Task<IEnumerable<(string Id, bool Success)>> FinalizePurchaseAsync(params string[] transactionIdentifier)
        {
            lock (gate)
                return Task.FromResult<IEnumerable<(string Id, bool Success)>>(transactionIdentifier
                    .Select(token => (token, purchases.Any(p => p.Purchase.PurchaseToken == token))).ToList());
        }

        /// <summary>The purchases of the type; none on an unpaid device.</summary>
        public Task<IEnumerable<InAppBillingPurchase>> GetPurchasesAsync(ItemType itemType)
        {
            lock (gate)
                return Task.FromResult<IEnumerable<InAppBillingPurchase>>(IsPaid
                    ? purchases.Where(p => p.Type == itemType).Select(p => p.Purchase).ToList()
                    : new List<InAppBillingPurchase>());
        }

        /// <summary>Consumes a purchase so it can be bought again; false when there is no such purchase.</summary>
        public Task<bool> ConsumePurchaseAsync(string productId, string transactionIdentifier)
        {
            lock (gate)
                return Task.FromResult(purchases.RemoveAll(p => p.Purchase.ProductId == productId && p.Purchase.PurchaseToken == transactionIdentifier) > 0);
        }
    }
}
