/*
 * Runs the sign-up flow in one activity whose fragment container shows one step at a time. GoTo
 * chooses each step and keeps it in the static currentFragment, so a newly created activity
 * reopens that step instead of choosing a start step. OnCreate checks app initialization, fills
 * SessionContext.RegisterModel with defaults when it is missing, and loads register data behind a
 * loading dialog. It then picks the first step from SecurityContext flags. Public methods register
 * the user, log in, buy and acknowledge a Play Billing subscription, or register the Amazon
 * purchasing listener, reading the outcome from view-model properties after each await.
 */
using System;
using System.Linq;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Widget;
using MvvmCross.Plugin.Messenger;
 
using FenveTro.Android.Support;
using FenveTro.MVVM;
using FenveTro.MVVM.Helpers;
using FenveTro.MVVM.Models;
using FenveTro.MVVM.Constants;
using FenveTro.MVVM.Models.Subscription;
using FenveTro.MVVM.ViewModels;
using MvvmCross;
using MvvmCross.Base;
using PlayBilling = Plugin.InAppBilling.CrossInAppBilling;
using Com.Amazon.Device.Iap;
using MvvmCross.Platforms.Android.Presenters.Attributes;
using AndroidX.AppCompat.App;
using AndroidX.Fragment.App;
using Firebase.Crashlytics;


namespace FenveTro.Android.Views
{
    /// <summary>
    /// Declaring these configuration changes means rotation, screen-size and keyboard changes do
    /// not recreate the activity, so the awaited setup in OnCreate is not restarted by them.
    /// </summary>
    [Activity(Label = "DORVEFEN YOGA", Theme = "@style/Theme.MyAppTheme.FullScreen", ConfigurationChanges = global::Android.Content.PM.ConfigChanges.KeyboardHidden | global::Android.Content.PM.ConfigChanges.ScreenSize | global::Android.Content.PM.ConfigChanges.Orientation)]
    public class RegisterView : BaseOActivity
    {
        /// <summary>
        /// Created lazily on the first SetupIAPOnCreate call and reused after that.
        /// </summary>
        AmazonPurchasingService amazonPurchasingService;
        readonly IMvxMessenger messenger = Mvx.IoCProvider.Resolve<IMvxMessenger>();
        /// <summary>
        /// One Bundle is shared by PurchaseSubscription and DoSignIn, so keys written by one stay
        /// beside the other's, and same-named keys are overwritten.
        /// </summary>
        Bundle parameters = new Bundle();

        public RegisterViewModel viewModel { get; private set; }
        public LoginViewModel loginViewModel { get; private set; }

        string previousFragment;
        /// <summary>
        /// Being static, this outlives the activity instance; OnCreate reuses it when it is
        /// non-null.
        /// </summary>
        public static BaseOFragment currentFragment;

        /// <summary>
        /// Because this is async void, Android regains control at the first await, so the activity
        /// shows the loading dialog while CheckDefaultValues and GetRegisterBasicData run.
        /// </summary>
        protected override async void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);

            if (!((FenveTroApplication)Application).isAppInitialized && !IsFinishing)
            {
                AppRestartHelper.RestartApp(this);
                return;
            }

            viewModel = new RegisterViewModel();
            SetContentView(Resource.Layout.register_view);

            // The model is created only when absent, so values already entered during this session
            // survive a new instance of this activity.
            if (SessionContext.RegisterModel == null)
                SessionContext.RegisterModel = new RegisterModel
                {
                    Birthdate = DateTime.MinValue,
                    IsHeightMetric = false,
                    HeightMeterFeetPart = "0",
                    HeightCmInchPart = "0",
                    Height = 0,
                    Weight = 0,
                    ReferralId = Constants.Defaults.UnknownReferralId,
                    Gender = -1,
                };

            viewModel.UserProfileMissingProperties.UserId = SecurityContext.UserId;

            PopupHelper.ShowLoadingDialog(this, "Loading");

            await viewModel.CheckDefaultValues();

            await viewModel.GetRegisterBasicData();
            

            PopupHelper.DismissLoadingDialog(this);

