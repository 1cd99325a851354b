/*
 * Shows a landscape screen where a signed-in user picks a subscription tier and buys it through
 * the in-app billing service. OnCreate loads the user's basic data and the product list, then
 * fills a RecyclerView through the nested RvAdapter. Tapping a row restyles it and writes its
 * price, billing and trial text into static activity TextViews. The start button sends the
 * selected tier through inventory query, purchase, acknowledgement and receipt upload, and closes
 * the screen once the view model reports the purchase as completed. A loading-message handler and
 * an Amazon purchasing listener setup are also provided for driving the same dialogs and
 * navigation.
 */
using Android.App;
using Android.Graphics;
using Android.OS;
using Android.Text;
using Android.Text.Method;
using Android.Text.Style;
using Android.Views;
using Android.Widget;
using AndroidX.RecyclerView.Widget;
using FenveTro.Android.Adapters;
using FenveTro.Android.Support;
using FenveTro.MVVM;
using FenveTro.MVVM.Models;
using FenveTro.MVVM.Models.Subscription;
using MvvmCross;
using MvvmCross.Base;
using MvvmCross.Plugin.Messenger;
using Plugin.InAppBilling;
using Plugin.CurrentActivity;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using FenveTro.MVVM.Helpers;

namespace FenveTro.Android.Views
{
    /// <summary>
    /// SensorLandscape keeps the screen landscape in either direction, and declaring Orientation
    /// and ScreenSize changes means rotation does not recreate the activity, so OnCreate and its
    /// async loading do not run again on rotation.
    /// </summary>
    [Activity(Label = "SettingsSubscription", ScreenOrientation = global::Android.Content.PM.ScreenOrientation.SensorLandscape, ConfigurationChanges = global::Android.Content.PM.ConfigChanges.Orientation | global::Android.Content.PM.ConfigChanges.ScreenSize)]
    public class SettingsSubscriptionView : BaseOActivity
    {
        #region Ui & Service
        /// <summary>
        /// Resolved from the MvvmCross IoC container when the activity is constructed, before
        /// OnCreate runs.
        /// </summary>
        private readonly IMvxMessenger messenger = Mvx.IoCProvider.Resolve<IMvxMessenger>();
        private RecyclerView rvSubscriptions;
        private RvAdapter rvAdapter;
        private TextView tv_lets_do_this, tv_mail;
        /// <summary>
        /// These are static so the nested VhSubscription can write the selected tier's details into
        /// them directly. They always point at the views of the most recently created instance of
        /// this activity.
        /// </summary>
        public static TextView tv_subscription_info, tv_totalcost, tv_billdayinfo, tv_traildayinfo, tv_free_trail;
        private Button btn_startfreetrial;
        private ImageView img_close;
        /// <summary>
        /// Kept as a field, so a second successful purchase overwrites the same keys instead of
        /// adding new ones.
        /// </summary>
        private Bundle parameters = new Bundle();
        private AmazonPurchasingService amazonPurchasingService;
        #endregion

        /// <summary>
        /// async void, so an exception after the first await is not returned to the caller. The
        /// restart check returns before SetContentView, so no view fields are assigned on that
        /// path.
        /// </summary>
        protected override async void OnCreate(Bundle bundle)
        {

            base.OnCreate(bundle);
            // Check if app is initialized
            if (!((FenveTroApplication)Application).isAppInitialized && !IsFinishing)
            {
                // If not initialized, perform app restart
                AppRestartHelper.RestartApp(this);
                return;
            }
            SetContentView(Resource.Layout.lay_settings_subscription);
            rvSubscriptions = FindViewById<RecyclerView>(Resource.Id.rvSubscriptions);

            tv_lets_do_this = FindViewById<TextView>(Resource.Id.tv_lets_do_this);
            tv_mail = FindViewById<TextView>(Resource.Id.tv_mail);
            tv_subscription_info = FindViewById<TextView>(Resource.Id.tv_subscription_info);
            tv_totalcost = FindViewById<TextView>(Resource.Id.tv_totalcost);
            tv_billdayinfo = FindViewById<TextView>(Resource.Id.tv_billdayinfo);
            tv_traildayinfo = FindViewById<TextView>(Resource.Id.tv_traildayinfo);

            btn_startfreetrial = FindViewById<Button>(Resource.Id.btn_startfreetrial);
            tv_free_trail = FindViewById<TextView>(Resource.Id.tv_free_trail);

            img_close = FindViewById<ImageView>(Resource.Id.img_close);

            tv_lets_do_this.Text = "Let's do this," + SecurityContext.Name;
            tv_mail.Text = SecurityContext.Email;

            // Basic registration data is awaited before SetData, so it is loaded before the
            // product list is requested.
            await baseViewModel.GetRegisterBasicData();

            await SetData();
        }

