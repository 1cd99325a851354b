/*
 * Shows the user's subscription status in a landscape screen and lets them buy, manage or restore
 * a subscription. OnCreate binds and styles the views and hides purchase controls for organization
 * members. OnResume loads the status, and for users whose role isn't Subscriber also the product
 * list, then fills the status, term, renewal and expiry rows from the result and the user's role
 * before attaching the click handlers. OnPause detaches those handlers. The buy button, purchase
 * restore and loading messages all funnel into RedirectToSubscriptionsTierIfNeeded, which consumes
 * a session flag by clicking the buy button in code.
 */
using System;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Content.Res;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Views;
using Android.Widget;
using AndroidX.AppCompat.App;
using AndroidX.Core.Content;
using FenveTro.Android.Adapters;
using FenveTro.Android.Support;
using FenveTro.MVVM;
using FenveTro.MVVM.Model;
using FenveTro.MVVM.Models;
using FenveTro.MVVM.ViewModels;
using Microsoft.Maui.ApplicationModel;
using MvvmCross;
using MvvmCross.Plugin.Messenger;

namespace FenveTro.Android.Views
{
    /// <summary>
    /// Because orientation and screen size changes are declared as handled, rotating the device
    /// does not recreate the activity, so the views bound once in OnCreate stay valid.
    /// </summary>
    [Activity(Label = "Subscription", ScreenOrientation = ScreenOrientation.SensorLandscape, ConfigurationChanges = ConfigChanges.Orientation | ConfigChanges.ScreenSize)]

	public class SubscriptionView : BaseOActivity
	{
        /// <summary>
        /// Cast from ViewModel in OnCreate; every handler and the loading code read results and run
        /// commands through it.
        /// </summary>
        SubscriptionViewModel vm;
        Button btnBuy, btnDownload, btnProfile, btnSubs, btnPref, btnSupport;
        TextView txtRenew, txtTerm, txtTermText, txtMemSinceDate, txtExpDate, txtStatus, txtExpOn, txtMemSince, txtSubText, txtSubsText;
        LinearLayout renewLayout, termLayout, expLayout, switchLayout, memberSinceLayout, organizationLayout;
        TextView txtOrganizationName, txtOrganizationLabel;
        AmazonPurchasingService amazonPurchasingService;
        Button btnRestore;
        /// <summary>
        /// Kept as a field only so OnDestroy can dispose it; it is built only when the loaded
        /// subscription result is null.
        /// </summary>
        AndroidX.AppCompat.App.AlertDialog.Builder errorDialog;
        /// <summary>
        /// Resolved from the IoC container when the activity object is constructed, so the
        /// container must be set up before this screen is created.
        /// </summary>
        readonly IMvxMessenger messenger = Mvx.IoCProvider.Resolve<IMvxMessenger>();
        /// <summary>
        /// Label color; green marks an active status and red an expired one.
        /// </summary>
        readonly Color blue = global::Android.Graphics.Color.ParseColor("#2ba9e0");
        readonly Color green = Color.ParseColor("#8BC53F");
        readonly Color red = Color.ParseColor("#C41A2F");
        /// <summary>
        /// While true, OnResume skips reloading the subscription data so an in-flight purchase
        /// isn't disturbed by a refresh.
        /// </summary>
        bool isPurchasing = false;
        Bundle parameters = new Bundle();
        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            // When the app isn't initialized, the app is restarted and OnCreate returns before the
            // layout is set, so none of the view fields get bound; the IsFinishing test avoids
            // restarting from an activity that is already closing.
            if (!((FenveTroApplication)Application).isAppInitialized && !IsFinishing)
            {
                AppRestartHelper.RestartApp(this);
                return;
            }
            // Create your application here
            Microsoft.Maui.ApplicationModel.Platform.Init(this, bundle);
            SetContentView(Resource.Layout.ActivitySubscriptions);
            analyticsService.LogScreen("Subscription");
            // Marks this screen's entry in the shared menu adapter; paths that go to the dashboard
            // reset it to 0.
            CustomAdapter.SelectedMenu = 9;
            vm = (SubscriptionViewModel)ViewModel;
            btnDownload = FindViewById<Button>(Resource.Id.btnDownload);
            btnSubs = FindViewById<Button>(Resource.Id.btnSubs);
            btnPref = FindViewById<Button>(Resource.Id.btnPref);
            btnProfile = FindViewById<Button>(Resource.Id.btnProfile);
            btnSupport = FindViewById<Button>(Resource.Id.btnSupport);

