/*
 * Shows the sign-up step where the user picks a subscription tier. OnAttach stores the
 * RegisterView host, OnCreateView picks a TV or phone layout, and OnViewCreated finds the views
 * and calls SetData, which loads tiers through the host's view model on a background task and then
 * fills a RecyclerView through the nested RvAdapter. Tier selection is held in the static
 * RvAdapter.selectedViewHolder. The selected row writes its summary into this fragment's static
 * TextViews. The start button passes the selected row's SubscriptionTierModel to
 * activity.PurchaseSubscription. Click handlers are attached in OnResume and removed in OnPause.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Text;
using Android.Text.Style;
using Android.Widget;
using AndroidX.RecyclerView.Widget;
using FenveTro.MVVM.Models.Subscription;
using FenveTro.MVVM.ViewModels;
using MvvmCross.Plugin.Messenger;
using MvvmCross.Platforms.Android.Presenters.Attributes;
using System.Linq;
using Microsoft.Maui.Devices;
using AView = Android.Views.View;
using MvvmCross;

namespace FenveTro.Android.Views
{
    /// <summary>
    /// The fragment is presented for RegisterViewModel, the same view model type that the host
    /// exposes as activity.viewModel.
    /// </summary>
    [MvxFragmentPresentation(ViewModelType = typeof(RegisterViewModel))]
    public class SignUpSubscriptionView : BaseOFragment
    {
        /// <summary>
        /// Resolved from the MvvmCross IoC container when the fragment object is constructed,
        /// before OnAttach.
        /// </summary>
        private readonly IMvxMessenger messenger = Mvx.IoCProvider.Resolve<IMvxMessenger>();

        /// <summary>
        /// Set in OnAttach and cleared in OnDetach. SetData checks it for null after its await to
        /// tell whether the fragment was detached while tiers were loading.
        /// </summary>
        private RegisterView activity;
        private RecyclerView rvSubscriptions;
        private RvAdapter rvAdapter;
        private TextView tv_lets_do_this;
        private TextView tv_mail;
        private TextView tv_logout;
        /// <summary>
        /// These summary views are static so the nested VhSubscription class can write to them
        /// without a fragment reference. They hold the views of whichever instance last ran
        /// OnViewCreated.
        /// </summary>
        public static TextView tv_subscription_info;
        public static TextView tv_totalcost;
        public static TextView tv_billdayinfo;
        public static TextView tv_traildayinfo;
        public static TextView tv_free_trail;
        private Button btn_startfreetrial;
        private LinearLayout ll_logout;

        public static BaseOFragment NewInstance()
        {
            SignUpSubscriptionView fragment = new SignUpSubscriptionView();
            return fragment;
        }

        public override void OnAttach(Context context)
        {
            base.OnAttach(context);
            // The cast throws InvalidCastException if the host is not a RegisterView. Every
            // handler below depends on this field.
            activity = (RegisterView)context;
        }
    
        public override AView OnCreateView(global::Android.Views.LayoutInflater inflater, global::Android.Views.ViewGroup container, global::Android.OS.Bundle savedInstanceState)
        {
            analyticsService.LogScreen("SignupSubscription");

            // On the TV idiom the host is forced to landscape and the layouts ending in 2 are
            // used. RvAdapter.OnCreateViewHolder makes the same check for its rows.
            if (DeviceInfo.Idiom == DeviceIdiom.TV)
            {
                activity.RequestedOrientation = global::Android.Content.PM.ScreenOrientation.Landscape;
                return inflater.Inflate(Resource.Layout.page_signup_subscription2, container, false);
            }
            else
            {
                activity.RequestedOrientation = global::Android.Content.PM.ScreenOrientation.Portrait;
                return inflater.Inflate(Resource.Layout.page_signup_subscription, container, false);
            }
        }
     
        public override void OnViewCreated(AView view, global::Android.OS.Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);

            rvSubscriptions = view.FindViewById<RecyclerView>(Resource.Id.rvSubscriptions);
            tv_lets_do_this = view.FindViewById<TextView>(Resource.Id.tv_lets_do_this);
            tv_logout = view.FindViewById<TextView>(Resource.Id.tv_logout);
            tv_mail = view.FindViewById<TextView>(Resource.Id.tv_mail);
            tv_subscription_info = view.FindViewById<TextView>(Resource.Id.tv_subscription_info);
            tv_totalcost = view.FindViewById<TextView>(Resource.Id.tv_totalcost);
            tv_billdayinfo = view.FindViewById<TextView>(Resource.Id.tv_billdayinfo);
            tv_traildayinfo = view.FindViewById<TextView>(Resource.Id.tv_traildayinfo);
            btn_startfreetrial = view.FindViewById<Button>(Resource.Id.btn_startfreetrial);
            tv_free_trail = view.FindViewById<TextView>(Resource.Id.tv_free_trail);
            ll_logout = view.FindViewById<LinearLayout>(Resource.Id.ll_logout);

            // No space is added after the comma, so the first name follows it directly.
            tv_lets_do_this.Text = "Let's do this," + MVVM.SessionContext.RegisterModel.FirstName;
            tv_mail.Text = MVVM.SessionContext.RegisterModel.Email;
            // Focus is requested before SetData attaches the adapter, so at this point the list is
            // still empty.
            rvSubscriptions.RequestFocus();
            // SetData is async void, so this call returns at its first await and the list is
            // filled later on the UI thread.
            SetData();
        }

        public override void OnDetach()
        {
            base.OnDetach();
            activity = null;
        }

        public override void OnResume()
        {
            base.OnResume();
            // Subscribing here and unsubscribing in OnPause keeps one handler per button while the
            // fragment is visible. Repeated resume and pause cycles therefore never stack
            // duplicate handlers.
            btn_startfreetrial.Click += BtnStartFreeTrail_Click;
            tv_logout.Click += TvLogout_Click;
            ll_logout.Click += LlLogout_Click;
        }

        public override void OnPause()
        {
            base.OnPause();
            btn_startfreetrial.Click -= BtnStartFreeTrail_Click;
            tv_logout.Click -= TvLogout_Click;
            ll_logout.Click -= LlLogout_Click;
        }

        public void BtnStartFreeTrail_Click(object sender, EventArgs e)
        {
            // Nothing happens until a row has been selected, either by a tap or by the automatic
            // click on the best-value tier during binding.
            if (RvAdapter.selectedViewHolder == null)
            {
                return;
            }

            SubscriptionTierModel product = RvAdapter.selectedViewHolder.subscriptionTier;
            // The tier chosen last is handed to the host activity, which carries out the purchase.
            activity.PurchaseSubscription(product);
        }

        public async void TvLogout_Click(object sender, EventArgs e)
        {
            // Both logout controls run the same view-model Logout.
            await activity.viewModel.Logout();
        }

        public async void LlLogout_Click(object sender, EventArgs e)
        {
            await activity.viewModel.Logout();
        }

        private async void SetData()
        {
            // The host is kept in a local so the loading dialog can still be dismissed after the
            // await, even if OnDetach has already set activity to null.
            RegisterView host = activity;
            // Activity here is the fragment's own attached activity, not the activity field.
            Support.PopupHelper.ShowLoadingDialog(Activity, "Loading");
            try
            {
                // GetProductList runs on a thread-pool thread. Only InvalidOperationException is
                // swallowed, and the tier list is still read afterwards. Any other exception
                // leaves this async void method before the dialog is dismissed.
                await Task.Run(() => host.viewModel.GetProductList(2));
            }
            catch (InvalidOperationException)
            {
            }
            // Dismissal runs whether the load succeeded or threw InvalidOperationException.
            Support.PopupHelper.DismissLoadingDialog(host);
            // If the fragment was detached during the load, no adapter is built.
            if (activity == null)
            {
                return;
            }

            // RetrievedSignupTiers is read after the load completes. A null list becomes an empty
            // adapter through the RvAdapter constructor.
            rvAdapter = new RvAdapter(activity.viewModel.RetrievedSignupTiers);
            RecyclerView.LayoutManager layoutManager = new LinearLayoutManager(activity, LinearLayoutManager.Vertical, false);
            rvSubscriptions.SetLayoutManager(layoutManager);
            rvSubscriptions.SetAdapter(rvAdapter);
        }

        public class RvAdapter : RecyclerView.Adapter
        {
            public readonly List<SubscriptionTierModel> lFetchedProducts;
            /// <summary>
            /// Static, so one selection is shared by every adapter instance and outlives the
            /// fragment. LLSubscriptionTier_Click reads it as the previous selection before
            /// replacing it.
            /// </summary>
            public static VhSubscription selectedViewHolder;

            public RvAdapter(List<SubscriptionTierModel> lFetchedProducts)
            {
                // A null argument is replaced with an empty list, so ItemCount and
                // OnBindViewHolder never see a null list.
                this.lFetchedProducts = lFetchedProducts ?? new();
            }

            public override int ItemCount => lFetchedProducts?.Count ?? 0;

            public override RecyclerView.ViewHolder OnCreateViewHolder(global::Android.Views.ViewGroup parent, int viewType)
            {
                global::Android.Views.View itemView;

                if (DeviceInfo.Idiom == DeviceIdiom.TV)
                {
                    itemView = global::Android.Views.LayoutInflater.From(parent.Context)
                        .Inflate(Resource.Layout.page_signup_subscription_tier2, parent, false);
                }
                else
                {
                    itemView = global::Android.Views.LayoutInflater.From(parent.Context)
                        .Inflate(Resource.Layout.page_signup_subscription_tier, parent, false);
                }

                VhSubscription vhSubscription = new VhSubscription(itemView);
                return vhSubscription;
            }

            public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
            {
                SubscriptionTierModel tier = lFetchedProducts[position];

                VhSubscription vhSubscription = (VhSubscription)holder;
                // The row's adapter position is stored in the promotion layout's Tag.
                vhSubscription.rl_subscriptionpromotion.Tag = position;
                vhSubscription.tv_monthly_price.Text = tier.MonthlyPriceDisplayString;
                vhSubscription.tv_reccurent_period.Text = tier.RecurrentPeriodDisplayString;
                vhSubscription.tv_total_price.Text = tier.EstimatedTotalDisplayString;
                vhSubscription.tv_profit_percent.Text = tier.ProfitPercentageDisplayString;
                vhSubscription.tv_recurrent_price.Text = tier.RecurrentPriceDisplayString;
                vhSubscription.subscriptionTier = tier;

                // An empty profit text hides the total price. Otherwise the total is struck
                // through next to the profit percentage.
                if (string.IsNullOrWhiteSpace(vhSubscription.tv_profit_percent.Text))
                {
                    vhSubscription.tv_total_price.Visibility = global::Android.Views.ViewStates.Gone;
                }
                else
                {
                    vhSubscription.tv_total_price.PaintFlags = PaintFlags.StrikeThruText;
                }

                // Only nulls are filtered before joining. A free period of "7 days" with null
                // CampaignInfo gives "7 days free trial". With both set, the parts are joined by "
                // - ". A CampaignInfo that is empty but not null still adds the separator.
                string freePeriodString = string.IsNullOrWhiteSpace(tier.FreePeriodDisplayString) ? null : tier.FreePeriodDisplayString + " free trial";
                object[] feedFields = [freePeriodString, tier.CampaignInfo];
                vhSubscription.tv_campaign.Text = String.Join(" - ", feedFields.Where(x => x != null));

                // Recycled holders are bound again, so the handler is removed before it is added
                // to keep exactly one subscription per item view.
                vhSubscription.ItemView.Click -= vhSubscription.LLSubscriptionTier_Click;
                vhSubscription.ItemView.Click += vhSubscription.LLSubscriptionTier_Click;

                // PerformClick calls LLSubscriptionTier_Click, which needs the handler attached
                // just above. This selects the best-value tier on each bind, including rebinds
                // after scrolling.
                if (tier.IsBestValue)
                {
                    vhSubscription.ItemView.PerformClick();
                    vhSubscription.rl_bestvalue.Visibility = global::Android.Views.ViewStates.Visible;
                }
            }

            public class VhSubscription : RecyclerView.ViewHolder
            {
                /// <summary>
                /// Assigned in OnBindViewHolder before any click can fire. The selection methods
                /// and the start button read it.
                /// </summary>
                public SubscriptionTierModel subscriptionTier;

                public LinearLayout ll_subscription_tier { get; private set; }
                public RelativeLayout rl_subscriptionpromotion { get; private set; }
                public TextView tv_monthly_price { get; private set; }
                public TextView tv_reccurent_period { get; private set; }
                public TextView tv_total_price { get; private set; }
                public TextView tv_profit_percent { get; private set; }
                public TextView tv_recurrent_price { get; private set; }
                public TextView tv_campaign { get; private set; }
                /// <summary>
                /// This is a TextView with a GradientDrawable background, which is cast and
                /// recoloured on select and unselect.
                /// </summary>
                public TextView rl_bestvalue { get; private set; }

                public VhSubscription(global::Android.Views.View itemView) : base(itemView)
                {
                    ll_subscription_tier = itemView.FindViewById<LinearLayout>(Resource.Id.ll_subscription_tier);
                    rl_subscriptionpromotion = itemView.FindViewById<RelativeLayout>(Resource.Id.rl_subscriptionpromotion);
                    tv_monthly_price = itemView.FindViewById<TextView>(Resource.Id.tv_monthly_price);
                    tv_reccurent_period = itemView.FindViewById<TextView>(Resource.Id.tv_reccurent_period);
                    tv_total_price = itemView.FindViewById<TextView>(Resource.Id.tv_total_price);
                    tv_profit_percent = itemView.FindViewById<TextView>(Resource.Id.tv_profit_percent);
                    tv_campaign = itemView.FindViewById<TextView>(Resource.Id.tv_campaign);
                    tv_recurrent_price = itemView.FindViewById<TextView>(Resource.Id.tv_recurrent_price);
                    rl_bestvalue = itemView.FindViewById<TextView>(Resource.Id.rl_bestvalue);
                }

                public void LLSubscriptionTier_Click(object sender, EventArgs e)
                {
                    // Tapping the row that is already selected does nothing, which also stops
                    // rebinds of the best-value row from redoing the work.
                    if (selectedViewHolder == this)
                    {
                        return;
                    }

                    // The order matters. This row is highlighted and writes the summary text
                    // first. The previous row, still held in selectedViewHolder, is then restored.
                    // Spans are then laid over the new summary text. The static is reassigned only
                    // at the end, because setUnselectedSubscriptionTier must see the old holder.
                    setSelectedSubscriptionTier();
                    setUnselectedSubscriptionTier();
                    setSpannableClicks();

                    selectedViewHolder = this;
                }

                private void setSelectedSubscriptionTier()
                {
                    ll_subscription_tier.SetBackgroundResource(Resource.Drawable.shape_signup_subscription_tier_selected);
                    tv_monthly_price.SetTextColor(Color.White);
                    tv_reccurent_period.SetTextColor(Color.White);
                    tv_total_price.SetTextColor(Color.White);
                    tv_profit_percent.SetTextColor(Color.White);
                    tv_recurrent_price.SetTextColor(Color.White);
                    tv_campaign.SetTextColor(Color.White);

                    rl_bestvalue.SetTextColor(Color.ParseColor("#2caae0"));

                    // The profit text picks the format. When it is empty, the monthly string gets
                    // the period and first charge date. Otherwise the annual string gets the
                    // period, the profit, the period again and the first charge date.
                    if (string.IsNullOrWhiteSpace(tv_profit_percent.Text))
                    {
                        // Strings are read from the current activity via the CrossCurrentActivity
                        // plugin, because the holder has no fragment or context field of its own.
                        string monthlyText = ((Context)Plugin.CurrentActivity.CrossCurrentActivity.Current.Activity)
                            .GetString(Resource.String.signup_subscription_monthly);
                        string monthlyFilled = string.Format(monthlyText, subscriptionTier.RecurrentPeriodDisplayString, subscriptionTier.FirstChargeDateDisplayString);
                        tv_subscription_info.Text = monthlyFilled;
                    }
                    else
                    {
                        string monthlyText = ((Context)Plugin.CurrentActivity.CrossCurrentActivity.Current.Activity)
                            .GetString(Resource.String.signup_subscription_annually);
                        string monthlyFilled = string.Format(
                            monthlyText,
                            subscriptionTier.RecurrentPeriodDisplayString,
                            subscriptionTier.ProfitPercentageDisplayString,
                            subscriptionTier.RecurrentPeriodDisplayString,
                            subscriptionTier.FirstChargeDateDisplayString
                        );
                        tv_subscription_info.Text = monthlyFilled;
                    }

                    tv_totalcost.Text = subscriptionTier.RecurrentPriceDisplayString;
                    tv_billdayinfo.Text = string.Format(((Context)Plugin.CurrentActivity.CrossCurrentActivity.Current.Activity)
                        .GetString(Resource.String.signup_subscription_billday_info), subscriptionTier.RecurrentPeriodDisplayString, subscriptionTier.FirstChargeDateDisplayString);

                    // ToLower makes the comparison case-insensitive. "0 Day" hides the trial
                    // views, but "0 days" or "7 days" shows them.
                    if (string.IsNullOrWhiteSpace(subscriptionTier.FreePeriodDisplayString) || subscriptionTier.FreePeriodDisplayString.ToLower().Equals("0 day"))
                    {
                        // Invisible keeps the views' layout space, unlike Gone.
                        tv_traildayinfo.Visibility = global::Android.Views.ViewStates.Invisible;
                        tv_free_trail.Visibility = global::Android.Views.ViewStates.Invisible;
                    }
                    else
                    {
                        tv_traildayinfo.Visibility = global::Android.Views.ViewStates.Visible;
                        tv_free_trail.Visibility = global::Android.Views.ViewStates.Visible;
                        tv_traildayinfo.Text = string.Format(((Context)Plugin.CurrentActivity.CrossCurrentActivity.Current.Activity)
                            .GetString(Resource.String.signup_subscription_traildayinfo), subscriptionTier.FreePeriodDisplayString);
                        tv_free_trail.Text = string.Format(((Context)Plugin.CurrentActivity.CrossCurrentActivity.Current.Activity)
                            .GetString(Resource.String.signup_subscription_free_trail), subscriptionTier.FreePeriodDisplayString);
                    }

                    // This assumes the badge background is a GradientDrawable. The cast throws
                    // otherwise. On a selected row the badge fill is white behind the
                    // accent-coloured text.
                    var gradientBestValue = (GradientDrawable)rl_bestvalue.Background;
                    gradientBestValue.SetColor((int)Color.White);
                }

                private void setUnselectedSubscriptionTier()
                {
                    // On the first selection there is no previous row to restore.
                    if (RvAdapter.selectedViewHolder == null)
                    {
                        return;
                    }

                    // A plain white colour replaces the selected drawable resource, and the badge
                    // colours are reversed back to white text on an accent fill.
                    RvAdapter.selectedViewHolder.ll_subscription_tier
                        .SetBackgroundColor(global::Android.Graphics.Color.White);
                    RvAdapter.selectedViewHolder.tv_monthly_price.SetTextColor(global::Android.Graphics.Color.Black);
                    RvAdapter.selectedViewHolder.tv_reccurent_period.SetTextColor(global::Android.Graphics.Color.Black);
                    RvAdapter.selectedViewHolder.tv_total_price.SetTextColor(global::Android.Graphics.Color.Black);
                    RvAdapter.selectedViewHolder.tv_profit_percent.SetTextColor(global::Android.Graphics.Color.Black);
                    RvAdapter.selectedViewHolder.tv_recurrent_price.SetTextColor(global::Android.Graphics.Color.Black);
                    RvAdapter.selectedViewHolder.tv_campaign.SetTextColor(global::Android.Graphics.Color.Black);

                    RvAdapter.selectedViewHolder.rl_bestvalue.SetTextColor(global::Android.Graphics.Color.White);
                    var gradientBestValue = (GradientDrawable)RvAdapter.selectedViewHolder.rl_bestvalue.Background;
                    gradientBestValue.SetColor((int)global::Android.Graphics.Color.ParseColor("#2caae0"));
                }

                private void setSpannableClicks()
                {
                    // Built from the text that setSelectedSubscriptionTier has just written, so
                    // the spans match the current tier's wording.
                    SpannableString ss = new SpannableString(tv_subscription_info.Text);

                    // Termsofuser and Privacy Policy
                    int indexPrivcy = tv_subscription_info.Text.IndexOf("OBBETIX PRIVACY POLICY");
                    // IndexOf returns -1 when the phrase is absent, for example in a format string
                    // without it, and then no span is added. Only the first occurrence is linked.
                    if (indexPrivcy >= 0)
                    {
                        // The span end is exclusive, so start plus length covers exactly the
                        // phrase.
                        int endPrivacy = indexPrivcy + "OBBETIX PRIVACY POLICY".Length;
                        Support.CustomClickableSpan privacySpan = new Support.CustomClickableSpan(() =>
                        {
                            // The activity is resolved when the link is tapped, not when the span
                            // is built, and navigation happens only if it is a RegisterView.
                            if (Plugin.CurrentActivity.CrossCurrentActivity.Current.Activity is RegisterView act)
                            {
                                act.GoTo(Support.SignUpViews.PrivacyPolicy);
                            }
                        });
                        // ExclusiveExclusive stops the span from growing to text inserted at
                        // either edge.
                        ss.SetSpan(privacySpan, indexPrivcy, endPrivacy, SpanTypes.ExclusiveExclusive);
                        ss.SetSpan(new StyleSpan(TypefaceStyle.Bold), indexPrivcy, endPrivacy, SpanTypes.ExclusiveExclusive);
                        ss.SetSpan(new ForegroundColorSpan(global::Android.Graphics.Color.White), indexPrivcy, endPrivacy, SpanTypes.ExclusiveExclusive);
                    }

                    // The terms phrase is handled in the same way as the privacy phrase and is
                    // independent of it, so either, both or neither may be linked.
                    int indextou = tv_subscription_info.Text.IndexOf("TERMS OF USE");
                    if (indextou >= 0)
                    {
                        int enduser = indextou + "TERMS OF USE".Length;
                        Support.CustomClickableSpan termsOfUserSpan = new Support.CustomClickableSpan(() =>
                        {
                            if (Plugin.CurrentActivity.CrossCurrentActivity.Current.Activity is RegisterView act)
                            {
                                act.GoTo(Support.SignUpViews.TermsOfUser);
                            }
                        });
                        ss.SetSpan(termsOfUserSpan, indextou, enduser, SpanTypes.ExclusiveExclusive);
                        ss.SetSpan(new StyleSpan(TypefaceStyle.Bold), indextou, enduser, SpanTypes.ExclusiveExclusive);
                        ss.SetSpan(new ForegroundColorSpan(global::Android.Graphics.Color.White), indextou, enduser, SpanTypes.ExclusiveExclusive);
                    }

                    // Spans take effect only through TextFormatted. Without LinkMovementMethod,
                    // the ClickableSpans would never receive taps.
                    tv_subscription_info.TextFormatted = ss;
                    tv_subscription_info.MovementMethod = global::Android.Text.Method.LinkMovementMethod.Instance;
                }
            }
        }


        /// <summary>
        /// Reacts to a message in two independent ways. Obj's text shows or hides the loading
        /// dialog, or shows any other text as a toast. What then chooses the follow-up: 1 handles
        /// the purchase result, and 2 opens subscriptions and closes the host.
        /// </summary>
        private void OnBuilderLoadingChange(global::Android.OS.Message obj)
        {
            if (obj != null)
            {
                if (obj.Obj.ToString() == "Show")
                {
                    Support.PopupHelper.ShowLoadingDialog(Activity, "Loading");
                }
                else if (obj.Obj.ToString() == "Dismiss")
                {
                    Support.PopupHelper.DismissLoadingDialog(Activity);
                }
                else
                {
                    Support.PopupHelper.DismissLoadingDialog(Activity);
                    global::Android.Widget.Toast.MakeText(activity, obj.Obj.ToString(), global::Android.Widget.ToastLength.Long).Show();
                }

                // What is checked whether or not a toast was shown above, so one message can both
                // report text and trigger navigation.
                if (obj.What == 1)
                {
                    // A failed purchase shows the view model's error text. A completed purchase
                    // moves sign-up on to the birthday step.
                    if (!activity.viewModel.IsPurchaseBaseCompleted)
                        global::Android.Widget.Toast.MakeText(activity, activity.viewModel.ErrorBaseMessage, global::Android.Widget.ToastLength.Long).Show();
                    else
                    {
                        activity.GoTo(Support.SignUpViews.Birthday);
                    }
                }
                else if (obj.What == 2)
                {
                    // The command runs before Finish closes the host activity.
                    activity.viewModel.ShowSubscriptionCommand.Execute(null);
                    activity.Finish();
                }
            }
        }
    }
}
