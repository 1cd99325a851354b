/*
 * Runs the landscape leaderboard screen: OnCreate binds and styles the views, keeps the root
 * layout hidden while the view model loads the leaderboard on a background thread, then fills the
 * scope spinner and the points labels. The version and session checks run before the screen is
 * revealed, and any pending deep link is consumed at the end. Choosing a spinner entry reloads the
 * leaderboard with the flag pair for that scope and rebinds the rank and the list. Click, spinner
 * and refresh handlers are attached in OnResume and removed in OnPause, and the points animator is
 * released in OnDestroy.
 */
using global::Android.App;
using global::Android.OS;
using FenveTro.MVVM.ViewModels;
using global::Android.Graphics;
using FFImageLoading;
using FenveTro.Android.Support;
using FenveTro.Android.Adapters;
using FenveTro.MVVM;
using Android.Content.PM;
using Android.Widget;
using System.IO;
using Android.Runtime;
using System;
using System.Collections.Generic;
using AndroidX.Core.Content.Resources;
using Android.Animation;
using Android.Views.Animations;
using Android.Views;
using System.Threading.Tasks;
using AndroidX.RecyclerView.Widget;
using FFImageLoading.Views;
using Microsoft.Maui.Devices;
using Android.Text.Method;
using Android.Text;
using System.Linq;
using FenveTro.MVVM.Models;
using System.Globalization;

namespace FenveTro.Android.Views
{
    [Activity(Label = "Leaderboard", ScreenOrientation = ScreenOrientation.SensorLandscape)]
    public class LeaderboardView : BaseOActivity
    {
        /// <summary>
        /// Cast from the base ViewModel in OnCreate. The spinner, animator and button handlers all
        /// read its LbResult and commands.
        /// </summary>
        LeaderboardViewModel viewModel;
        /// <summary>
        /// Decoded from the placeholder drawable at most once per activity instance and kept so
        /// defBytes can be built from it.
        /// </summary>
        private Bitmap bmpDefImage;
        /// <summary>
        /// PNG bytes of the placeholder bitmap. The null check in OnCreate means they are computed
        /// once per activity instance.
        /// </summary>
        private byte[] defBytes = null;
        /// <summary>
        /// Created only when the redeemable points need animating, so it stays null otherwise and
        /// OnDestroy checks it before cleanup.
        /// </summary>
        ValueAnimator valueAnimator;
        
        CorrectMvxRecyclerView lvLeader;
        Button btnStats;
        Button btnMsr;
        Button btnAchi;
        Button btnProgPic;
        Button btnLeaderboard;

        TextView tvRdmPts;
        TextView tvRank;

        View btnRedeem;
        Spinner spinnerLeaderBoard;

        protected override async void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);

            // When the application object was not initialized, the app is restarted instead of
            // building this screen. The IsFinishing check skips the restart for an activity that
            // is already closing.
            if (!((FenveTroApplication)Application).isAppInitialized && !IsFinishing)
            {
                AppRestartHelper.RestartApp(this);
                return;
            }

            SetContentView(Resource.Layout.leaderboard);
            analyticsService.LogScreen("Leaderboard");
            // Stores 3 in a static on CustomAdapter as the selected menu entry, so the shared menu
            // reflects this screen.
            CustomAdapter.SelectedMenu = 3;

            var ivProf = FindViewById<ImageView>(Resource.Id.ivProf);
            var tvMonthly = FindViewById<TextView>(Resource.Id.tvMonthly);
            var tvYourRank = FindViewById<TextView>(Resource.Id.tvYourRank);
            tvRank = FindViewById<TextView>(Resource.Id.tvRank);
            var tvMonthlyPts = FindViewById<TextView>(Resource.Id.tvMonthlyPts);
            tvRdmPts = FindViewById<TextView>(Resource.Id.tvRdmPts);
            lvLeader = FindViewById<CorrectMvxRecyclerView>(Resource.Id.lvLeader);
            tvRank.SetTypeface(Session.FontDcc, TypefaceStyle.Normal);
            tvYourRank.SetTypeface(Session.FontDcc, TypefaceStyle.Normal);
            tvMonthly.SetTypeface(Session.FontDcc, TypefaceStyle.Normal);
            tvRdmPts.SetTypeface(Session.FontDcc, TypefaceStyle.Normal);
            tvMonthlyPts.SetTypeface(Session.FontDcc, TypefaceStyle.Normal);

            SetProfileBitmap(ivProf);

            lvLeader.SetLayoutManager(new LinearLayoutManager(this) {Orientation = (int)Orientation.Vertical });

            var orange = Color.ParseColor("#f1511a");

            var spinnerLeaderBoardLinearLayout = FindViewById<LinearLayout>(Resource.Id.spinnerLeaderBoardLinearLayout);

