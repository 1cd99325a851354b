/*
 * Shows one prize's details and lets the user redeem it or ask for a restock notice. OnCreate
 * loads the prize through PrizeDetailsViewModel on a background task, then finds and styles the
 * views, attaches handlers and calls UpdateUi. UpdateUi picks the size from the one-size value or
 * the spinner, then sets the cost, stock and button states from the prize's stock and notify lists
 * for that size. The redeem button's text also carries state: BtnRedeem_Click compares it with the
 * insufficient-points string to choose between closing and going to shipping info. The
 * handlersAttached flag lets OnPause and OnResume remove and re-add handlers without doubling
 * them.
 */
using System;
using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Widget;
using Android.Views;
using Android.Content.Res;
using AndroidX.Core.Content;
using AndroidX.Core.Content.Resources;
using Android.Graphics;
using System.Threading.Tasks;
using FenveTro.MVVM;
using FenveTro.MVVM.Models;
using FenveTro.MVVM.ViewModels;
using FenveTro.Android.Support;
using FenveTro.Android.Adapters;
using System.Linq;

namespace FenveTro.Android.Views
{
    [Activity(Label = "Prize", ScreenOrientation = ScreenOrientation.SensorLandscape)]
    public class PrizeDetailsView : BaseOActivity
    {
        /// <summary>
        /// Cast from the base ViewModel in OnCreate; every handler dereferences it with the
        /// null-forgiving operator, so they assume OnCreate got past that cast.
        /// </summary>
        private PrizeDetailsViewModel? viewModel;

        /* Variable initialisation */
        Button? btnStats, btnMsr, btnAchi, btnProgPic, btnLeaderboard, btnRedeem, btnNotifyMe;
        TextView? txtStockText, txtPrize, txtDesc, txtCost, txtAvPts, txtRedeem, txtDisc, txtStockStatus, txtSizeText;
        ImageView? ivStockStatus;
        View? btnClose;
        RelativeLayout? spinLayout;
        MvvmCross.Platforms.Android.Binding.Views.MvxSpinner? spinnerSize;
       