            // On screen layouts other than normal size, the tab button gets the selected icon
            // drawn above its text and a highlight color; on normal-size screens the whole
            // background is swapped instead.
            if (Session.ScreenLayout != global::Android.Content.Res.ScreenLayout.SizeNormal)
            {
                if (btnSubs != null)
                {
                    btnSubs.SetCompoundDrawablesWithIntrinsicBounds(null, ContextCompat.GetDrawable(this, Resource.Drawable.subscription_selected), null, null);
                    btnSubs.SetTextColor(global::Android.Graphics.Color.ParseColor("#f1511a"));

                    btnDownload.SetTypeface(Session.FontDcc, TypefaceStyle.Normal);
                    btnSubs.SetTypeface(Session.FontDcc, TypefaceStyle.Normal);
                    btnProfile.SetTypeface(Session.FontDcc, TypefaceStyle.Normal);
                    btnSupport.SetTypeface(Session.FontDcc, TypefaceStyle.Normal);
                }
            }
            else
            {
                btnSubs.SetBackgroundResource(Resource.Drawable.subscription_selected);
            }
            switchLayout = FindViewById<LinearLayout>(Resource.Id.switchLayout);
            expLayout = FindViewById<LinearLayout>(Resource.Id.expLayout);
            termLayout = FindViewById<LinearLayout>(Resource.Id.termLayout);
            renewLayout = FindViewById<LinearLayout>(Resource.Id.renewLayout);
            memberSinceLayout = FindViewById<LinearLayout>(Resource.Id.memberSinceLayout);
            organizationLayout = FindViewById<LinearLayout>(Resource.Id.organizationLayout);
            txtOrganizationName = FindViewById<TextView>(Resource.Id.txtOrganizationName);
            txtOrganizationLabel = FindViewById<TextView>(Resource.Id.txtOrganizationLabel);
            // Kept invisible until GetSubscriptionData receives a non-null result, so an empty
            // panel is never shown.
            switchLayout.Visibility = ViewStates.Invisible;
            btnBuy = FindViewById<Button>(Resource.Id.btnBuy);
            btnRestore = FindViewById<Button>(Resource.Id.btnRestore);
            txtSubsText = FindViewById<TextView>(Resource.Id.txtSubText);
            txtSubText = FindViewById<TextView>(Resource.Id.txtSubText1);
            txtMemSince = FindViewById<TextView>(Resource.Id.txtMemSince);
            txtExpOn = FindViewById<TextView>(Resource.Id.txtExpOn);
            txtStatus = FindViewById<TextView>(Resource.Id.txtStatus);
            txtExpDate = FindViewById<TextView>(Resource.Id.txtExpDate);
            txtMemSinceDate = FindViewById<TextView>(Resource.Id.txtMemSinceDate);
            txtTermText = FindViewById<TextView>(Resource.Id.txtTermText);
            txtTerm = FindViewById<TextView>(Resource.Id.txtTerm);
            txtRenew = FindViewById<TextView>(Resource.Id.txtRenew);

            txtSubsText.SetTextColor(blue);
            txtSubText.SetTextColor(blue);
            txtMemSince.SetTextColor(blue);
            txtOrganizationLabel.SetTextColor(blue);
            txtExpOn.SetTextColor(blue);
            txtTermText.SetTextColor(blue);

            //DCC Font Apply
            txtSubsText.SetTypeface(Session.FontDcc, TypefaceStyle.Normal);
            txtSubText.SetTypeface(Session.FontDcc, TypefaceStyle.Normal);
            txtMemSince.SetTypeface(Session.FontDcc, TypefaceStyle.Normal);
            txtOrganizationLabel.SetTypeface(Session.FontDcc, TypefaceStyle.Normal);
            txtOrganizationName.SetTypeface(Session.FontDcc, TypefaceStyle.Normal);
            txtExpOn.SetTypeface(Session.FontDcc, TypefaceStyle.Normal);
            txtStatus.SetTypeface(Session.FontDcc, TypefaceStyle.Normal);
            txtExpDate.SetTypeface(Session.FontDcc, TypefaceStyle.Normal);
            txtMemSinceDate.SetTypeface(Session.FontDcc, TypefaceStyle.Normal);
            txtTerm.SetTypeface(Session.FontDcc, TypefaceStyle.Normal);
            txtTermText.SetTypeface(Session.FontDcc, TypefaceStyle.Normal);
            txtRenew.SetTypeface(Session.FontDcc, TypefaceStyle.Normal);