            btnStats = FindViewById<Button>(Resource.Id.btnStats);
            btnMsr = FindViewById<Button>(Resource.Id.btnMsr);
            btnAchi = FindViewById<Button>(Resource.Id.btnAchi);
            btnProgPic = FindViewById<Button>(Resource.Id.btnProgPic);
            btnLeaderboard = FindViewById<Button>(Resource.Id.btnLeaderboard);
            spinnerLeaderBoard = FindViewById<Spinner>(Resource.Id.spinnerLeaderBoard);

            btnRedeem = FindViewById<View>(Resource.Id.btnRedeem);
            // On layouts other than Large, the tab buttons get the custom font and the leaderboard
            // tab gets an orange top icon and orange text. On Large layouts, the orange drawable
            // becomes its background instead.
            if (Session.ScreenLayout != global::Android.Content.Res.ScreenLayout.Large)
            {
                btnStats.SetTypeface(Session.FontDcc, TypefaceStyle.Normal);
                btnMsr.SetTypeface(Session.FontDcc, TypefaceStyle.Normal);
                btnAchi.SetTypeface(Session.FontDcc, TypefaceStyle.Normal);
                btnProgPic.SetTypeface(Session.FontDcc, TypefaceStyle.Normal);
                btnLeaderboard.SetTypeface(Session.FontDcc, TypefaceStyle.Normal);
                btnLeaderboard.SetCompoundDrawablesWithIntrinsicBounds(null, ResourcesCompat.GetDrawable(Resources, Resource.Drawable.board_orange, null), null, null);
                btnLeaderboard.SetTextColor(orange);
            }
            else
            {
                btnLeaderboard.SetBackgroundResource(Resource.Drawable.board_orange);
            }

            viewModel = (LeaderboardViewModel)ViewModel;

            var rootLayout = FindViewById<RelativeLayout>(Resource.Id.rootLayout);
            // Stays invisible until loading succeeds and the version checks pass. The error path
            // returns without revealing it.
            rootLayout.Visibility = ViewStates.Invisible;

            PopupHelper.ShowLoadingDialog(this, "Loading");

            // Task.Run keeps the network load off the UI thread. After the await, execution
            // continues on the UI thread, so the views below can be touched.
            await Task.Run(() => viewModel.GetLeaderboard(false, false));

            PopupHelper.DismissLoadingDialog(this);

            // A failed load or a null result shows the error message and stops here, before
            // anything reads LbResult.
            if (viewModel.HasException || viewModel.LbResult == null)
            {
                ErrorHandling.ShowErrorMessage("Leaderboard", this, true);
                return;
            }

            var OrgName = viewModel.OrganizationName;
            var OrgTypeName = viewModel.OrganizationTypeName;

            // Invisible rather than Gone, so the hidden spinner still keeps its space in the
            // layout.
            if (string.IsNullOrEmpty(OrgName))
                spinnerLeaderBoardLinearLayout.Visibility = ViewStates.Invisible;

            // The order of entries sets the spinner positions that SpinnerState_ItemSelected maps
            // to fetch flags. For example, OrgName "A" with an empty OrgTypeName gives ["Overall",
            // "A"], so only positions 0 and 1 exist.
            List<string> spinnerList = new List<string>() { "Overall" };
            if (!string.IsNullOrEmpty(OrgName)) {
                spinnerList.Add(OrgName);
            }
            if (!string.IsNullOrEmpty(OrgTypeName))
            {
                spinnerList.Add(OrgTypeName);
            }

            // On TV, only the closed spinner view uses tv_spinner. The dropdown rows use the same
            // layout on every device.
            if (DeviceInfo.Idiom != DeviceIdiom.TV)
            {
                var adapter = new ArrayAdapter<string>(this, Resource.Layout.support_simple_spinner_dropdown_item, Resource.Id.text1, spinnerList);
                adapter.SetDropDownViewResource(Resource.Layout.support_simple_spinner_dropdown_item);
                spinnerLeaderBoard.Adapter = adapter;
            }
            else
            {
                var adapter = new ArrayAdapter<string>(this, Resource.Layout.tv_spinner, Resource.Id.text1, spinnerList);
                adapter.SetDropDownViewResource(Resource.Layout.support_simple_spinner_dropdown_item);
                spinnerLeaderBoard.Adapter = adapter;
            }

            // An unsupported app version logs the user out and closes the screen before any data
            // is shown.
            if (!SessionContext.IsAppVersionSupported)
            {
                TriggerLogout();
                Finish();
                return;
            }

            if (!SessionContext.IsVersionAlreadyChecked)
            {
                PopupHelper.ShowRecommendVersionDialog(this, null);
            }