        protected override async void OnCreate(Bundle? bundle)
        {
            base.OnCreate(bundle);
            // When the application-level initialisation flag is unset, the app is restarted and
            // OnCreate returns before any layout or view lookup, so every view field stays null.
            if (!((FenveTroApplication)Application).isAppInitialized && !IsFinishing)
            {
                AppRestartHelper.RestartApp(this);
                return;
            }
            SetContentView(Resource.Layout.PrizeDetailsLayout);
            viewModel = (PrizeDetailsViewModel)ViewModel;
            analyticsService.LogScreen("PrizeDetail");
            // Shares the menu index 3 with PrizesView, so the side menu marks the same entry for
            // both prize screens.
            CustomAdapter.SelectedMenu = 3;
            PopupHelper.ShowLoadingDialog(this, "Loading");
            // OnCreate is async void, so the activity can reach OnResume while this await is
            // pending, before any view field is assigned; AttachHandlers' guards depend on that.
            await Task.Run(() => viewModel!.GetPrizeDetails());
            txtPrize = FindViewById<TextView>(Resource.Id.txtPrize);
            txtDesc = FindViewById<TextView>(Resource.Id.txtDesc);
            txtCost = FindViewById<TextView>(Resource.Id.txtCost);
            txtAvPts = FindViewById<TextView>(Resource.Id.txtAvPts);
            txtRedeem = FindViewById<TextView>(Resource.Id.txtRedeem);
            txtStockText = FindViewById<TextView>(Resource.Id.txtStockText);
            txtStockStatus = FindViewById<TextView>(Resource.Id.txtStockStatus);
            ivStockStatus = FindViewById<ImageView>(Resource.Id.ivStockStatus);
            btnNotifyMe = FindViewById<Button>(Resource.Id.btnNotifyMe);
            btnStats = FindViewById<Button>(Resource.Id.btnStats);
            btnMsr = FindViewById<Button>(Resource.Id.btnMsr);
            btnAchi = FindViewById<Button>(Resource.Id.btnAchi);
            btnProgPic = FindViewById<Button>(Resource.Id.btnProgPic);
            btnLeaderboard = FindViewById<Button>(Resource.Id.btnLeaderboard);
            spinnerSize = FindViewById<MvvmCross.Platforms.Android.Binding.Views.MvxSpinner>(Resource.Id.spinnerPSize);
            btnRedeem = FindViewById<Button>(Resource.Id.btnRedeem);
            btnClose = this.FindViewById<View>(Resource.Id.btnClose);
            spinLayout = FindViewById<RelativeLayout>(Resource.Id.spin_OfficeLayout);
            txtDisc = FindViewById<TextView>(Resource.Id.txtDisc);
            TextView txtCostText = FindViewById<TextView>(Resource.Id.txtCostText);
            TextView txtAvText = FindViewById<TextView>(Resource.Id.txtAvText);
            txtSizeText = FindViewById<TextView>(Resource.Id.txtSizeText);
            txtPrize.SetTypeface(Session.FontDcc, TypefaceStyle.Normal);
            txtDesc.SetTypeface(Session.FontAvenirRegular, TypefaceStyle.Normal);
            txtDisc.SetTypeface(Session.FontAvenirRegular, TypefaceStyle.Normal);
            txtCostText.SetTypeface(Session.FontDcc, TypefaceStyle.Normal);
            txtCost.SetTypeface(Session.FontDcc, TypefaceStyle.Normal);
            txtAvText.SetTypeface(Session.FontDcc, TypefaceStyle.Normal);
            txtAvPts.SetTypeface(Session.FontDcc, TypefaceStyle.Normal);
            txtRedeem.SetTypeface(Session.FontDcc, TypefaceStyle.Normal);
            txtSizeText.SetTypeface(Session.FontDcc, TypefaceStyle.Normal);
            txtStockText.SetTypeface(Session.FontDcc, TypefaceStyle.Normal);
            txtStockStatus.SetTypeface(Session.FontDcc, TypefaceStyle.Normal);
            // On layouts other than Large, the navigation buttons get the custom font and the
            // leaderboard button shows the filled icon above its text in the accent colour. On
            // Large layouts, the filled icon is used as the button background instead.
            if (Session.ScreenLayout != ScreenLayout.Large)
            {
                btnStats.SetTypeface(Session.FontDcc, TypefaceStyle.Normal);
                btnMsr.SetTypeface(Session.FontDcc, TypefaceStyle.Normal);
                btnAchi.SetTypeface(Session.FontDcc, TypefaceStyle.Normal);
                btnProgPic.SetTypeface(Session.FontDcc, TypefaceStyle.Normal);
                btnLeaderboard.SetTypeface(Session.FontDcc, TypefaceStyle.Normal);
                btnLeaderboard.SetCompoundDrawablesWithIntrinsicBounds(null, ResourcesCompat.GetDrawable(Resources, Resource.Drawable.leaderboard_filled, null), null, null);
                btnLeaderboard.SetTextColor(Color.ParseColor("#f1511a"));
            }
            else
            {
                btnLeaderboard.SetBackgroundResource(Resource.Drawable.leaderboard_filled);

            }
            // Handlers go on before UpdateUi, so the first ItemSelected raised by the spinner
            // reaches SpinnerState_ItemSelected, where isInitialSelection absorbs it.
            AttachHandlers();
            UpdateUi();
        }

        /// <summary>
        /// True between AttachHandlers and the next OnPause; it stops OnResume from adding each
        /// handler a second time and OnPause from detaching handlers that were never added.
        /// </summary>
        bool handlersAttached;

