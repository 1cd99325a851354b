/*
 * Lists prizes and the user's redeemable points, loading them through PrizesViewModel on a
 * background task while the root layout stays hidden. OnCreate subscribes to CloseSessionMessage
 * on the main thread and keeps the token so OnDestroy can unsubscribe. Navigation and back
 * handlers, plus the ErrorHandling.Refresh handler, are added in OnResume and removed in OnPause,
 * so they are live only while the screen is in the foreground. DisplayUI either shows the error
 * message or reveals the layout with the points total, and a refresh reloads the prizes and calls
 * it again.
 */
using System;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Widget;
using Android.Views;
using Android.Content.Res;
using AndroidX.Core.Content;
using AndroidX.Core.Content.Resources;
using Android.Graphics;
using System.Threading.Tasks;
using FenveTro.MVVM.ViewModels;
using FenveTro.MVVM;
using FenveTro.Android.Support;
using FenveTro.MVVM.Messages;
using MvvmCross;
using MvvmCross.Plugin.Messenger;
using FenveTro.Android.Adapters;

namespace FenveTro.Android.Views
{
    [Activity(Label = "Prizes", ScreenOrientation = ScreenOrientation.SensorLandscape)]

    public class PrizesView : BaseOActivity
    {
        Button btnStats, btnMsr, btnAchi, btnProgPic, btnLeaderboard;
        View btnBack;
        private PrizesViewModel vm;
        RelativeLayout rootLayout;
        private IMvxMessenger _messenger;
        /// <summary>
        /// Kept so OnDestroy can remove this activity's CloseSessionMessage subscription; CloseThis
        /// finishes the activity whenever that message is published.
        /// </summary>
        private MvvmCross.Plugin.Messenger.MvxSubscriptionToken? _token;

        TextView txtRdmPts;

        protected override async void OnCreate(Bundle? bundle)
        {
            base.OnCreate(bundle);
            // When the application-level initialisation flag is unset, the app is restarted and
            // OnCreate returns early, leaving the buttons, messenger and token unset.
            if (!((FenveTroApplication)Application).isAppInitialized && !IsFinishing)
            {
                AppRestartHelper.RestartApp(this);
                return;
            }
            SetContentView(Resource.Layout.PrizesLayout);
            analyticsService.LogScreen("Prizes");
            CustomAdapter.SelectedMenu = 3;
            _messenger = Mvx.IoCProvider.Resolve<IMvxMessenger>();
            _token = _messenger.SubscribeOnMainThread<CloseSessionMessage>(CloseThis);
            TextView txtRdmText = FindViewById<TextView>(Resource.Id.txtRdmText);
            txtRdmPts = FindViewById<TextView>(Resource.Id.txtRdmPts);
            txtRdmPts.SetTypeface(Session.FontDcc, TypefaceStyle.Normal);
            txtRdmText.SetTypeface(Session.FontDcc, TypefaceStyle.Normal);
            global::Android.Graphics.Color orange = Color.ParseColor("#f1511a");
            btnStats = FindViewById<Button>(Resource.Id.btnStats);
            btnMsr = FindViewById<Button>(Resource.Id.btnMsr);
            btnAchi = FindViewById<Button>(Resource.Id.btnAchi);
            btnProgPic = FindViewById<Button>(Resource.Id.btnProgPic);
            btnLeaderboard = FindViewById<Button>(Resource.Id.btnLeaderboard);
            btnBack = this.FindViewById<View>(Resource.Id.btnBack);

            var prizesRecyclerView = FindViewById<CorrectMvxRecyclerView>(Resource.Id.prizesRecyclerView);

            // A vertical linear layout manager, with scroll-container behaviour turned off for the
            // list.
            prizesRecyclerView!.SetLayoutManager(new AndroidX.RecyclerView.Widget.LinearLayoutManager(this)
            {
                Orientation = (int)global::Android.Widget.Orientation.Vertical,
            });
            prizesRecyclerView.SetScrollContainer(false);
            global::Android.Graphics.BitmapFactory.Options options = new global::Android.Graphics.BitmapFactory.Options();
            options.InSampleSize = 1;
            options.InScaled = false;

            if (Session.ScreenLayout != ScreenLayout.Large)
            {
                btnStats.SetTypeface(Session.FontDcc, TypefaceStyle.Normal);
                btnMsr.SetTypeface(Session.FontDcc, TypefaceStyle.Normal);
                btnAchi.SetTypeface(Session.FontDcc, TypefaceStyle.Normal);
                btnProgPic.SetTypeface(Session.FontDcc, TypefaceStyle.Normal);
                btnLeaderboard.SetTypeface(Session.FontDcc, TypefaceStyle.Normal);
                btnLeaderboard.SetCompoundDrawablesWithIntrinsicBounds(null, ResourcesCompat.GetDrawable(Resources, Resource.Drawable.leaderboard_filled, null), null, null);
                btnLeaderboard.SetTextColor(orange);
            }
            else
            {
                btnLeaderboard.SetBackgroundResource(Resource.Drawable.leaderboard_filled);
            }

            vm = (PrizesViewModel)ViewModel;
            rootLayout = FindViewById<RelativeLayout>(Resource.Id.rootLayout);
            Color black = Color.ParseColor("#2ba9e0");
            // The root stays hidden until DisplayUI confirms a result, so the user never sees an
            // empty or partly filled list.
            rootLayout.Visibility = ViewStates.Invisible;
            PopupHelper.ShowLoadingDialog(this, "Loading");
            await Task.Run(() => vm.GetPrizes());

            // A failed expectation logs out, clears credentials and finishes. Other failures fall
            // through to DisplayUI, which reports them through ErrorHandling.
            if (vm.HasException)
            {
                if (SessionContext.HasExpectationFailed)
                {
                    await vm.Logout();
                    SecurityContext.Clear();
                    Finish();
                }
            }
            PopupHelper.DismissLoadingDialog(this);
            DisplayUI();
        }