        /// <summary>
        /// Builds the tier list. An InvalidOperationException from the product fetch is caught, and
        /// the adapter is still created from whatever RetrievedSignupTiers holds. A null list
        /// becomes an empty one in the RvAdapter constructor.
        /// </summary>
        private async Task SetData()
        {
            PopupHelper.ShowLoadingDialog(this, "Loading");
            try
            {
                // Runs the fetch on a thread-pool thread while the loading dialog is shown;
                // control returns to the UI thread after the await.
                await Task.Run(() => baseViewModel.GetProductList(2));
            }
            catch (InvalidOperationException)
            {

            }
            PopupHelper.DismissLoadingDialog(this);
            rvAdapter = new RvAdapter(baseViewModel.RetrievedSignupTiers);
            RecyclerView.LayoutManager layoutManager = new LinearLayoutManager(this, LinearLayoutManager.Vertical, false);
            rvSubscriptions.SetLayoutManager(layoutManager);
            rvSubscriptions.SetAdapter(rvAdapter);
        }

        /// <summary>
        /// Handlers are attached on resume and detached on pause, so each is attached exactly once
        /// while the screen is visible. Without the detach, every resume would add another handler
        /// and one tap would start several purchases.
        /// </summary>
        protected override void OnResume()
        {
            base.OnResume();
            btn_startfreetrial.Click += BtnStartFreeTrail_Click;
            img_close.Click += ImgClose_Click;
        }

        protected override void OnPause()
        {
            base.OnPause();
            btn_startfreetrial.Click -= BtnStartFreeTrail_Click;
            img_close.Click -= ImgClose_Click;
        }

        /// <summary>
        /// Does nothing until a row has been selected. Rows are selected by a tap or when a
        /// best-value tier is bound.
        /// </summary>
        public void BtnStartFreeTrail_Click(object sender, EventArgs e)
        {
            var selectedHolder = RvAdapter.selectedViewHolder;
            if (selectedHolder == null)
                return;
            var subscriptionTier = selectedHolder.subscriptionTier;
            PurchaseSubscription(subscriptionTier);
        }

        public void ImgClose_Click(object sender, EventArgs e)
        {
            Finish();
        }