        /// <summary>
        /// Handlers are attached once the views exist, removed in OnPause and attached again in
        /// OnResume.
        /// </summary>
        void AttachHandlers()
        {
            // Only the navigation buttons are null-checked. The remaining views are used directly,
            // so this must only run after OnCreate has looked them up.
            if (btnStats != null)
            {
                btnStats.Click += btnStats_Click;
                btnMsr.Click += btnMsr_Click;
                btnProgPic.Click += btnProgPic_Click;
                btnAchi.Click += btnAchi_Click;
                btnLeaderboard.Click += BtnLeaderboard_Click;

            }
            spinLayout.Click += SpinLayout_Click;
            spinnerSize.ItemSelected += SpinnerState_ItemSelected;
            btnRedeem.Click += BtnRedeem_Click;
            btnClose.Click += BtnClose_Click;
            btnNotifyMe.Click += BtnNotifyMe_ClickAsync;
            handlersAttached = true;
        }

        protected override void OnResume()
        {
            base.OnResume();
            // spinLayout is still null when OnResume runs during OnCreate's await. In that case
            // attaching is left to OnCreate, which calls AttachHandlers once the views exist.
            if (!handlersAttached && spinLayout != null)
                AttachHandlers();
        }

        protected override void OnPause()
        {
            base.OnPause();
            // A pause that comes before OnCreate has attached anything returns here, so it never
            // touches the still-null views.
            if (!handlersAttached)
                return;
            if (btnStats != null)
            {
                btnStats.Click -= btnStats_Click;
                btnMsr.Click -= btnMsr_Click;
                btnProgPic.Click -= btnProgPic_Click;
                btnAchi.Click -= btnAchi_Click;
                btnLeaderboard.Click -= BtnLeaderboard_Click;

            }
            spinLayout.Click -= SpinLayout_Click;
            spinnerSize.ItemSelected -= SpinnerState_ItemSelected;
            btnRedeem.Click -= BtnRedeem_Click;
            btnClose.Click -= BtnClose_Click;
            btnNotifyMe.Click -= BtnNotifyMe_ClickAsync;
            handlersAttached = false;
        }

        /// <summary>
        /// Each navigation handler runs its view-model command and then finishes this activity, so
        /// the details screen leaves the back stack.
        /// </summary>
        private void btnAchi_Click(object? sender, EventArgs e)
        {
            viewModel!.ShowScorecard.Execute(null);
            Finish();
        }

        private void btnMsr_Click(object? sender, EventArgs e)
        {
            viewModel!.ShowMeasureCommand.Execute(null);
            Finish();
        }

        private void btnStats_Click(object? sender, EventArgs e)
        {
            viewModel!.ShowStatsCommand.Execute(null);
            Finish();
        }
      
        private void btnProgPic_Click(object? sender, EventArgs e)
        {
            viewModel!.ShowProgressPicsCommand.Execute(null);
            Finish();
        }

        private void BtnLeaderboard_Click(object? sender, EventArgs e)
        {
            viewModel!.ShowLeaderboardCommand.Execute(null);
            Finish();
        }

        private void BtnClose_Click(object? sender, EventArgs e)
        {
            Finish();
        }

        private void BtnRedeem_Click(object? sender, EventArgs e)
        {
            // Non-custom prizes go through the shipping-info screen. Custom prizes are submitted
            // here and now with no shipping info, and the result is shown as an alert while the
            // screen stays open.
            if (!viewModel!.SelectedPrize.isCustom)
            {
                analyticsService.LogClick("RedeemPrizeDetailsButton(" + viewModel.SelectedPrize.Id + ")", null);
                // UpdateUi sets this text whenever points are short, the size is out of stock or
                // the prize cannot be redeemed. Matching it here, case-insensitively, makes the
                // button only close the screen in all of those cases.
                if (btnRedeem.Text.ToLower().Equals(GetString(Resource.String.insufficient_points).ToLower()))
                {
                    Finish();
                }
                else
                {

                    viewModel!.ShowShippingInfoCommand.Execute(viewModel.SelectedPrize);
                    Finish();
                }


            }
            else
            {
                // A fresh ShippingInfoViewModel is built right here with ShippingInfo set to null
                // and submitted on the UI thread; HasException after the call is what decides
                // which alert is shown.
                ShippingInfoViewModel vmShip = new ShippingInfoViewModel();
                vmShip.ShippingInfo = null;
                vmShip.SelectedPrize = viewModel.SelectedPrize;
                vmShip.SubmitShippingInfo();
                if (!vmShip.HasException)
                {
                    PopupHelper.ShowAlertDialog(this, "", GetString(Resource.String.prize_success), "OK", null, "", null, "", null);
                    // For custom prizes the click is logged only after a successful submit, while
                    // non-custom prizes log before any check.
                    analyticsService.LogClick("RedeemPrizeDetailsButton(" + viewModel.SelectedPrize.Id + ")", null);
                }
                else
                {
                    PopupHelper.ShowAlertDialog(this, "", GetString(Resource.String.prize_failed), "OK", null, "", null, "", null);
                }
            }
        }

