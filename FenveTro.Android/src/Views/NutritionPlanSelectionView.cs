/*
 * Android landscape screen that loads nutrition plan summaries through its view model and lists
 * them, with a loading dialog shown around each fetch. OnCreate restarts the app if it is not
 * initialized, then subscribes to session-close messages, awaits the summaries, and shows an
 * error, or, for Trial and Expired roles, a dialog offering an upgrade or a way back. The back
 * handler is attached in OnResume and removed in OnPause, the error-refresh handler is removed in
 * OnStop, and the messenger subscription is released in OnDestroy.
 */
using Android.App;
using Android.Content.PM;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using AndroidX.AppCompat.App;
using FenveTro.Android.Adapters;
using FenveTro.Android.Support;
using FenveTro.Android.Views;
using FenveTro.MVVM;
using FenveTro.MVVM.Messages;
using FenveTro.MVVM.ViewModels;
using MvvmCross;
using MvvmCross.Plugin.Messenger;
using System;
using System.Threading.Tasks;

namespace FenveTro.Android.Views
{
    [Activity(Label = "NutritionPlanSelection", ScreenOrientation = ScreenOrientation.SensorLandscape)]
    public class NutritionPlanSelectionView : BaseOActivity
    {
        /// <summary>
        /// Holds the CloseSessionMessage subscription so OnDestroy can release it; it stays null
        /// when OnCreate returns early for a restart.
        /// </summary>
        MvxSubscriptionToken token;
        NutritionPlanSelectionViewModel viewModel;
        private readonly IMvxMessenger messenger = Mvx.IoCProvider.Resolve<IMvxMessenger>();
        private ImageView back;

        protected override async void OnCreate(Bundle? savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            // The restart only happens when the activity is not already finishing, and setup stops
            // before any layout or view lookup.
            if (!((FenveTroApplication)Application).isAppInitialized && !IsFinishing)
            {
                AppRestartHelper.RestartApp(this);
                return;
            }

            SetContentView(Resource.Layout.NutritionPlanSelection);
            CustomAdapter.SelectedMenu = 5;
            TextView txtSelectPlan = FindViewById<TextView>(Resource.Id.txtSelectPlan)!;
            back = FindViewById<ImageView>(Resource.Id.back)!;
            txtSelectPlan.SetTextColor(Color.Black);
            txtSelectPlan.SetTypeface(Session.FontDcc, TypefaceStyle.Normal);
            PopupHelper.ShowLoadingDialog(this, "Loading");
            // The subscription is made before the summaries are awaited, so a close message that
            // arrives during loading is still handled.
            token = messenger.SubscribeOnMainThread<CloseSessionMessage>(CloseThis);
            viewModel = (NutritionPlanSelectionViewModel)this.ViewModel!;
            await viewModel.GetSummaries();
            if (viewModel.HasException)
            {
                ErrorHandling.ShowErrorMessage("Nutrition Plan Selection", this, true);
            }
            // The loading dialog is dismissed whether or not the fetch set HasException.
            PopupHelper.DismissLoadingDialog(this);
            // The role check runs after loading, so the forbidden dialog appears over the loaded
            // list.
            if(SecurityContext.UserRoleType.Equals("Trial") || SecurityContext.UserRoleType.Equals("Expired")){
                ShowForbiddenContentDialog();
            }
			var planList = FindViewById<CorrectMvxRecyclerView>(Resource.Id.planList);

			planList!.SetScrollContainer(false);
		}

        private void Back_Click(object sender, EventArgs e)
        {
            viewModel.NavigationService.PopAndClose();
        }

        protected override void OnResume()
        {
            base.OnResume();
            back.Click += Back_Click;
            ErrorHandling.Refresh += ErrorHandling_Refresh;
        }
        protected override void OnPause()
        {
            base.OnPause();
            back.Click -= Back_Click;
        }

        private void CloseThis(CloseSessionMessage obj)
        {
            // Only a UserRoleType of 1 finishes the screen; any other value leaves it open.
            if (obj.UserRoleType == 1)
            {
                Finish();
            }
        }
        protected override void OnDestroy()
        {
            base.OnDestroy();
            if (token != null)
                messenger?.Unsubscribe<CloseSessionMessage>(token);
        }

        protected override void OnStop()
        {
            base.OnStop();
            ErrorHandling.Refresh -= ErrorHandling_Refresh;
        }

        private async void ErrorHandling_Refresh(object? sender, bool e)
        {
            PopupHelper.ShowLoadingDialog(this, "Loading");
            // GetSummaries runs on a background thread; the dialog calls before and after it run
            // on the handler's calling context.
            await Task.Run(() => viewModel.GetSummaries());
            PopupHelper.DismissLoadingDialog(this);
            if (viewModel.HasException)
                ErrorHandling.ShowErrorMessage("Nutrition Plan Selection", this, true);
        }
        private void ShowForbiddenContentDialog()
        {
            PopupHelper.ShowAlertDialog(this, "", string.Format(GetString(Resource.String.ForbiddenAlert), SecurityContext.UserRoleType.ToLower()),
            GetString(Resource.String.UpgradeTextButtonAlert),
            (sender, de) =>
            {
                // Sets the shared redirect flag before ShowSubscriptionCommand runs.
                SessionContext.RedirectToSubscriptionTier = true;
                viewModel.ShowSubscriptionCommand.Execute(null);
            }, GetString(Resource.String.BackTextButtonAlert), (sender, de) =>
            {
                viewModel.NavigationService.PopAndClose();
            });
        }
    }
}