        /// <summary>
        /// The purchase pipeline is: query inventory JSON for the tier's product id, deserialize
        /// it, buy, acknowledge, upload the receipt, then check the view model's result. Each early
        /// return dismisses the loading dialog first so the spinner does not stay on screen.
        /// </summary>
        public async void PurchaseSubscription(SubscriptionTierModel subscriptionTier)
        {
            var purchaseService = Mvx.IoCProvider.Resolve<IInAppBillingService<GooglePlayRequestModel>>();
            PopupHelper.ShowLoadingDialog(this, GetString(Resource.String.default_spinner));

            string productJson = await purchaseService.QueryInventoryAsync(subscriptionTier.ProductId);
            
            if (string.IsNullOrWhiteSpace(productJson))
            {
                Toast.MakeText(this, GetString(Resource.String.error_purchase_failed), ToastLength.Long).Show();

                PopupHelper.DismissLoadingDialog(this);
                return;
            }

            var jsonConverter = Mvx.IoCProvider.Resolve<IMvxJsonConverter>();
            var product = jsonConverter.DeserializeObject<InAppBillingProductWithType>(productJson);
            if (product == null)
            {
                Toast.MakeText(this, GetString(Resource.String.error_purchase_failed), ToastLength.Long).Show();

                PopupHelper.DismissLoadingDialog(this);
                return;
            }

            // The user id is passed as a string to the purchase call. The result is a pair in
            // which Item1 is the purchase data (null on failure) and Item2 an optional message.
            var purchaseTask = await purchaseService.PurchaseItem(product.ProductId, product.ItemType, SecurityContext.UserId.ToString());
            var purchase = new System.Tuple<GooglePlayRequestModel, string>(purchaseTask.Item1, purchaseTask.Item2);

            // A failed purchase with a blank message ends silently, with no toast.
            if (purchase.Item1 == null)
            {
                if (!string.IsNullOrWhiteSpace(purchase.Item2)) Toast.MakeText(this, purchase.Item2, ToastLength.Long).Show();

                PopupHelper.DismissLoadingDialog(this);
                return;
            }

            PopupHelper.DismissLoadingDialog(this);
            // The dialog is swapped for a new message rather than updated, because the next step
            // is a separate phase.
            PopupHelper.ShowLoadingDialog(this, GetString(Resource.String.subscription_onboarding_scheduling_first_payment));

            // Acknowledgement happens before the receipt is sent. If it fails, the receipt is
            // never uploaded and the user only sees the toast.
            bool isAcknowledged = await AcknowledgePurchase(purchase.Item1);

            if (isAcknowledged)
                await Task.Run(() => baseViewModel.SendGooglePlayReceipt(purchase.Item1, false));
            else
            {
                PopupHelper.DismissLoadingDialog(this);
                Toast.MakeText(this, "Subscription acknowledge failed you will be refunded in 3 days.", ToastLength.Long).Show();
                return;
            }


            PopupHelper.DismissLoadingDialog(this);

            if (!baseViewModel.IsPurchaseBaseCompleted)
            {
                Toast.MakeText(this, baseViewModel.ErrorBaseMessage, ToastLength.Long).Show();
            }
            else
            {
                // The success path fills the event parameters from the security context and the
                // purchased product, logs the Dashboard screen, and closes this activity.
                string platform = "Android";
                // Event properties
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

                Finish();
            }

        }
        /// <summary>
        /// Replaces the contents of the frame container with the given fragment and adds it to the
        /// back stack, so Back returns to the subscription list. CommitAllowingStateLoss lets the
        /// commit go ahead even if the activity's state has already been saved. The finishing check
        /// uses the app-wide current activity, not this instance.
        /// </summary>
        private void OpenTermsPolicyFragment(BaseOFragment fragment)
        {
            Activity mCurrentActivity = CrossCurrentActivity.Current.Activity;

            if (!mCurrentActivity.IsFinishing)
            {
                SupportFragmentManager.BeginTransaction()
                    .Replace(Resource.Id.frame, fragment)
                    .AddToBackStack(null)
                    .CommitAllowingStateLoss();
            }
        }

        /// <summary>
        /// One-shot redirect: the session flag is cleared before the click, so a later call does
        /// nothing. PerformClick only starts a purchase if OnResume has attached the handler and a
        /// row is selected.
        /// </summary>
        private void RedirectToSubscriptionsTierIfNeeded()
        {
            if (!SessionContext.RedirectToSubscriptionTier) return;
            SessionContext.RedirectToSubscriptionTier = false;
            btn_startfreetrial.PerformClick();
        }

        /// <summary>
        /// Reacts to a message whose Obj text is "Show", "Dismiss" or an error string to display.
        /// What is checked separately: 1 means a purchase finished, 2 means go to the subscription
        /// screen.
        /// </summary>
        private void OnBuilderLoadingChange(global::Android.OS.Message obj)
        {
            if (obj != null)
            {
                if (obj.Obj.ToString() == "Show")
                {
                    PopupHelper.ShowLoadingDialog(this, "Loading");
                }

                else if (obj.Obj.ToString() == "Dismiss")
                {
                    PopupHelper.DismissLoadingDialog(this);
                    // After the dialog closes, a pending redirect may start the purchase of the
                    // selected tier.
                    RedirectToSubscriptionsTierIfNeeded();
                }
                else
                {
                    PopupHelper.DismissLoadingDialog(this);
                    Toast.MakeText(this, obj.Obj.ToString(), ToastLength.Long).Show();
                    RedirectToSubscriptionsTierIfNeeded();
                }
                if (obj.What == 1)
                {
                    if (!baseViewModel.IsPurchaseBaseCompleted)
                        Toast.MakeText(this, baseViewModel.ErrorBaseMessage, ToastLength.Long).Show();
                    else
                    {
                        // On success the menu selection is reset to its first entry and the
                        // dashboard is shown. FinishActivity(100) closes any activity this one
                        // started with request code 100, then this activity finishes.
                        CustomAdapter.SelectedMenu = 0;
                        baseViewModel.ShowDashboardCommand.Execute(null);
                        FinishActivity(100);
                        Finish();

                    }
                }
                else if (obj.What == 2)
                {
                    baseViewModel.ShowSubscriptionCommand.Execute(null);
                    Finish();
                }
            }

        }