        private async void BtnNotifyMe_ClickAsync(object? sender, EventArgs e)
        {
            PopupHelper.ShowLoadingDialog(this, "Loading");
            // The notification request runs off the UI thread, and HasException is read on the UI
            // thread once the await completes.
            await Task.Run(() => viewModel!.SendPrizeStockNotification());
            if (viewModel!.HasException)
            {
                // A failed expectation means the session is no longer valid, so log out, clear
                // credentials and close. Other errors are shown and the screen stays.
                PopupHelper.DismissLoadingDialog(this);
                if (SessionContext.HasExpectationFailed)
                {
                    await viewModel.Logout();
                    SecurityContext.Clear();
                    Finish();
                }
                else
                {
                    PopupHelper.ShowAlertDialog(this, "", GetString(Resource.String.generic_error), "OK", null, "", null, "", null);
                }
            }
            else
            {
                // On success the loading dialog stays up behind the alert, and pressing OK
                // navigates to the leaderboard.
                PopupHelper.ShowAlertDialog(this, "", this.GetString(Resource.String.notification_saved_message), this.GetString(Resource.String.ok), new EventHandler<global::Android.Content.DialogClickEventArgs>((a, de) =>
                {
                    NavigateTo<LeaderboardViewModel>(true);
                }), "", null, "", null);
            }
        }

        /// <summary>
        /// Set to false by the first ItemSelected event, which is skipped because UpdateUi already
        /// ran at the end of OnCreate. Every later selection refreshes the screen.
        /// </summary>
        bool isInitialSelection = true;
        private void SpinLayout_Click(object? sender, EventArgs e)
        {
            // The surrounding layout forwards its clicks, so tapping anywhere in it opens the size
            // spinner.
            spinnerSize!.PerformClick();
        }

        private void SpinnerState_ItemSelected(object? sender, AdapterView.ItemSelectedEventArgs e)
        {
            if (isInitialSelection)
            {
                isInitialSelection = false;
            }
            else
                UpdateUi();
        }