            btnRestore.SetTypeface(Session.FontDcc, TypefaceStyle.Normal);
            btnSubs.SetTypeface(Session.FontDcc, TypefaceStyle.Normal);
            btnDownload.SetTypeface(Session.FontDcc, TypefaceStyle.Normal);
            btnPref.SetTypeface(Session.FontDcc, TypefaceStyle.Normal);
            btnBuy.SetTypeface(Session.FontDcc, TypefaceStyle.Normal);

            // Stores the layout enum's name in the shared session context.
            SessionContext.ScreenSize = Session.ScreenLayout.ToString();
            // A non-empty organization name means access comes from an organization, so buy and
            // restore are removed and the organization row is shown instead.
            if (!string.IsNullOrEmpty(SecurityContext.OrganizationName))
            {
                btnRestore.Visibility = ViewStates.Gone;
                btnBuy.Visibility = ViewStates.Gone;
                txtOrganizationName.Text = SecurityContext.OrganizationName;
                organizationLayout.Visibility = ViewStates.Visible;
            }
            else
                organizationLayout.Visibility = ViewStates.Gone;
            // Expired and trial users get no restore button; GetSubscriptionData applies the same
            // role test before showing it again.
            if (SecurityContext.UserRoleType.Equals("Expired") || SecurityContext.UserRoleType.Equals("Trial"))
                btnRestore.Visibility = ViewStates.Invisible;
        }
        /// <summary>
        /// Every handler is detached while paused so taps are ignored until OnResume attaches them
        /// again.
        /// </summary>
        protected override void OnPause()
        {
            base.OnPause();
            btnRestore.Click -= btnRestore_Click;
            btnDownload.Click -= btnDownload_Click;
            btnSubs.Click -= btnSubs_Click;
            btnPref.Click -= btnPref_Click;
            btnProfile.Click -= btnProfile_Click;
            btnSupport.Click -= btnSupport_Click;
            btnBuy.Click -= btnBuy_Click;
        }
        /// <summary>
        /// Handlers are attached only after the awaited data load finishes, so the buttons do
        /// nothing while loading. The version checks also run here so they still happen when
        /// isPurchasing skips the load.
        /// </summary>
        protected override async void OnResume()
        {
            base.OnResume();
            if (!isPurchasing)
            {
                await GetSubscriptionData();
            }
            if (SessionContext.IsAppVersionSupported == false)
            {
                TriggerLogout();
                Finish();
                return;
            }
            if (!SessionContext.IsVersionAlreadyChecked)
            {
                PopupHelper.ShowRecommendVersionDialog(this);
            }

            // Removing each handler before adding it keeps exactly one subscription even if
            // OnResume runs twice without OnPause; removing a handler that isn't attached does
            // nothing in C#.
            btnRestore.Click -= btnRestore_Click;
            btnDownload.Click -= btnDownload_Click;
            btnSubs.Click -= btnSubs_Click;
            btnPref.Click -= btnPref_Click;
            btnProfile.Click -= btnProfile_Click;
            btnSupport.Click -= btnSupport_Click;
            btnBuy.Click -= btnBuy_Click;
            btnRestore.Click += btnRestore_Click;
            btnDownload.Click += btnDownload_Click;
            btnSubs.Click += btnSubs_Click;
            btnPref.Click += btnPref_Click;
            btnProfile.Click += btnProfile_Click;
            btnSupport.Click += btnSupport_Click;
            btnBuy.Click += btnBuy_Click;
        }
        /// <summary>
        /// Releases the loading bitmap that btnBuy_Click caches in Session; setting it to null
        /// makes the next buy click decode it again.
        /// </summary>
        protected override void OnDestroy()
        {
            base.OnDestroy();
            if (Session.LoadingImageSub != null)
            {
                Session.LoadingImageSub.Dispose();
                Session.LoadingImageSub = null;
            }
            errorDialog?.Dispose();
        }
        /// <summary>
        /// Restore is reached either from this button or when the billing query in
        /// GetSubscriptionData reports a purchase to restore.
        /// </summary>
        private void btnRestore_Click(object sender, EventArgs e)
        {
            analyticsService.LogClick("RestoreSubscriptionButton");
            RestorePurchase();
        }