        /// <summary>
        /// Adapter for the tier list. Selection is tracked in the static selectedViewHolder, so
        /// only one row across all adapter instances counts as selected.
        /// </summary>
        public class RvAdapter : RecyclerView.Adapter
        {
            public readonly List<SubscriptionTierModel> lFetchedProducts;
            /// <summary>
            /// Read by BtnStartFreeTrail_Click to find the chosen tier. It is static, so a value
            /// stays set after the screen closes.
            /// </summary>
            public static VhSubscription selectedViewHolder;

            public RvAdapter(List<SubscriptionTierModel> lFetchedProducts)
            {
                this.lFetchedProducts = lFetchedProducts ?? new List<SubscriptionTierModel>();
            }
            /// <summary>
            /// The constructor already replaces null with an empty list; the null check here is a
            /// second guard.
            /// </summary>
            public override int ItemCount => lFetchedProducts?.Count ?? 0;

            public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
            {

                View v;
                // TV devices get a separate row layout; both layouts must contain every id looked
                // up in VhSubscription.
                if (Microsoft.Maui.Devices.DeviceInfo.Idiom == Microsoft.Maui.Devices.DeviceIdiom.TV)
                {
                    v = LayoutInflater.From(parent.Context).Inflate(Resource.Layout.lay_settingssubscription_tv, parent, false); ;
                }
                else
                {
                    v = LayoutInflater.From(parent.Context).Inflate(Resource.Layout.lay_settingssubscription, parent, false);
                }
                return new VhSubscription(v);
            }

            public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
            {
                SubscriptionTierModel fetchedProduct = lFetchedProducts[position];

                VhSubscription ViewHolder = holder as VhSubscription;
                // The row position is stored in the promotion layout's Tag.
                ViewHolder.rl_subscriptionpromotion.Tag = position;

                ViewHolder.tv_monthly_price.Text = fetchedProduct.MonthlyPriceDisplayString;
                ViewHolder.tv_reccurent_period.Text = fetchedProduct.RecurrentPeriodDisplayString;
                ViewHolder.tv_total_price.Text = fetchedProduct.EstimatedTotalDisplayString;
                ViewHolder.tv_profit_percent.Text = fetchedProduct.ProfitPercentageDisplayString;
                ViewHolder.tv_recurrent_price.Text = fetchedProduct.RecurrentPriceDisplayString;
                ViewHolder.subscriptionTier = fetchedProduct;
                // When there is no savings percentage the crossed-out total is hidden. Otherwise
                // it is struck through so it reads as the pre-discount price.
                if (string.IsNullOrWhiteSpace(ViewHolder.tv_profit_percent.Text))
                {
                    ViewHolder.tv_total_price.Visibility = ViewStates.Gone;
                }
                else
                {
                    ViewHolder.tv_total_price.PaintFlags = PaintFlags.StrikeThruText;
                }

                // Rows without campaign text hide the campaign label entirely.
                if (string.IsNullOrEmpty(fetchedProduct.CampaignInfo))
                {
                    ViewHolder.tv_campaign.Visibility = ViewStates.Gone;
                }
                else
                {
                    ViewHolder.tv_campaign.Text = fetchedProduct.CampaignInfo;
                }
                // select first option
                ViewHolder.ItemView.Click -= ViewHolder.LLSubscriptionTier_Click;
                ViewHolder.ItemView.Click += ViewHolder.LLSubscriptionTier_Click;

                // A best-value tier shows its badge and is selected by a simulated tap, so the
                // list opens with that tier preselected and the info texts filled.
                if (fetchedProduct.IsBestValue)
                {
                    ViewHolder.rl_bestvalue.Visibility = ViewStates.Visible;
                    ViewHolder.ItemView.PerformClick();
                }
            }