            // The view model is logged out first, then the security context is cleared, then the
            // activity finishes.
            if (SessionContext.HasExpectationFailed)
            {
                await ((BaseViewModel)viewModel).Logout();
                SecurityContext.Clear();
                Finish();
            }

            rootLayout.Visibility = ViewStates.Visible;

            // The localized prefix plus the server-formatted value.
            tvMonthlyPts.Text = GetString(Resource.String.MonthlyPoints) + viewModel.LbResult.FormattedUserMonthlyPoints;
            // When the cached balance is higher than the fresh redeemable value, the label counts
            // down from old to new. For example, 1500 cached and 1200 redeemable animates 1500 to
            // 1200. Both values are cast to int first.
            if (SessionContext.AvailablePoints > viewModel.LbResult.UserRedeemablePoints)
            {
                AnimateTextView((int)SessionContext.AvailablePoints, (int)viewModel.LbResult.UserRedeemablePoints);
            }
            else
                tvRdmPts.Text = GetString(Resource.String.RedeemablePoints) + viewModel.LbResult.FormattedUserRedeemablePoints;


            // Android ignores the quality argument for PNG, so 0 still gives lossless output.
            if (defBytes == null)
            {
                if (bmpDefImage == null)
                    bmpDefImage = BitmapFactory.DecodeResource(Resources, Resource.Drawable.placeholder);

                var ms = new MemoryStream();
                await bmpDefImage.CompressAsync(Bitmap.CompressFormat.Png, 0, ms);
                defBytes = ms.ToArray();
                ms.Close();
                await ms.DisposeAsync();
            }