        private void UpdateUi()
        {
            // A null prize means the load found nothing to show. The alert's OK button closes the
            // screen, and no field below is touched.
            if (viewModel!.SelectedPrize == null)
            {
                PopupHelper.DismissLoadingDialog(this);
                PopupHelper.ShowAlertDialog(this, "", GetString(Resource.String.cannot_prz_mssg), "OK", new EventHandler<global::Android.Content.DialogClickEventArgs>((se, de) =>
                {
                    Finish();
                }), "", null, "", null);
            }
            else
            {
                string size;
                if (viewModel.IsOneSize)
                {
                    size = viewModel.OneSize;
                    txtSizeText.Visibility = ViewStates.Invisible;
                }
                else
                if (spinnerSize!.SelectedItemPosition > 0)
                {
                    size = spinnerSize!.Adapter!.GetRawItem(spinnerSize.SelectedItemPosition).ToString()!;
                }
                else
                {
                    size = spinnerSize.Adapter!.GetRawItem(0)!.ToString()!;
                }
                PopupHelper.ShowLoadingDialog(this, "Loading");
                txtDisc.Text = GetString(Resource.String.prize_disclaimer);
                txtPrize.Text = viewModel.SelectedPrize.FormattedProductName;
                txtDesc.Text = viewModel.SelectedPrize!.Description;
                txtCost.Text = viewModel.SelectedPrize.FormattedCost;
                txtAvPts.Text = viewModel.FormattedAvailablePoints;

                // The chosen size is written back onto the prize model, so later calls such as the
                // shipping-info command see the size that is shown on screen.
                viewModel!.SelectedPrize.PrizeSize = size;
                // If either list is null, only the text fields are refreshed and the stock
                // indicators and buttons keep their previous state.
                if (viewModel.SelectedPrize.PrizeStockList != null && viewModel.SelectedPrize.NotifyList != null)
                {
                    // Both lookups match sizes case-insensitively through ToLower, so a spinner
                    // value "M" finds a stock entry "m". A size with no entry gives null.
                    PrizeStockModel? prStock = viewModel.SelectedPrize.PrizeStockList.FirstOrDefault(x => x.PrizeSize!.ToLower().Equals(size.ToLower()));
                    NotifyListModel? notifyModel = viewModel.SelectedPrize.NotifyList.FirstOrDefault(x => x.PrizeSize!.ToLower().Equals(size.ToLower()));

                    if (viewModel.SelectedPrize.CanRedeem)
                    {
                        // Strict less-than: with a cost of 500 and 500 available points,
                        // ptsPresent is false, so the button reads insufficient points and
                        // txtRedeem becomes visible.
                        bool ptsPresent = viewModel.SelectedPrize.Cost < viewModel.AvailablePoints;
                        if (!ptsPresent || !prStock!.StockQuantity)
                        {
                            btnRedeem.Text = GetString(Resource.String.insufficient_points);
                        }
                        else
                        {
                            btnRedeem.Text = GetString(Resource.String.redeem_prize);
                        }

                        txtRedeem.Visibility = ptsPresent ? ViewStates.Invisible : ViewStates.Visible;

                        // In stock hides the notify button and shows close. Out of stock shows
                        // notify in place of close only when points suffice, and disables notify
                        // if this size already has an active notification.
                        if (prStock!.StockQuantity)
                        {
                            txtStockText.Text = GetString(Resource.String.In_stock);
                            ivStockStatus.SetImageResource(Resource.Drawable.tick);
                            btnNotifyMe.Visibility = ViewStates.Gone;
                            btnNotifyMe.Enabled = false;
                            btnClose.Visibility = ViewStates.Visible;
                        }
                        else
                        {
                            txtStockText.Text = GetString(Resource.String.Out_of_stock);
                            ivStockStatus.SetImageResource(Resource.Drawable.cross_prizes);
                            btnNotifyMe.Visibility = ptsPresent ? ViewStates.Visible : ViewStates.Gone;
                            btnNotifyMe.Enabled = !(notifyModel != null && notifyModel.IsNotify);
                            btnClose.Visibility = ptsPresent ? ViewStates.Gone : ViewStates.Visible;
                        }
                    }
                    else
                    {
                        // Prizes that cannot be redeemed hide all stock and size indicators. Trial
                        // or expired users see the trial message and everyone else sees the
                        // not-available message. The button text is set so that BtnRedeem_Click
                        // only closes.
                        if (IsUserTrialOrExpired())
                        {
                            txtRedeem.Text = GetString(Resource.String.prz_trial);
                            txtStockStatus.Visibility = txtStockText.Visibility = ivStockStatus.Visibility = txtSizeText.Visibility = ViewStates.Invisible;
                        }
                        else
                        {
                            txtStockStatus.Visibility = txtStockText.Visibility = ivStockStatus.Visibility = txtSizeText.Visibility = ViewStates.Invisible;
                            txtRedeem.Text = GetString(Resource.String.prz_not_avl);
                        }
                        btnRedeem.Text = GetString(Resource.String.insufficient_points);
                    }
                }
                PopupHelper.DismissLoadingDialog(this);
            }
        }

        private bool IsUserTrialOrExpired()
        {
            // Exact, case-sensitive comparison against the two role names; any other value, such
            // as "trial", counts as a full user.
            return (SecurityContext.UserRoleType.Equals("Trial") ||
            SecurityContext.UserRoleType.Equals("Expired"));
        }
    }
}