            /// <summary>
            /// Holds a row's views and its tier model. It handles selection by restyling itself and
            /// the previously selected holder.
            /// </summary>
            public class VhSubscription : RecyclerView.ViewHolder
            {
                #region UI
                public LinearLayout ll_subscription_tier { get; private set; }
                public RelativeLayout rl_subscriptionpromotion { get; private set; }
                public TextView tv_monthly_price { get; private set; }
                public TextView tv_reccurent_period { get; private set; }
                public TextView tv_total_price { get; private set; }
                public TextView tv_profit_percent { get; private set; }
                public TextView tv_recurrent_price { get; private set; }
                public TextView tv_campaign { get; private set; }
                public TextView rl_bestvalue { get; private set; }
                /// <summary>
                /// Set in OnBindViewHolder. The selection code reads it to fill the activity's info
                /// texts and BtnStartFreeTrail_Click reads it to buy.
                /// </summary>
                public SubscriptionTierModel subscriptionTier;
                #endregion

                public VhSubscription(View itemView) : base(itemView)
                {
                    ll_subscription_tier = itemView.FindViewById<LinearLayout>(Resource.Id.ll_subscription_tier);
                    rl_subscriptionpromotion = itemView.FindViewById<RelativeLayout>(Resource.Id.rl_subscriptionpromotion);
                    tv_monthly_price = itemView.FindViewById<TextView>(Resource.Id.tv_monthly_price);
                    tv_reccurent_period = itemView.FindViewById<TextView>(Resource.Id.tv_reccurent_period);
                    tv_total_price = itemView.FindViewById<TextView>(Resource.Id.tv_total_price);
                    tv_profit_percent = itemView.FindViewById<TextView>(Resource.Id.tv_profit_percent);
                    tv_recurrent_price = itemView.FindViewById<TextView>(Resource.Id.tv_recurrent_price);
                    tv_campaign = itemView.FindViewById<TextView>(Resource.Id.tv_campaign);
                    rl_bestvalue = itemView.FindViewById<TextView>(Resource.Id.rl_bestvalue);
                }

                /// <summary>
                /// The order matters. This row is styled and the info texts are filled first. The
                /// old row is then restyled while selectedViewHolder still refers to it. The spans
                /// are rebuilt from the new info text, and only then is this holder stored.
                /// Assigning it earlier would make the unselect step restyle the new row.
                /// </summary>
                public void LLSubscriptionTier_Click(object sender, EventArgs e)
                {
                    if (selectedViewHolder == this)
                        return;

                    setSelectedSubscriptionTier();
                    setUnselectedSubscriptionTier();
                    setSpannableClicks();

                    selectedViewHolder = this;
                }


