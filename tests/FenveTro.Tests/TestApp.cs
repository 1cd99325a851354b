using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using FenveTro.MVVM;
using FenveTro.MVVM.Database;
using FenveTro.MVVM.Model;
using FenveTro.MVVM.Models;
using FenveTro.MVVM.Services;
using FenveTro.MVVM.ViewModels;
using Microsoft.Maui.ApplicationModel;
using MvvmCross;
using MvvmCross.Base;
using MvvmCross.IoC;
using MvvmCross.Navigation;
using Plugin.InAppBilling;
using StubServer;
using Xunit;

namespace FenveTro.Tests
{
    /// <summary>
    /// The services the view models resolve, registered as the app's setup does (a database in a
    /// temp folder; FenveTro.Android's JSON converter), and a fresh back end that ServicesConfiguration points at.
    /// </summary>
    public sealed class TestApp : IDisposable
    {
        private readonly string folder = Path.Combine(Path.GetTempPath(), "fenvetro-app-" + Guid.NewGuid().ToString("N"));

        public TestApp()
        {
            Mvx.IoCProvider = new MvxIoCProvider();
            Mvx.IoCProvider.RegisterSingleton<IMvxJsonConverter>(new FenveTro.Android.MyJsonConverter());
            new MvvmCross.Plugin.Messenger.Plugin().Load();
            Mvx.IoCProvider.RegisterSingleton<IMvxNavigationService>(new MvxNavigationService());
            DatabaseService.DatabaseFolder = folder;
            Mvx.IoCProvider.RegisterSingleton<IDatabaseService>(new DatabaseService());

            Server = BackEnd.Start();
            ServicesConfiguration.RootUrl = Server.Url;
            ServicesConfiguration.ServiceUrlBase = Server.Url + "svc/";
            SecurityContext.Clear();
            SessionContext.IsMaintenanceMode = false;
            SessionContext.IsAppVersionSupported = true;
            SessionContext.RegisterModel = null;
            CrossInAppBilling.SetPaidForTests(false);
        }

        public BackEnd Server { get; }

        public IDatabaseService Db => Mvx.IoCProvider.Resolve<IDatabaseService>();

        /// <summary>Signs a new user up as RegisterView does (a Trial who must buy a subscription and complete the profile) and logs them in.</summary>
        public async Task<ServerData.User> SignUpAsync(string email = "ann@example.com", string password = "secret-1")
        {
            SessionContext.RegisterModel = new RegisterModel
            {
                FirstName = "Ann", LastName = "Example", Email = email, Password = password, ConfirmPassword = password,
                Birthdate = DateTime.MinValue, Gender = -1, HeightMeterFeetPart = "0", HeightCmInchPart = "0"
            };
            var register = new RegisterViewModel();
            await register.GetRecaptchaSettings();
            await register.SendRegistrationInfo(Server.Data.SignUp.RecaptchaToken, "android", SessionContext.RegisterModel);
            Assert.False(register.HasRegisterException, register.ErrorBaseMessage);

            var login = await LogInAsync(email, password);
            Assert.True(login.IsAuthorized, login.ErrorText);
            return Server.Data.Account.FindUser(email);
        }

        /// <summary>Signs a user up, buys the annual tier as InAppBillingService does (billing stand-in set paid for this purchase only) and completes the profile: a Subscriber, logged in.</summary>
        public async Task<ServerData.User> SignUpSubscriberAsync(string email = "sub@example.com", string password = "secret-1")
        {
            var user = await SignUpAsync(email, password);
            await SubscribeAsync();
            return user;
        }

        /// <summary>Logs the user in through the app's login view model; the caller checks IsAuthorized.</summary>
        internal static async Task<LoginViewModel> LogInAsync(string email, string password)
        {
            var login = Mvx.IoCProvider.IoCConstruct<LoginViewModel>();
            login.Init(null);
            login.Email = email;
            login.Password = password;
            await login.DoLogin();
            return login;
        }

        /// <summary>The receipt InAppBillingService sends for the purchase, for the logged-in user.</summary>
        internal static GooglePlayRequestModel Receipt(InAppBillingPurchase purchase) => new GooglePlayRequestModel
        {
            DeveloperPayload = SecurityContext.UserId,
            OrderId = purchase.Id,
            PackageName = AppInfo.PackageName,
            ProductId = purchase.ProductId,
            PurchaseTime = purchase.TransactionDateUtc,
            PurchaseToken = purchase.PurchaseToken,
            IsRenewal = true
        };

        /// <summary>The logged-in user buys the annual tier (billing stand-in set paid for this purchase only) and completes the profile.</summary>
        public static async Task SubscribeAsync()
        {
            var register = new RegisterViewModel();
            await register.GetProductList((int)SubscriptionPlatform.Android);
            var tier = register.RetrievedSignupTiers.First(t => t.IsBestValue);

            CrossInAppBilling.SetPaidForTests(true);
            try
            {
                await CrossInAppBilling.Current.ConnectAsync(true);
                var purchase = await CrossInAppBilling.Current.PurchaseAsync(tier.ProductId, ItemType.Subscription, null, null, null);
                var receipt = Receipt(purchase);
                Assert.All(await CrossInAppBilling.Current.FinalizePurchaseAsync(receipt.PurchaseToken), r => Assert.True(r.Success));
                await register.SendGooglePlayReceipt(receipt);
                Assert.True(register.IsPurchaseBaseCompleted, register.ErrorBaseMessage);
            }
            finally
            {
                CrossInAppBilling.SetPaidForTests(false);
                await CrossInAppBilling.Current.DisconnectAsync();
            }

            register.UserProfileMissingProperties = new UserProfileMissingPropertiesModel
            {
                BirthDate = new DateTime(1990, 5, 17), Weight = 150, Height = 67, Gender = 1, ReferralId = 1, Phone = "555-0100"
            };
            await register.UpdateMissingProfilePropertiesAsync();
            Assert.False(register.HasException, register.ErrorBaseMessage);
        }

        public void Dispose()
        {
            Server.Dispose();
            DatabaseService.DatabaseFolder = null;
            if (Directory.Exists(folder))
                Directory.Delete(folder, true);
        }
    }
}