            // The deep link is cleared before it is acted on, so it opens the prizes screen only
            // once.
            if(SessionContext.DeepLinkingMessageContent != null)
            {
                SessionContext.DeepLinkingMessageContent = null;
                viewModel.ShowPrizesCommand.Execute(null);
                this.Finish();
            }
        }

        /// <summary>
        /// Starts true so the first selection of "Overall" reuses the data OnCreate already loaded,
        /// with no second fetch. After that first use it stays false, and later "Overall"
        /// selections fetch again.
        /// </summary>
        bool overallFetched = true;
        /// <summary>
        /// Maps the spinner position to GetLeaderboard flags: 0 gives (false, false), 1 gives
        /// (true, false), and any higher position gives (true, true). Each branch then sets the
        /// rank text and rebinds the list to the new LbResult.
        /// </summary>
        async void SpinnerState_ItemSelected(object sender, AdapterView.ItemSelectedEventArgs args)
        {
            // The selection event can arrive after the activity is destroyed. In that case the
            // views must not be touched.
            if (this.IsDestroyed)
                return;

            if (args.Position == 0)
            {
                if (overallFetched)
                {
                    overallFetched = false;
                    tvRank.Text = viewModel.LbResult.FormattedRank;
                    lvLeader.ItemsSource = viewModel.LbResult.Leaderboard;
                    tvRank.Text = viewModel.LbResult.FormattedRank;
                }
                else
                {
                    // The loading dialog brackets the background fetch in the same way as in
                    // OnCreate.
                    PopupHelper.ShowLoadingDialog(this, "Loading");

                    await Task.Run(() => viewModel.GetLeaderboard(false, false));

                    tvRank.Text = viewModel.LbResult.FormattedRank;
                    lvLeader.ItemsSource = viewModel.LbResult.Leaderboard;
                    tvRank.Text = viewModel.LbResult.FormattedRank;

                    PopupHelper.DismissLoadingDialog(this);

                }
            }
            else if (args.Position == 1)
            {
                PopupHelper.ShowLoadingDialog(this, "Loading");
                await Task.Run(() => viewModel.GetLeaderboard(true, false));
                tvRank.Text = viewModel.LbResult.FormattedRank;
                lvLeader.ItemsSource = viewModel.LbResult.Leaderboard;
                tvRank.Text = viewModel.LbResult.FormattedRank;

                PopupHelper.DismissLoadingDialog(this);
            }
            else
            {
                PopupHelper.ShowLoadingDialog(this, "Loading");

                await Task.Run(() => viewModel.GetLeaderboard(true, true));

                tvRank.Text = viewModel.LbResult.FormattedRank;
                lvLeader.ItemsSource = viewModel.LbResult.Leaderboard;
                tvRank.Text = viewModel.LbResult.FormattedRank;

                PopupHelper.DismissLoadingDialog(this);

            }
        }

        protected override void OnResume()
        {
            base.OnResume();

            // Attached here and removed in OnPause, so each resume adds exactly one subscription
            // and a paused screen receives no selections.
            spinnerLeaderBoard.ItemSelected += SpinnerState_ItemSelected;

            // The version checks repeat on every resume, so returning to the screen can still log
            // out or recommend an update.
            if (!SessionContext.IsAppVersionSupported)
            {
                TriggerLogout();
                this.Finish();
            }
            else
            {
                if (!SessionContext.IsVersionAlreadyChecked)
                {
                    PopupHelper.ShowRecommendVersionDialog(this, null);
                }

                // btnStats is null only if OnCreate returned before looking up the buttons. The
                // null check guards all five tab buttons together.
                if (btnStats != null)
                {
                    btnStats.Click += BtnStats_Click;
                    btnMsr.Click += BtnMsr_Click;
                    btnProgPic.Click += BtnProgPic_Click;
                    btnAchi.Click += BtnAchi_Click;
                    btnLeaderboard.Click += BtnLeaderboard_Click;
                }
                btnRedeem.Click += BtnRedeem_Click;
                // Refresh is a static event, so it is unsubscribed in OnPause. Otherwise the
                // static event would keep reaching and holding this activity.
                ErrorHandling.Refresh += ErrorHandling_Refresh;
            }
        }

        protected override void OnPause()
        {
            base.OnPause();

            if (btnStats != null)
            {
                btnStats.Click -= BtnStats_Click;
                btnMsr.Click -= BtnMsr_Click;
                btnProgPic.Click -= BtnProgPic_Click;
                btnAchi.Click -= BtnAchi_Click;
                btnLeaderboard.Click -= BtnLeaderboard_Click;
            }

            spinnerLeaderBoard.ItemSelected -= SpinnerState_ItemSelected;
            btnRedeem.Click -= BtnRedeem_Click;
            ErrorHandling.Refresh -= ErrorHandling_Refresh;
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            // Both handlers are removed before Dispose, so the animator no longer holds references
            // to this activity.
            if (valueAnimator != null)
            {
                valueAnimator.AnimationEnd -= ValueAnimator_AnimationEnd;
                valueAnimator.Update -= ValueAnimator_Update;
                valueAnimator.Dispose();
            }
        }

        private async void ErrorHandling_Refresh(object sender, bool isRetryClick)
        {
            // A retry opens a fresh leaderboard screen and closes this one, instead of reloading
            // in place.
            await this.NavigateTo<LeaderboardViewModel>(true);
            this.Finish();
        }

        /// <summary>
        /// Like the tab handlers below, it runs a view model command and then finishes, so this
        /// screen is not left on the back stack.
        /// </summary>
        private void BtnRedeem_Click(object sender, EventArgs e)
        {
            analyticsService.LogClick("RedeemPrizeButton", null);
            viewModel.ShowPrizesCommand.Execute(null);
            this.Finish();
        }

        private void BtnAchi_Click(object sender, EventArgs e)
        {
            viewModel.ShowScorecard.Execute(null);
            Finish();
        }

        private void BtnMsr_Click(object sender, EventArgs e)
        {
            viewModel.ShowMeasureCommand.Execute(null);
            Finish();
        }

        private void BtnStats_Click(object sender, EventArgs e)
        {
            viewModel.ShowStatsCommand.Execute(null);
            Finish();
        }

        private void BtnProgPic_Click(object sender, EventArgs e)
        {
            viewModel.ShowProgressPicsCommand.Execute(null);
            Finish();
        }

        private void BtnLeaderboard_Click(object sender, EventArgs e)
        {
            viewModel.ShowLeaderboardCommand.Execute(null);
            Finish();
        }

        /// <summary>
        /// Caching the new redeemable value makes later visits take the non-animated branch, unless
        /// the balance drops again.
        /// </summary>
        void ValueAnimator_AnimationEnd(object sender, EventArgs e)
        {
            SessionContext.AvailablePoints = viewModel.LbResult.UserRedeemablePoints;
        }

        void ValueAnimator_Update(object sender, ValueAnimator.AnimatorUpdateEventArgs e)
        {
            // For a single-value OfInt animator, GetAnimatedValue returns the current integer. N0
            // with the invariant culture formats 1234 as "1,234".
            tvRdmPts.Text = "REDEEMABLE POINTS: " + string.Format(CultureInfo.InvariantCulture, "{0:N0}", (int)e.Animation.GetAnimatedValue(""));
        }

        void LeaderList_ScrollStateChanged(object sender, AbsListView.ScrollStateChangedEventArgs e)
        {

        }

        void LeaderList_Scroll(object sender, AbsListView.ScrollEventArgs e)
        {

        }

        /// <summary>
        /// Each call replaces the field with a new two-second animator and attaches both handlers
        /// to it.
        /// </summary>
        void AnimateTextView(int initialValue, int finalValue)
        {
            valueAnimator = ValueAnimator.OfInt(initialValue, finalValue);
            valueAnimator.SetDuration(2000);
            valueAnimator.AnimationEnd += ValueAnimator_AnimationEnd;
            valueAnimator.Update += ValueAnimator_Update;
            valueAnimator.Start();
        }
    }
}