                /// <summary>
                /// Gives the row a blue background with white text and inverts the badge, then
                /// writes the tier's details into the activity's static TextViews. Strings are
                /// formatted with resources from the app-wide current activity.
                /// </summary>
                private void setSelectedSubscriptionTier()
                {
                    ll_subscription_tier.SetBackgroundResource(Resource.Drawable.btn_bg_blue);

                    tv_monthly_price.SetTextColor(Color.White);
                    tv_reccurent_period.SetTextColor(Color.White);
                    tv_total_price.SetTextColor(Color.White);
                    tv_profit_percent.SetTextColor(Color.White);
                    tv_recurrent_price.SetTextColor(Color.White);
                    tv_campaign.SetTextColor(Color.White);

                    rl_bestvalue.SetTextColor(Color.ParseColor("#2caae0"));
                        // With no savings percentage a two-argument payment message is used.
                        // Otherwise a four-argument version also includes the percentage, and the
                        // period is passed twice.
                        if (string.IsNullOrWhiteSpace(tv_profit_percent.Text))
                    {
                        var subscriptionInfoTitle = string.Format( Plugin.CurrentActivity.CrossCurrentActivity.Current.Activity.GetString(Resource.String.settingssubscription_paymentdetails_label),subscriptionTier.RecurrentPeriodDisplayString, subscriptionTier.FirstChargeDateDisplayString);
                        tv_subscription_info.Text = subscriptionInfoTitle;
                    }
                    else
                    {
                        var formattedSubscriptionInfoTitle = string.Format(Plugin.CurrentActivity.CrossCurrentActivity.Current.Activity.GetString(Resource.String.settingssubscription_paymentdetails_yearly1_label),subscriptionTier.RecurrentPeriodDisplayString,subscriptionTier.ProfitPercentageDisplayString, subscriptionTier.RecurrentPeriodDisplayString, subscriptionTier.FirstChargeDateDisplayString);
                        tv_subscription_info.Text = formattedSubscriptionInfoTitle;
                    }

                    tv_totalcost.Text = subscriptionTier.RecurrentPriceDisplayString;
                    tv_billdayinfo.Text = string.Format(Plugin.CurrentActivity.CrossCurrentActivity.Current.Activity.GetString(Resource.String.settingssubscription_freetrialdetails_label), subscriptionTier.RecurrentPeriodDisplayString , subscriptionTier.FirstChargeDateDisplayString);


                    // A blank free period, or one that reads "0 day" in any letter case, hides
                    // both trial labels. Invisible keeps their layout space, unlike Gone.
                    if (string.IsNullOrWhiteSpace(subscriptionTier.FreePeriodDisplayString) || subscriptionTier.FreePeriodDisplayString.ToLower().Equals("0 day"))
                    {
                        tv_traildayinfo.Visibility = ViewStates.Invisible;
                        tv_free_trail.Visibility = ViewStates.Invisible;
                    }
                    else
                    {
                        tv_traildayinfo.Visibility = ViewStates.Visible;
                        tv_free_trail.Visibility = ViewStates.Visible;
                        tv_traildayinfo.Text = string.Format(Plugin.CurrentActivity.CrossCurrentActivity.Current.Activity.GetString(Resource.String.settingssubscription_yourtrialperiod_label), subscriptionTier.FreePeriodDisplayString);
                        tv_free_trail.Text = string.Format(Plugin.CurrentActivity.CrossCurrentActivity.Current.Activity.GetString(Resource.String.settingssubscription_trialoffer_label), subscriptionTier.FreePeriodDisplayString);
                    }

                    // The badge background must be a GradientDrawable for this cast to succeed.
                    // Its fill is set to white while the badge text takes the hex color, the
                    // reverse of the unselected style.
                    var drawable = (global::Android.Graphics.Drawables.GradientDrawable)rl_bestvalue.Background;
                    drawable.SetColor((int)Color.White);
                }

