/*
 * Buys subscriptions through CrossInAppBilling, which TestApp resets to unpaid, and sends Google
 * Play receipts to the back end through BaseViewModel.SendGooglePlayReceipt. The tests read the
 * outcome from the user's role in SecurityContext and on the server, and from
 * SubscriptionViewModel's status info. They also check SubscriptionReceipt rows in the local
 * database, which hold a receipt only while the server has not answered it. A paid purchase comes
 * only from SetPaidForTests(true), set around a single purchase.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using FenveTro.MVVM;
using FenveTro.MVVM.Database;
using FenveTro.MVVM.Model;
using FenveTro.MVVM.Models;
using FenveTro.MVVM.ViewModels;
using Microsoft.Maui.ApplicationModel;
using Newtonsoft.Json;
using Plugin.InAppBilling;
using Xunit;

namespace FenveTro.Tests
{
    /// <summary>Buying a subscription with the billing stand-in, the receipts the back end takes or refuses, and the subscription info.</summary>
    public sealed class SubscriptionTests : IDisposable
    {
        /// <summary>
        /// Product id of the annual tier, used for the purchases and receipts below.
        /// </summary>
        private const string Annual = "com.fenvetro.android.annual";

        private readonly TestApp app = new TestApp();

        public void Dispose() => app.Dispose();

        [Fact]
        public async Task Unpaid_purchase_fails_and_the_user_stays_a_Trial_on_the_subscription_step()
        {
            await app.SignUpAsync();
            Assert.True(await CrossInAppBilling.Current.ConnectAsync(true));
            Assert.Single(await CrossInAppBilling.Current.GetProductInfoAsync(ItemType.Subscription, Annual));

            // Billing is unpaid here, so the purchase returns null and leaves no purchase to list.
            var purchase = await CrossInAppBilling.Current.PurchaseAsync(Annual, ItemType.Subscription, null, null, null);

            Assert.Null(purchase);
            Assert.Empty(await CrossInAppBilling.Current.GetPurchasesAsync(ItemType.Subscription));
            var subscription = new SubscriptionViewModel();
            subscription.GetSubscriptionStatusInformation();
            Assert.Equal("Trial", SecurityContext.UserRoleType);
            Assert.True(SecurityContext.ShouldPurchaseSubscription);
            Assert.False(subscription.SubscriptionInfoResult.IsMobSubActive);
            // A Trial's status carries a trial expiry date, which is null for a Subscriber in the
            // next test.
            Assert.NotNull(subscription.SubscriptionInfoResult.TrialExpiresOn);
        }

        [Fact]
        public async Task Paid_purchase_receipt_makes_the_user_a_Subscriber()
        {
            var user = await app.SignUpSubscriberAsync();

            Assert.Equal("Subscriber", user.RoleType);
            Assert.Equal("Subscriber", SecurityContext.UserRoleType);
            Assert.False(SecurityContext.ShouldPurchaseSubscription);
            Assert.False(SecurityContext.ShouldCompleteProfile);
            // A receipt the server accepted is not kept locally.
            Assert.Equal(0, app.Db.Count<SubscriptionReceipt>());
            var subscription = new SubscriptionViewModel();
            subscription.GetSubscriptionStatusInformation();
            Assert.True(subscription.SubscriptionInfoResult.IsMobSubActive);
            Assert.Equal((int)GooglePlanType.Subscriber, subscription.SubscriptionInfoResult.MobileType);
            Assert.Null(subscription.SubscriptionInfoResult.TrialExpiresOn);
        }

        [Theory]
        [InlineData("com.fenvetro.android.lifetime", "token-1", 0, "The receipt is for an unknown product.")]
        [InlineData(Annual, "", 0, "The receipt is not valid.")]
        [InlineData(Annual, "token-1", 1, "The receipt belongs to another account.")]
        public async Task A_receipt_the_server_cannot_take_is_refused_and_the_user_stays_a_Trial(string productId, string token, int otherUser, string reason)
        {
            var user = await app.SignUpAsync();
            var vm = new BaseViewModel();
            // With otherUser set to 1, the payload names the id one above the signed-up user's, so
            // the receipt belongs to another account.
            var receipt = new GooglePlayRequestModel
            {
                DeveloperPayload = user.Id + otherUser, OrderId = "GPA.1234-5678", PackageName = AppInfo.PackageName,
                ProductId = productId, PurchaseTime = DateTime.UtcNow, PurchaseToken = token, IsRenewal = true
            };

            await vm.SendGooglePlayReceipt(receipt);

            Assert.False(vm.IsPurchaseBaseCompleted);
            Assert.Equal(reason, vm.ErrorBaseMessage);
            Assert.Equal("Trial", user.RoleType);
            // A refused receipt is not stored for resending, unlike one the server did not answer.
            Assert.Equal(0, app.Db.Count<SubscriptionReceipt>());
        }

        [Fact]
        public async Task A_receipt_the_server_did_not_answer_is_kept_and_sent_again_on_resume()
        {
            await app.SignUpAsync();
            // Billing is paid only for this purchase, so later calls fall back to unpaid.
            CrossInAppBilling.SetPaidForTests(true);
            var purchase = await CrossInAppBilling.Current.PurchaseAsync(Annual, ItemType.Subscription, null, null, null);
            CrossInAppBilling.SetPaidForTests(false);
            // Maintenance mode keeps the server from answering the receipt.
            app.Server.Data.Server.Maintenance = true;
            var vm = new BaseViewModel();

            await vm.SendGooglePlayReceipt(TestApp.Receipt(purchase));
            Assert.False(vm.IsPurchaseBaseCompleted);
            // The unanswered receipt is stored as one SubscriptionReceipt row.
            Assert.Equal(1, app.Db.Count<SubscriptionReceipt>());

            app.Server.Data.Server.Maintenance = false;
            // Rebuilds the receipt from the JSON kept in the stored row.
            var kept = JsonConvert.DeserializeObject<GooglePlayRequestModel>(app.Db.GetItems<SubscriptionReceipt>()[0].subscriptionReceiptString);
            // Resending with the second argument true completes the purchase and must remove the
            // stored row.
            await vm.SendGooglePlayReceipt(kept, true);
            Assert.True(vm.IsPurchaseBaseCompleted);
            Assert.Equal(0, app.Db.Count<SubscriptionReceipt>());
            Assert.Equal("Subscriber", SecurityContext.UserRoleType);
        }

        [Fact]
        public async Task Only_a_purchase_the_server_has_processed_may_be_consumed()
        {
            var user = await app.SignUpSubscriberAsync();
            var token = app.Server.Data.SignUp.LatestReceipt(user.Id).PurchaseToken;
            var vm = new SubscriptionViewModel();

            // Only the token of the receipt the server processed returns true.
            Assert.True(await vm.CheckGooglePlayNonRenewablePurchase(token));
            Assert.False(await vm.CheckGooglePlayNonRenewablePurchase("unknown-token"));
        }

        [Fact]
        public async Task A_gift_subscription_is_reported_only_for_an_email_the_server_lists()
        {
            await app.SignUpAsync("ann@example.com");
            var vm = new BaseViewModel();

            await vm.CheckUserPurchasedGiftSubscription("ann@example.com");
            Assert.False(vm.HasUserGiftSubscription);

            // Adds the email to the server's gift list. The flag then shows both on the view model
            // and in SessionContext.
            app.Server.Data.SignUp.GiftEmails.Add("ann@example.com");
            await vm.CheckUserPurchasedGiftSubscription("ann@example.com");
            Assert.True(vm.HasUserGiftSubscription);
            Assert.True(SessionContext.HasUserGiftSubscription);
        }
    }
}