        /// <summary>
        /// Each navigation handler runs its view-model command and then closes this activity, so it
        /// doesn't stay in the back stack.
        /// </summary>
        private void btnPref_Click(object sender, EventArgs e)
        {
            vm.ShowPreferencesCommand.Execute(null);
            Finish();
        }

        private void btnSubs_Click(object sender, EventArgs e)
        {
            vm.ShowSubscriptionCommand.Execute(null);
            Finish();
        }

        private void btnDownload_Click(object sender, EventArgs e)
        {
            vm.ShowSettingsCommand.Execute(null);
            Finish();
        }

        private void btnProfile_Click(object sender, EventArgs e)
        {
            vm.ShowProfileCommand.Execute(null);
            Finish();
        }

        private void btnSupport_Click(object sender, EventArgs e)
        {
            vm.ShowSupportCommand.Execute(null);
            Finish();
        }
        /// <summary>
        /// Does nothing until a subscription result has been loaded. After the gift check, an
        /// active store subscription whose mobile type is Subscriber opens the payments page in a
        /// browser. Any other case goes to the subscription tier screen.
        /// </summary>
        private async void btnBuy_Click(object sender, EventArgs e)
        {
            if (vm.SubscriptionInfoResult != null)
            {
                analyticsService.LogClick("ChangeSubscriptionButton");
                // The gift lookup runs on a thread-pool thread; its outcome is read from
                // vm.HasUserGiftSubscription afterward.
                await Task.Run(() => vm.CheckUserPurchasedGiftSubscription(SecurityContext.Email));
                // A gift subscription goes to the dashboard and closes this screen; the checks
                // below are skipped.
                if (vm.HasUserGiftSubscription)
                {
                    CustomAdapter.SelectedMenu = 0;
                    vm.ShowDashboardCommand.Execute(null);
                    // Closes any activity this one started with request code 100, then closes this
                    // one, so going back doesn't land on subscription screens.
                    FinishActivity(100);
                    Finish();
                    return;
                }
                // Example: with IsMobSubActive true and MobileType equal to Subscriber, the button
                // shows the manage-subscription text set in GetSubscriptionData, and tapping it
                // takes this branch.
                if (vm.SubscriptionInfoResult.IsMobSubActive && vm.SubscriptionInfoResult.MobileType == (int)GooglePlanType.Subscriber)
                {
                    var uri = global::Android.Net.Uri.Parse("http://payments.google.com");
                    StartActivity(new Intent(Intent.ActionView, uri));
                }
                else
                {
                    // Decoded once and cached in Session so the tier screen can show it; OnDestroy
                    // disposes it.
                    if (Session.LoadingImageSub == null)
                        Session.LoadingImageSub = BitmapFactory.DecodeResource(Resources, Resource.Drawable.loading_animation2);
                    vm.NavigationService.Navigate<SettingsSubscriptionViewModel>();
                }
            }
        }
        /// <summary>
        /// Hides restore first. It is shown again only for users without an active subscription
        /// whose role is neither Expired nor Trial.
        /// </summary>
        private async Task GetSubscriptionData()
        {
            btnRestore.Visibility = ViewStates.Invisible;
            PopupHelper.ShowLoadingDialog(this, "Loading");
            try
            {
                // Both calls run on the thread pool so network work stays off the UI thread; the
                // product list is only fetched for users not yet in the Subscriber role.
                await Task.Run(() => vm.GetSubscriptionStatusInformation());
                if (!SecurityContext.UserRoleType.Equals("Subscriber"))
                {
                    await Task.Run(() => vm.GetProductList((int)SubscriptionPlatform.Android));
                }
            }
            catch (InvalidOperationException)
            {
                // Only InvalidOperationException is caught. Retry starts a fresh load without
                // awaiting it, and Cancel just closes the dialog. Either way, execution continues
                // below with whatever result the view model holds.
                global::Android.App.AlertDialog.Builder dialog = new global::Android.App.AlertDialog.Builder(this, Resource.Style.ThemeOverlay_AppCompat_Dialog_Alert);
                dialog.SetMessage(GetString(Resource.String.errorMessage_generalError));
                dialog.SetPositiveButton("Retry", (sender, a) =>
                {
                    _ = GetSubscriptionData();
                });
                dialog.SetNegativeButton("Cancel", (sender, a) =>
                {
                });
                // Skips showing a dialog on an activity that is already closing.
                if (!IsFinishing)
                    dialog.Show();
            }
            PopupHelper.DismissLoadingDialog(this);
            // Runs after the loading dialog is gone so a redirected buy click starts from a clear
            // screen.
            RedirectToSubscriptionsTierIfNeeded();

            if (SessionContext.IsAppVersionSupported == false)
            {
                TriggerLogout();
                Finish();
                return;
            }
            if (!SessionContext.IsVersionAlreadyChecked)
            {
                PopupHelper.ShowRecommendVersionDialog(this);
            }

            // An expectation failure logs the user out and closes the screen without filling it.
            if (SessionContext.HasExpectationFailed)
            {
                // Logs out through the view model before clearing the local security context and
                // closing.
                await vm.Logout();
                SecurityContext.Clear();
                Finish();
                return;
            }
            SubscriptionResult result = vm.SubscriptionInfoResult;
            // A null result means nothing could be shown; the error dialog's Ok only closes it,
            // and the panel stays invisible.
            if (result == null)
            {
                errorDialog = new AndroidX.AppCompat.App.AlertDialog.Builder(this, Resource.Style.ThemeOverlay_AppCompat_Dialog_Alert);
                errorDialog.SetTitle(GetString(Resource.String.title_loading_error));
                errorDialog.SetMessage(GetString(Resource.String.common_message_loading_data_failed));
                errorDialog.SetPositiveButton("Ok", (de, a) =>
                {

                });
                if (!IsFinishing)
                    errorDialog.Show();
            }
            else
            {
                switchLayout.Visibility = ViewStates.Visible;

                txtMemSinceDate.Text = result.FormattedMemberSince;

                // The active branch covers both store and server subscriptions. Military users get
                // a Military or Military/VIP label with buy, restore, expiry and term rows
                // removed. Other roles get the active or VIP-active label, with buy made invisible
                // so it still holds its space.
                if (result.IsMobSubActive || result.IsSubActive)
                {
                    if (SecurityContext.UserRoleType.Equals("Military"))
                    {
                        txtStatus.Text = "Military";
                        if (vm.SubscriptionInfoResult.IsVIP)
                            txtStatus.Text = "Military/VIP";
                        txtStatus.SetTextColor(green);
                        btnBuy.Visibility = btnRestore.Visibility = expLayout.Visibility = termLayout.Visibility = ViewStates.Gone;
                        txtRenew.Text = result.FormattedSubscriptionExpiresDate;
                    }
                    else
                    {
                        txtStatus.Text = GetString(Resource.String.lbl_active);
                        if (vm.SubscriptionInfoResult.IsVIP)
                            txtStatus.Text = GetString(Resource.String.lbl_vip_active);
                        txtStatus.SetTextColor(green);
                        txtExpOn.Text = GetString(Resource.String.lbl_expires_on);
                        btnBuy.Visibility = ViewStates.Invisible;
                    }

                    // Detail rows are chosen in priority order: gift tier, then server
                    // subscription, then mobile subscription. Example: IsGiftTier false,
                    // IsSubActive false and IsMobSubActive true select the mobile fields.
                    if (result.IsGiftTier)
                    {
                        // first condition for active subscriptions on library
                        txtExpDate.Text = result.SubOrderSource;
                        txtTerm.Text = result.SubTerm;
                        // For a gift tier the term text is set but the term row stays hidden.
                        txtTerm.Visibility = ViewStates.Invisible;
                        txtTermText.Visibility = ViewStates.Invisible;
                        txtRenew.Text = result.SubRenewalText;
                    }
                    else if (result.IsSubActive)
                    {
                        // third condition for Android && iOS active subscriptions
                        txtExpDate.Text = result.SubOrderSource;
                        txtTerm.Text = result.SubTerm;
                        txtRenew.Text = result.SubRenewalText;
                    }
                    else
                    {
                        // second condition for active mobile subscriptions
                        txtExpDate.Text = result.FormattedMobOrderSource;
                        txtTerm.Text = result.MobTerm;
                        txtRenew.Text = result.MobRenewalText;

                        // Only the Subscriber mobile type brings the buy button back, relabeled as
                        // manage, which btnBuy_Click routes to the payments page.
                        if (result.MobileType == (int)GooglePlanType.Subscriber)
                        {
                            btnBuy.Visibility = ViewStates.Visible;
                            btnBuy.Text = GetString(Resource.String.common_action_manageMobileSubscription);
                        }
                    }
                }
                else
                {
                    // With no active subscription, the term row is always removed. Restore returns
                    // here except for Expired and Trial roles, and Subscriber and Military hide it
                    // again just below.
                    if (!SecurityContext.UserRoleType.Equals("Expired") && !SecurityContext.UserRoleType.Equals("Trial"))
                        btnRestore.Visibility = ViewStates.Visible;
                    termLayout.Visibility = ViewStates.Gone;

                    // Subscriber and Military roles still show as active from their role even when
                    // neither active flag is set, with the expiry date moved into the renewal row.
                    if (SecurityContext.UserRoleType.Equals("Subscriber"))
                    {
                        txtStatus.Text = GetString(Resource.String.lbl_active);
                        if (vm.SubscriptionInfoResult.IsVIP)
                            txtStatus.Text = GetString(Resource.String.lbl_vip_active);
                        txtStatus.SetTextColor(green);
                        btnBuy.Visibility = btnRestore.Visibility = expLayout.Visibility = termLayout.Visibility = ViewStates.Gone;
                        txtRenew.Text = result.FormattedSubscriptionExpiresDate;
                    }
                    else if (SecurityContext.UserRoleType.Equals("Military"))
                    {
                        txtStatus.Text = "Military";
                        if (vm.SubscriptionInfoResult.IsVIP)
                            txtStatus.Text = "Military/VIP";
                        txtStatus.SetTextColor(green);
                        btnBuy.Visibility = btnRestore.Visibility = expLayout.Visibility = termLayout.Visibility = ViewStates.Gone;
                        txtRenew.Text = result.FormattedSubscriptionExpiresDate;
                    }
                    else
                    {
                        // The trial check runs first and the expired check second, so when both
                        // dates are present the status ends up showing expired in red instead of
                        // the yellow trial label.
                        if (result.TrialExpiresOn.HasValue)
                        {
                            txtStatus.Text = GetString(Resource.String.lbl_in_trial);
                            txtStatus.SetTextColor(Color.ParseColor("#F1E41A"));
                            expLayout.Visibility = ViewStates.Gone;
                            txtRenew.Text = GetString(Resource.String.lbl_trial) + result.FormattedTrialExpiresOn;
                        }
                        if (result.MembershipExpiredOn.HasValue)
                        {
                            txtStatus.Text = GetString(Resource.String.lbl_expired);
                            txtStatus.SetTextColor(red);
                            txtExpDate.Text = result.FormattedMembershipExpiredOn;
                            renewLayout.Visibility = ViewStates.Gone;
                        }
                        else
                        {
                            // With no membership expiry date, the member-since row is given full
                            // width, wrapped height and a bottom margin, and the expiry and
                            // renewal rows are removed.
                            LinearLayout.LayoutParams llp = new LinearLayout.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.WrapContent);
                            //Bottom margin of 20dp
                            llp.SetMargins(0, 0, 0, 20);
                            //Apply the layout parameters
                            memberSinceLayout.LayoutParameters = llp;//Silder Area Height Issue
                            expLayout.Visibility = ViewStates.Gone;
                            renewLayout.Visibility = ViewStates.Gone;
                        }
                        // The billing query returns a pair: Item2 is a message shown as a toast
                        // when not blank, and Item1 true starts a purchase restore.
                        IInAppBillingService<GooglePlayRequestModel> purchaseService = Mvx.IoCProvider.Resolve<IInAppBillingService<GooglePlayRequestModel>>();
                        PopupHelper.ShowLoadingDialog(this, "Loading");
                        var pair = await purchaseService.QueryAndConsumeNonRenewable(vm);
                        if (!string.IsNullOrWhiteSpace(pair.Item2))
                            Toast.MakeText(this, pair.Item2, ToastLength.Long).Show();
                        PopupHelper.DismissLoadingDialog(this);
                        RedirectToSubscriptionsTierIfNeeded();
                        if (pair.Item1)
                            RestorePurchase();
                    }
                }
            }
        }

        /// <summary>
        /// Async void, so callers don't wait for it. A null model dismisses any loading dialog and
        /// shows the returned error. Otherwise the receipt is sent on the thread pool. Success
        /// reopens the subscription screen, so the data is reloaded, and closes this one; failure
        /// shows the view model's error.
        /// </summary>
        private async void RestorePurchase()
        {
            IInAppBillingService<GooglePlayRequestModel> purchaseService = Mvx.IoCProvider.Resolve<IInAppBillingService<GooglePlayRequestModel>>();
            var response = await purchaseService.CheckRestorePurchase();
            var (model, error) = response;
            if (model == null)
            {
                PopupHelper.DismissLoadingDialog(this);
                Toast.MakeText(this, error, ToastLength.Long).Show();
            }
            else
            {
                PopupHelper.ShowLoadingDialog(this, GetString(Resource.String.lbl_restoring_subscription));
                await Task.Run(() => vm.SendGooglePlayReceipt(model));
                PopupHelper.DismissLoadingDialog(this);
                RedirectToSubscriptionsTierIfNeeded();
                if (!vm.IsPurchaseBaseCompleted)
                {
                    Toast.MakeText(this, vm.ErrorBaseMessage, ToastLength.Long).Show();
                }
                else
                {
                    vm.ShowSubscriptionCommand.Execute(null);
                    Finish();
                }
            }
        }
        /// <summary>
        /// The flag is cleared before the click, so one setting of it causes at most one
        /// programmatic buy click, which runs whatever Click handlers are attached at that moment.
        /// </summary>
        private void RedirectToSubscriptionsTierIfNeeded()
        {
            if (SessionContext.RedirectToSubscriptionTier)
            {
                SessionContext.RedirectToSubscriptionTier = false;
                btnBuy.PerformClick();
            }
        }
        /// <summary>
        /// The message text is handled first and its What code second, so one message can do both.
        /// Example: Obj "Dismiss" with What 1 closes the loading dialog, checks the redirect, and
        /// then either shows the purchase error or goes to the dashboard.
        /// </summary>
        private void OnBuilderLoadingChange(Message obj)
        {
            //Instructions for handling Loading state change events.
            //1. handle 'Show' and 'Dismiss' to toggle loading dialog.
            //2. handle any other string value as a error message.
            //3. handle 'What' = 1 to notify building is complete.
            //4. handle 'What' = 2 to notify that user has pressed back key so we'll navigate them back to subscription screen instead of the app's main screen.
            if (obj != null)
            {
                if (obj.Obj.ToString() == "Show")
                {
                    PopupHelper.ShowLoadingDialog(this, "Loading");
                }
                else if (obj.Obj.ToString() == "Dismiss")
                {
                    PopupHelper.DismissLoadingDialog(this);
                    RedirectToSubscriptionsTierIfNeeded();
                }
                else
                {
                    PopupHelper.DismissLoadingDialog(this);
                    Toast.MakeText(this, obj.Obj.ToString(), ToastLength.Long).Show();
                    RedirectToSubscriptionsTierIfNeeded();
                }
                // On success, the menu resets to the dashboard and both any activity started with
                // request code 100 and this activity are closed.
                if (obj.What == 1)
                {
                    if (!vm.IsPurchaseBaseCompleted)
                        Toast.MakeText(this, vm.ErrorBaseMessage, ToastLength.Long).Show();
                    else
                    {
                        CustomAdapter.SelectedMenu = 0;
                        vm.ShowDashboardCommand.Execute(null);
                        FinishActivity(100);
                        Finish();
                    }
                }
                else if(obj.What == 2)
                {
                    vm.ShowSubscriptionCommand.Execute(null);
                    Finish();
                }
            }
        }
    }
}