                /// <summary>
                /// Returns the previously selected row to a white background with black text and a
                /// hex-colored badge with white text. When nothing was selected before, there is
                /// nothing to undo.
                /// </summary>
                private void setUnselectedSubscriptionTier()
                {
                    if (selectedViewHolder == null)
                        return;

                    selectedViewHolder.ll_subscription_tier.SetBackgroundColor(Color.White);
                    selectedViewHolder.tv_monthly_price.SetTextColor(Color.Black);
                    selectedViewHolder.tv_reccurent_period.SetTextColor(Color.Black);
                    selectedViewHolder.tv_total_price.SetTextColor(Color.Black);
                    selectedViewHolder.tv_profit_percent.SetTextColor(Color.Black);
                    selectedViewHolder.tv_recurrent_price.SetTextColor(Color.Black);
                    selectedViewHolder.tv_campaign.SetTextColor(Color.Black);

                    selectedViewHolder.rl_bestvalue.SetTextColor(Color.White);
                    var drawable = (global::Android.Graphics.Drawables.GradientDrawable)selectedViewHolder.rl_bestvalue.Background;
                    drawable.SetColor((int)Color.ParseColor("#2caae0"));
                }
                /// <summary>
                /// Turns two fixed phrases in the subscription info text into bold, white, tappable
                /// links. Each opens the privacy policy or terms of use text from the view model in
                /// a fragment.
                /// </summary>
                private void setSpannableClicks()
                {
                    SpannableString ss = new SpannableString(tv_subscription_info.Text);
                    BaseOFragment currentFragment;

                    var privacyPolicyClickableIndex = tv_subscription_info.Text.IndexOf("DDPY PRIVACY POLICY");
                    if (privacyPolicyClickableIndex >= 0)
                    {
                        // Despite its name this is the exclusive end index. For a phrase starting
                        // at index 5, the 19-character text gives an end of 24, and
                        // ExclusiveExclusive spans cover characters 5 to 23.
                        var privacyPolicyClickableLength = privacyPolicyClickableIndex + "DDPY PRIVACY POLICY".Length;

                        CustomClickableSpan clickableSpan = new CustomClickableSpan(() =>
                        {
                            // The activity is found at tap time through the current-activity
                            // plugin. If another activity is in front, the tap does nothing.
                            var settingssubscriptionview = Plugin.CurrentActivity.CrossCurrentActivity.Current.Activity as SettingsSubscriptionView;

                            if (settingssubscriptionview != null)
                            {
                                currentFragment = SignUpPrivacyAndTermsView.NewInstance(" PRIVACY POLICY ", settingssubscriptionview.baseViewModel.PrivacyPolicy);
                                settingssubscriptionview.OpenTermsPolicyFragment(currentFragment);
                            }
                        });
                        ss.SetSpan(clickableSpan, privacyPolicyClickableIndex, privacyPolicyClickableLength, SpanTypes.ExclusiveExclusive);
                        ss.SetSpan(new StyleSpan(TypefaceStyle.Bold), privacyPolicyClickableIndex, privacyPolicyClickableLength, SpanTypes.ExclusiveExclusive);
                        ss.SetSpan(new ForegroundColorSpan(Color.White), privacyPolicyClickableIndex, privacyPolicyClickableLength, SpanTypes.ExclusiveExclusive);
                    }

                    var termsOfUseClickableIndex = tv_subscription_info.Text.IndexOf("TERMS OF USE");

                    if (termsOfUseClickableIndex >= 0)
                    {
                        // End index again. A match of the 12-character phrase at index 40 covers
                        // characters 40 to 51.
                        var termsOfUseClickableLength = termsOfUseClickableIndex + "TERMS OF USE".Length;

                        CustomClickableSpan secondClickableSpan = new CustomClickableSpan(() =>
                        {
                            var settingssubscriptionview = Plugin.CurrentActivity.CrossCurrentActivity.Current.Activity as SettingsSubscriptionView;

                            if (settingssubscriptionview != null)
                            {
                                currentFragment = SignUpPrivacyAndTermsView.NewInstance(" TERMS OF USE ", settingssubscriptionview.baseViewModel.TermsConditions);
                                settingssubscriptionview.OpenTermsPolicyFragment(currentFragment);
                            }
                        });
                        ss.SetSpan(secondClickableSpan, termsOfUseClickableIndex, termsOfUseClickableLength, SpanTypes.ExclusiveExclusive);
                        ss.SetSpan(new StyleSpan(TypefaceStyle.Bold), termsOfUseClickableIndex, termsOfUseClickableLength, SpanTypes.ExclusiveExclusive);
                        ss.SetSpan(new ForegroundColorSpan(Color.White), termsOfUseClickableIndex, termsOfUseClickableLength, SpanTypes.ExclusiveExclusive);
                    }

                    // The spans only take effect once the formatted text is set.
                    // LinkMovementMethod is needed for taps on ClickableSpans to be delivered.
                    tv_subscription_info.TextFormatted = ss;
                    tv_subscription_info.MovementMethod = LinkMovementMethod.Instance;
                }
            }
        }

        /// <summary>
        /// Returns true only if the billing connection succeeds and every finalize result reports
        /// success. All over an empty result also gives true. Any exception is reported through
        /// Logger and gives false.
        /// </summary>
        private async Task<bool> AcknowledgePurchase(GooglePlayRequestModel item)
        {
            bool result = false;
            try
            {
                var connected = await CrossInAppBilling.Current.ConnectAsync(true);
                if (connected)
                {
                    var purchaseResult = await CrossInAppBilling.Current.FinalizePurchaseAsync(new[] { item.PurchaseToken });

                    result = purchaseResult.All(purchase => purchase.Item2);
                }
            }
            catch (Exception ex)
            {
                Logger.Report(ex, null);
            }

            return result;
        }

        /// <summary>
        /// Creates the Amazon purchasing listener once per activity, backed by the same view model,
        /// and registers it with this activity. A failure is shown as a toast containing the full
        /// exception text.
        /// </summary>
        public void SetupIAPOnCreate()
        {
            try
            {
                if (amazonPurchasingService is null) amazonPurchasingService = new AmazonPurchasingService(baseViewModel);
                Com.Amazon.Device.Iap.PurchasingService.RegisterListener(this, amazonPurchasingService);
            }
            catch (Exception ex)
            {
                Toast.MakeText(this, "V "+ex.ToString(), ToastLength.Long).Show();
            }
        }

    }

}