        protected override void OnResume()
        {
            base.OnResume();
            // Handlers are added on every resume and removed on every pause, so the pairs stay
            // balanced. The Refresh subscription means a refresh raised through ErrorHandling
            // reaches this screen only while it is in the foreground.
            if (btnStats != null)
            {
                btnStats.Click += btnStats_Click;
                btnMsr.Click += btnMsr_Click;
                btnProgPic.Click += btnProgPic_Click;
                btnAchi.Click += btnAchi_Click;
                btnLeaderboard.Click += BtnLeaderboard_Click;

            }

            btnBack.Click += BtnBack_Click;
            ErrorHandling.Refresh += this.ErrorHandling_RefreshAsync;
        }

        protected override void OnPause()
        {
            base.OnPause();
            if (btnStats != null)
            {
                btnStats.Click -= btnStats_Click;
                btnMsr.Click -= btnMsr_Click;
                btnProgPic.Click -= btnProgPic_Click;
                btnAchi.Click -= btnAchi_Click;
                btnLeaderboard.Click -= BtnLeaderboard_Click;

            }
            btnBack.Click -= BtnBack_Click;
            ErrorHandling.Refresh -= this.ErrorHandling_RefreshAsync;
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            // Disposes the shared Session.LoadingPrize and sets it to null, so no later reader can
            // pick up a disposed instance.
            if (Session.LoadingPrize != null) { Session.LoadingPrize.Dispose();Session.LoadingPrize = null; }
            if (_token != null)
            {
                _messenger?.Unsubscribe<CloseSessionMessage>(_token);
            }
        }
        private void btnAchi_Click(object? sender, EventArgs e)
        {
            vm!.ShowScorecard.Execute(null);
            Finish();
        }

        private void btnMsr_Click(object? sender, EventArgs e)
        {
            vm!.ShowMeasureCommand.Execute(null);
            Finish();
        }

        private void btnStats_Click(object? sender, EventArgs e)
        {
            vm!.ShowStatsCommand.Execute(null);
            Finish();
        }

        private void btnProgPic_Click(object? sender, EventArgs e)
        {
            vm!.ShowProgressPicsCommand.Execute(null);
            Finish();
        }

        private void BtnLeaderboard_Click(object? sender, EventArgs e)
        {
            vm!.ShowLeaderboardCommand.Execute(null);
            Finish();
        }

        /// <summary>
        /// Reloads the prizes off the UI thread, then redraws on the UI thread; DisplayUI shows the
        /// error again if the reload failed.
        /// </summary>
        private async void ErrorHandling_RefreshAsync(object? sender, bool e)
        {
            await Task.Run(() => vm!.GetPrizes());
            DisplayUI();
        }
        private void BtnBack_Click(object? sender, EventArgs e)
        {
            // Back goes to the leaderboard through the view-model command instead of returning to
            // the previous activity.
            vm!.ShowLeaderboardCommand.Execute(null);
            Finish();
        }

        private void DisplayUI()
        {
            // A null PrResult is treated like an exception, since the points text below needs it.
            if (vm!.HasException || vm.PrResult == null)
            {
                ErrorHandling.ShowErrorMessage("Prizes", this, true);
            }
            else
            {
                rootLayout!.Visibility = ViewStates.Visible;
                txtRdmPts.Text = "REDEEMABLE POINTS: " + vm.PrResult.FormattedRedeemablePts;
            }
        }

        private void CloseThis(CloseSessionMessage obj)
        {
            Finish();
        }

    }
}