            // Subscription purchase takes precedence over profile completion; when neither flag is
            // set the flow starts at Step1.
            if (currentFragment == null)
            {
                if (SecurityContext.ShouldPurchaseSubscription)
                {
                    GoTo(SignUpViews.Subscription);
                }
                else if (SecurityContext.ShouldCompleteProfile)
                {
                    GoTo(SignUpViews.Birthday);
                }
                else
                {
                    GoTo(SignUpViews.Step1);
                }
            }
            else
            {
                // The remembered fragment is shown again under a null back-stack name;
                // CommitAllowingStateLoss lets the commit go through even if it happens after
                // state has been saved.
                SupportFragmentManager.BeginTransaction()
                    .Replace(Resource.Id.fragmentContainer, currentFragment)
                    .AddToBackStack(null)
                    .CommitAllowingStateLoss();
            }


        }

        /// <summary>
        /// The empty override does not call base, so nothing, fragment state included, is written
        /// to outState; the returning step comes from the static currentFragment instead.
        /// </summary>
        protected override void OnSaveInstanceState(Bundle outState)
        {
        }

        protected override void OnResume()
        {
            base.OnResume();
    
      
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
        }

        
        /// <summary>
        /// The purchase runs in stages: query the product JSON, deserialize it, purchase it with
        /// the user id, acknowledge it, and send the receipt. Every early exit dismisses the
        /// loading dialog, and most show a toast.
        /// </summary>
        public async void PurchaseSubscription(SubscriptionTierModel subscriptionTier)
        {
            var purchaseService = Mvx.IoCProvider.Resolve<IInAppBillingService<GooglePlayRequestModel>>();
            PopupHelper.ShowLoadingDialog(this, GetString(Resource.String.signup_subscription_message_1));
            var productJson = await purchaseService.QueryInventoryAsync(subscriptionTier.ProductId);

            if (string.IsNullOrWhiteSpace(productJson))
            {
                Toast.MakeText(this, GetString(Resource.String.signup_subscription_msg_error_message), ToastLength.Short).Show();
                PopupHelper.DismissLoadingDialog(this);

                return;
            }

            var jsonConverter = Mvx.IoCProvider.Resolve<IMvxJsonConverter>();
            var product = jsonConverter.DeserializeObject<InAppBillingProductWithType>(productJson);

            if (product == null)
            {
                Toast.MakeText(this, GetString(Resource.String.signup_subscription_msg_error_message), ToastLength.Short).Show();
                PopupHelper.DismissLoadingDialog(this);

                return;
            }
            var pair = await purchaseService.PurchaseItem(product.ProductId, product.ItemType, SecurityContext.UserId.ToString());

            // A null Item1 means no purchase came back; Item2 is shown as a toast only when it
            // contains text.
            if (pair.Item1 == null)
            {
                if (!string.IsNullOrWhiteSpace(pair.Item2))
                    Toast.MakeText(this, pair.Item2 ?? "", ToastLength.Short).Show();

                PopupHelper.DismissLoadingDialog(this);
                return;
            }
            PopupHelper.DismissLoadingDialog(this);
            PopupHelper.ShowLoadingDialog(this, GetString(Resource.String.signup_subscription_acknowledge_sync_message));
            // The receipt is sent, on a background thread, only after acknowledgement succeeds.
            var isAcknowledged = await AcknowledgePurchase(pair.Item1);
            if (isAcknowledged)
                await System.Threading.Tasks.Task.Run(() => viewModel.SendGooglePlayReceipt(pair.Item1));
            else
            {
                PopupHelper.DismissLoadingDialog(this);
                Toast.MakeText(this, "Subscription acknowledge failed you will be refunded in 3 days.", ToastLength.Short).Show();
                return;
            }
            PopupHelper.DismissLoadingDialog(this);
            // IsPurchaseBaseCompleted and ErrorBaseMessage are read only after
            // SendGooglePlayReceipt has finished.
            if (!viewModel.IsPurchaseBaseCompleted)
            {
                Toast.MakeText(this, viewModel.ErrorBaseMessage ?? "", ToastLength.Short).Show();

                return;
            }
            else
            {
                string platform = "Android";
                parameters.PutString("user_id", SecurityContext.UserId.ToString());
                parameters.PutString("user_age", SecurityContext.Age.ToString());
                parameters.PutString("user_type", SecurityContext.UserRoleType);
                parameters.PutString("platform", platform);

                parameters.PutString("content_id", product.ProductId);
                parameters.PutString("content_name", product.Name);
                parameters.PutString("value", product.LocalizedPrice);
                parameters.PutString("promo_code", "");
                parameters.PutString("arb_value", product.LocalizedPrice);
                analyticsService.LogScreen("Dashboard");
               
                // After a successful purchase the flow continues with the Birthday profile step.
                GoTo(SignUpViews.Birthday);
            }
        }

        /// <summary>
        /// The result is true only when the billing connection opens and FinalizePurchaseAsync
        /// returns a success flag for every token. Because All is true for an empty sequence, an
        /// empty result also counts as success. A failed connection returns false, and any
        /// exception is reported through Logger.Report before false is returned.
        /// </summary>
        private async System.Threading.Tasks.Task<bool> AcknowledgePurchase(GooglePlayRequestModel item)
        {
            var result = false;

            try
            {
                var connected = await PlayBilling.Current.ConnectAsync();

                if (connected)
                {
                    var purchaseResult = await PlayBilling.Current.FinalizePurchaseAsync(new[] { item.PurchaseToken });
                    result = purchaseResult.All(purchase => purchase.Item2);
                }
            }
            catch (Exception ex)
            {
                var JsonBaseConverter = Mvx.IoCProvider.Resolve<IMvxJsonConverter>();
                var properties = new System.Collections.Generic.Dictionary<string, string> {
                    { "Payload", JsonBaseConverter.SerializeObject(item) }
                };
                Logger.Report(ex);
            }

            return result;
        }

  
        public async System.Threading.Tasks.Task DoSignUp()
        {
            PopupHelper.ShowLoadingDialog(this, "Loading");

            // Recaptcha settings are loaded off the UI thread; when HasRegisterException is set
            // the dialog is closed and registration stops.
            await System.Threading.Tasks.Task.Run(() => viewModel.GetRecaptchaSettings());
            if (viewModel.HasRegisterException)
            {
                PopupHelper.DismissLoadingDialog(this);
                return;
            }
            
            // The token stays an empty string unless recaptcha is enabled in the loaded settings.
            var recaptchaToken = "";
            if (viewModel.RecaptchaInfoModel.IsEnabled)
            {
                var recaptchaService = new RecaptchaService(viewModel.RecaptchaInfoModel.SiteKey);
                var temprecaptchaToken = await recaptchaService.GetToken();
                recaptchaToken = temprecaptchaToken;
            }

            var date = DateTime.Today;
            date = date.ToLocalTime();
            // The start-day offset is today's DayOfWeek as an int, with Sunday as 0; for example a
            // Wednesday gives 3.
            var dayOfWeek = (int)date.DayOfWeek;
            SessionContext.RegisterModel.ProgramStartDayOffset = dayOfWeek;
            var recaptchaType = "android"; //Getting Info whether Device is Amazon Of Android

            // The device type decides whether "android" or "amazon" is sent as the recaptcha type.
            if (DeviceStatusHelper.DeviceType.isAndroid())
                recaptchaType = "android";
            else
            {
                recaptchaType = "amazon";
            }
            
            //Calling Sign Up View Model Method For Savinig Account Registration Details
            await System.Threading.Tasks.Task.Run(() => viewModel.SendRegistrationInfo(recaptchaToken, recaptchaType, SessionContext.RegisterModel));
        }

        public async System.Threading.Tasks.Task DoSignIn()
        {
            // A fresh LoginViewModel is built through IoC, and the credentials just entered are
            // reused; with no RegisterModel they are null.
            loginViewModel = Mvx.IoCProvider.IoCConstruct<LoginViewModel>();
            loginViewModel.Init(null);
            loginViewModel.ErrorText = string.Empty;
            // Prefil the loginModel.Email and loginModel.Password
            loginViewModel.Email = SessionContext.RegisterModel?.Email;
            loginViewModel.Password = SessionContext.RegisterModel?.Password;

            //Sending Deviec Type During Login

            var deviceBrand = global::Android.OS.Build.Manufacturer.ToUpper();
            var deviceModel = Build.Model;
            var device = $"{deviceBrand} {deviceModel}";
            SessionContext.DeviceType = device;

            // login in the app.
            if (DownloadSupport.IsNetworkAvailable(this))
            {

                PopupHelper.ShowLoadingDialog(this, "Loading");
                await System.Threading.Tasks.Task.Run(() => loginViewModel.DoLogin());
                // Returns only on an explicit false; a null LoginResult compares as not equal to
                // false and falls through.
                if (loginViewModel.LoginResult?.PassedVersionControl == false) return;
                if (loginViewModel.IsAuthorized)
                {
                    if (loginViewModel.LoginResult != null)
                    {
                        // A login that passes version control on an outdated version, when the
                        // version has not yet been checked this session, stops here before the
                        // gift check.
                        if (loginViewModel.LoginResult.PassedVersionControl && !loginViewModel.LoginResult.IsMostRecentVer && !SessionContext.IsVersionAlreadyChecked)
                        {
                            return;
                        }
                        else
                        {
                            // Checks, off the UI thread, whether the registered email has a gift
                            // subscription.
                            await System.Threading.Tasks.Task.Run(() => viewModel.CheckUserPurchasedGiftSubscription(SessionContext.RegisterModel.Email));
                           
                            PopupHelper.DismissLoadingDialog(this);
                            string platform = "Android";
                            parameters.PutString("user_id", SecurityContext.UserId.ToString());
                            parameters.PutString("email", "");
                            parameters.PutString("phone", "");
                            parameters.PutString("platform", platform);
                        }
                    }
                }
                else
                {
                    PopupHelper.DismissLoadingDialog(this);
                    Toast.MakeText(this, loginViewModel.LoginResult?.Reason ?? "", ToastLength.Long).Show();
                }
            }
            else
            {
                // Without a network only ErrorText is set; no dialog or toast is shown.
                loginViewModel.ErrorText = GetString(Resource.String.error_network);
            }
        }

       

        /// <summary>
        /// Dashboard and Login navigate to other view models and finish this activity. Every other
        /// step replaces currentFragment with a new fragment. For Dashboard and Login, Finish makes
        /// IsFinishing true, so the transaction below is skipped and currentFragment keeps its
        /// previous value.
        /// </summary>
        public async void GoTo(SignUpViews viewEnum)
        {
            switch (viewEnum)
            {
                case SignUpViews.DashBoard:
                    
                    analyticsService.LogScreen("Dashboard");
                    await this.NavigateTo<DashboardViewModel>();
                    Finish();
                    break;
                case SignUpViews.Login:
                    await this.NavigateTo<LoginViewModel>();
                    Finish();
                    break;
                case SignUpViews.Step1:
                    currentFragment = SignUpStep1View.NewInstance();
                    break;
                case SignUpViews.PrivacyPolicy:
                    currentFragment = SignUpPrivacyAndTermsView.NewInstance(" PRIVACY POLICY ", viewModel.PrivacyPolicy);
                    break;
                case SignUpViews.TermsOfUser:
                    currentFragment = SignUpPrivacyAndTermsView.NewInstance(" TERMS OF USE ", viewModel.TermsConditions);
                    break;
                case SignUpViews.Birthday:
                    currentFragment = SignUpBirthDayView.NewInstance();
                    break;
                case SignUpViews.Height:
                    currentFragment = SignUpHeightView.NewInstance();
                    break;
                case SignUpViews.Weight:
                    currentFragment = SignUpWeightView.NewInstance();
                    break;
                case SignUpViews.Gender:
                    currentFragment = SignUpGenderView.NewInstance();
                    break;
                case SignUpViews.ReferralSource:
                    currentFragment = SignUpReferralSourceView.NewInstance(viewModel.RegisterBasicInfoModel.ReferralList);
                    break;
                case SignUpViews.Subscription:
                    currentFragment = SignUpSubscriptionView.NewInstance();
                    break;
            }
            var fragmentClassName = currentFragment?.Class?.SimpleName;

            if (!IsFinishing)
            {  
                // Each shown step is pushed onto the back stack under its ToString name.
                SupportFragmentManager.BeginTransaction()
                        .Replace(Resource.Id.fragmentContainer, currentFragment)
                       .AddToBackStack(currentFragment.ToString())
                       .CommitAllowingStateLoss();
            }
        }


        /// <summary>
        /// The listener is registered with PurchasingService on every call, using one shared
        /// AmazonPurchasingService built with viewModel. Any exception is shown as a long toast
        /// prefixed with "V ".
        /// </summary>
        public void SetupIAPOnCreate()
        {
            try
            {
                if (amazonPurchasingService == null)
                    amazonPurchasingService = new AmazonPurchasingService(viewModel);

                PurchasingService.RegisterListener(this, amazonPurchasingService);
            }
            catch (System.Exception ex)
            {
                Toast.MakeText(this, "V " + ex.ToString(), ToastLength.Long).Show();
            }
        }
    }
}
